/*
 * Static holder for the IZipSecure implementation. Register must run at startup, since reading
 * Instance before that throws, and a later Register call replaces the earlier implementation.
 */
using System;

namespace Quavilor.Shared.Apps
{
    public static class ZipSecure
    {
        private static IZipSecure? instance;
        public static IZipSecure Instance 
        { 
            get 
            { 
                if(instance == null)
                {
                    throw new Exception("zipSecure not registered - please register on startup");
                }
                return instance;
            }
        }
        public static void Register(IZipSecure zipSecure)
        {
            instance = zipSecure;
        }
    }
}
