using System;

namespace Quavilor.Shared.Apps.LicenseSystem.Views
{
    /// <summary>
    /// Shows extended license validation info.
    /// </summary>
    public interface IDialogView : IDisposable
    {
        DialogViewResult ShowViewDialog(string caption);
    }
    public enum DialogViewResult
    {
        /// <summary>
        /// Values start at 1, so default(DialogViewResult) is 0 and matches neither member.
        /// </summary>
        Ok = 1,
        Cancel
    }
}
