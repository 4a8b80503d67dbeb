/*
 * Receives every ExternalValidationPoint status update; progress defaults to int.MinValue.
 */
using System.Drawing;

namespace Quavilor.Shared.Apps.LicenseSystem.External
{
    public interface IExternalValidationClient
    {
        void SetPrompt(bool isWorking, string text, System.Drawing.Color foreColor, System.Drawing.Color backColor, int progress = int.MinValue);
    }
}
