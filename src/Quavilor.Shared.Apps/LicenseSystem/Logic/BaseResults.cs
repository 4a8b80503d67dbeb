/*
 * Base for result objects that carry a user-facing message together with the back and fore colors
 * to show it in; derived results set these through SetMessage.
 */
using System;
using System.Drawing;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public abstract class BaseResult
    {
        public String Message { get; internal set; }
        public String ExceptionMessage { get; protected set; }

        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }

        protected void SetMessage(String message, Color backColor, Color foreColor)
        {
            this.Message = message;
            this.BackColor = backColor;
            this.ForeColor = foreColor;
        }
        /// <summary>
        /// Stores a fixed exception message, keeps the exception's own text separately, uses white
        /// on red, and logs the exception.
        /// </summary>
        protected void SetMessage(Exception ex)
        {
            this.Message = "Wystąpił wyjątek";
            this.ExceptionMessage = ex.Message;
            this.BackColor = Color.Red;
            this.ForeColor = Color.White;

            Log.Perserve(ex);
        }
    }
}
