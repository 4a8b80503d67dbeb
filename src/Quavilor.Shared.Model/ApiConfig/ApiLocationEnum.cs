/*
 * Members are numbered 0 to 2 by order; JSON stores the number, and 2 means NortezoCloud.
 */
namespace Quavilor.Shared.Model.ApiConfig
{
    public enum ApiLocationEnum
    {
        ThisComputer,
        LocalNetwork,
        NortezoCloud
    }
}
