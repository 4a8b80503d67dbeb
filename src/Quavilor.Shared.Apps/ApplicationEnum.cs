/*
 * Numbers each application from 1 upward in declaration order, and those numbers name its files
 * under PathProvider and match ApiLocationUrl.AppId, so reordering the members renumbers them.
 */
namespace Quavilor.Shared.Apps
{
    public enum ApplicationEnum
    {
        Admin = 1,
        Tool,
        EmailManager,
        FileManager,
        FtpManager,
        DstWinIn,
        DstWinVi,
        DstWeb,
        QuavilorAdminApp,
        QuavilorManagerTool,
        QuavilorManagerAddIn,
        NortezoWebApi,
        NortezoWebApiXlAddin,
        AccMgmt_Web,
        AccMgmt_MauiWin,
        AccMgmt_MauiDroid
    }
}
