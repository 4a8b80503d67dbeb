/*
 * Activates a license and updates its configuration through the license client. Each call
 * authorizes a new client, and the last result is stored in a property that is cleared first, so
 * it is null after a failure.
 */
using System;
using System.Threading.Tasks;

namespace Quavilor.ApiMgmt.Client.ViewModels
{
	public class LicenseVM : BaseVM
	{
        public ActivateResult ActivateResult { get; private set; }

		public LicenseVM(ClientCredentials credentials)
			:base (credentials)
		{

		}

		public async Task<bool> ActivateAsync(ActivateRequest request)
		{
            ActivateResult = null;

            try
			{
				using (var quavilorClient = await this.getClient())
                {
                    var licenseClient = quavilorClient.LicenseClient();
                    // Overwrites whatever the caller put in LicenseId with the id from the token
                    // response, so this must come after getClient.
                    request.LicenseId = _credentials.LicenseId;

                    ActivateResult = await licenseClient.PutAsync(request);
				}
			}
			catch (Exception ex)
			{
				return base.False(ex);
			}

			return True();
		}

        public UpdateConfigResult UpdateConfigResult { get; private set; }

        public async Task<bool> UpdateConfigAsync(UpdateConfigRequest request)
        {
            UpdateConfigResult = null;

            try
            {
                using (var quavilorClient = await this.getClient())
                {
                    // The request goes out unchanged, so the caller has to set LicenseId and
                    // LicenseChildId.
                    UpdateConfigResult = await quavilorClient.LicenseClient().Put2Async(request);
                }
            }
            catch (Exception ex)
            {
                return base.False(ex);
            }

            return True();
        }
    }
}
