/*
 * Copies a downloaded file stream to disk byte by byte and reports progress in steps of about one
 * percent of the Content-Length header.
 */
using System;
using System.IO;
using System.Linq;

namespace Quavilor.ApiMgmt.Client.Helpers
{
    class FileResponseReader
    {
        public void Read(FileResponse fileResponce, string fullPath, Action<ProgressArgument> onProgressChanged)
        {
            // Throws if the response has no Content-Length header; the key lookup ignores case.
            long fileSize = Convert.ToInt64(fileResponce.Headers["Content-Length"].First());

            using (var targetStream = new FileStream(fullPath, FileMode.Create))
            {
                var source = new BufferedStream(fileResponce.Stream);

                byte progress = 0;
                long readCount = 0;
                long readLimit = Convert.ToInt64(Math.Ceiling(fileSize * 0.01));

                bool cont = true;
                do
                {
                    var b = source.ReadByte();

                    cont = b != -1;

                    if (cont)
                    {
                        targetStream.WriteByte((byte)b);
                        readCount++;

                        // For 1000 bytes readLimit is 10, so reports go out at bytes 1, 11, 21 …
                        // 991, giving Percent 1 through 100.
                        if (readCount > readLimit * progress)
                        {
                            progress++;
                            onProgressChanged?.Invoke(new ProgressArgument{ Percent = progress });
                        }
                    }
                }
                while (cont);
            }
        }
    }
}
