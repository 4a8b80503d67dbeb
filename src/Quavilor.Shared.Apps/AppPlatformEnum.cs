/*
 * Six platform kinds an app can target, from ClickOnce deployment to server-side web.
 */
namespace Quavilor.Shared.Apps
{
    public enum AppPlatformEnum
    {
        Clickonce,
        Vsto,
        MauiWin,
        MauiDroid,
        WebWasm,
        WebServer
    }
}
