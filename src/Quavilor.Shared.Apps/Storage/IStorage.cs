/*
 * Store slot keys plus the storage contract. RefreshOptionsAsync's key defaults to 0, which is
 * none of the StoreOptionEnum values because they start at 1.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.Storage.DTO;

namespace Quavilor.Shared.Apps.Storage
{
    internal enum StoreOptionEnum
    {
        InstalledApplications = 1,
        AdminAppOptions,
        ToolCache,
        NortezoAccMgmtOptions
    }
    public interface IStorage
    {
        string Error { get; }
        Task<DtoRefreshResult> RefreshOptionsAsync(int key = default);
        Task<bool> UpsertOptionsAsync(List<DtoStoreOption> options);
    }
}
