/*
 * Maps an application to the store slot that holds its options, then reads or writes that slot's
 * string through the static Store. The string passes through both ways unchanged. Instances can
 * only be created inside this assembly because the constructor is internal.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.Storage;

namespace Quavilor.Shared.Apps.ApplicationsOptions
{
    public class OptionsManager
    {
        internal OptionsManager()
        {

        }

        /// <summary>
        /// EmailManager, FileManager and FtpManager share one slot, so setting options for any of
        /// them replaces the options the other two read. Any application not listed throws
        /// NotImplementedException carrying its name, before the store is touched.
        /// </summary>
        StoreOptionEnum FromAppEnum(ApplicationEnum quavilorApp)
        {
            switch (quavilorApp)
            {
                case ApplicationEnum.Admin:
                    return StoreOptionEnum.AdminAppOptions;
                case ApplicationEnum.EmailManager:
                case ApplicationEnum.FileManager:
                case ApplicationEnum.FtpManager:
                    return StoreOptionEnum.NortezoAccMgmtOptions;
                case ApplicationEnum.Tool:
                    return StoreOptionEnum.ToolCache;
                default:
                    throw new NotImplementedException(quavilorApp.ToString());
            }
        }
        /// <summary>
        /// Reads the application's options from the store
        /// </summary>
        /// <param name="quavilorApp"></param>
        /// <returns></returns>
        public async Task<string> GetOptionsAsync(ApplicationEnum quavilorApp)
        {
            return await Store.GetStoreValueAsync(FromAppEnum(quavilorApp));
        }
        /// <summary>
        /// Writes the application's options to the store
        /// </summary>
        /// <param name="quavilorApp"></param>
        public async Task<bool> SetOptionsAsync(ApplicationEnum quavilorApp, string value)
        {
            return await Store.SetStoreValueAsync(FromAppEnum(quavilorApp), value);
        }
    }
}
