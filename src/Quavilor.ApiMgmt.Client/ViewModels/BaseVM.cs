/*
 * Shared base for the view models: it keeps a copy of the credentials, creates an authorized
 * client on request, and records the last outcome. Subclasses return through False or True so that
 * LastResult and LastError always match the value they return.
 */
using System;
using System.Threading.Tasks;

namespace Quavilor.ApiMgmt.Client.ViewModels
{
	public abstract class BaseVM
	{
		protected readonly QuavilorMgrHttpClient.QuavilorMgrCredentials _credentials;

		public string LastError { get; private set; }

		public bool LastResult { get; private set; }

		protected BaseVM(ClientCredentials credentials)
		{
			// Only the customer and license numbers are copied; ParentNumber is dropped and
			// LicenseId is filled in later by authorization.
			_credentials = new QuavilorMgrHttpClient.QuavilorMgrCredentials
			{
				CustomerNumber = credentials.CustomerNumber,
				LicenseNumber = credentials.LicenseNumber
			};
		}

		void appendError(Exception ex)
		{
			LastError = ex.Message;
		}

		protected bool False(Exception ex)
		{
			appendError(ex);

			LastResult = false;
			return false;
		}

		protected bool True()
		{
			LastError = string.Empty;

			LastResult = true;
			return true;
		}

        /// <summary>
        /// Every call signs in again and returns a new client that the caller must dispose.
        /// </summary>
        protected async Task<QuavilorMgrHttpClient> getClient()
        {
            return await QuavilorMgrHttpClient.AuthorizeAsync(_credentials);
        }
	}
}
