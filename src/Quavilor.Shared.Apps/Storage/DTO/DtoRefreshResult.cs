/*
 * Result of reading options from storage: Failed carries no list and Succeded carries the given
 * one, so check Success before reading Results.
 */
using System.Collections.Generic;

namespace Quavilor.Shared.Apps.Storage.DTO
{
    public class DtoRefreshResult
    {
        public DtoRefreshResult() { }

        public bool Success { get; private set; }

        public List<DtoStoreOption> Results { get; private set; }

        public static DtoRefreshResult Failed()
        {
            return new DtoRefreshResult
            {
                Success = false,
                Results = null
            };
        }

        public static DtoRefreshResult Succeded(List<DtoStoreOption> results)
        {
            return new DtoRefreshResult
            {
                Success = true,
                Results = results
            };
        }
    }
}
