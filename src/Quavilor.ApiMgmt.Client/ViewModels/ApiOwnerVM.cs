/*
 * Asks the service for owner data for one API type and version, keeping the result and recording
 * success or the error through BaseVM.
 */
using System;
using System.Threading.Tasks;

namespace Quavilor.ApiMgmt.Client.ViewModels
{
	public class ApiOwnerVM : BaseVM
	{
		public OwnerFetchResult FetchResult { get; private set; }

		public ApiOwnerVM(ClientCredentials credentials)
			:base (credentials)
		{

		}

		public async Task<bool> FetchAsync(byte apiType, int apiVersion)
		{
            FetchResult = null;
            
			try
			{
				using (var quavilorClient = await this.getClient())
				{
					var apiClient = quavilorClient.ApiOwnerClient();

					// LicenseId is set during the authorization inside getClient, so it has to be
					// read after that call.
					var fetchRequest = new OwnerFetchRequest
					{
						Version = apiVersion,
						Type = apiType,
						LicenseId = _credentials.LicenseId
					};

					FetchResult = await apiClient.FetchAsync(fetchRequest);
				}
			}
			catch (Exception ex)
			{
				return False(ex);
			}

			return True();
		}
	}
}
