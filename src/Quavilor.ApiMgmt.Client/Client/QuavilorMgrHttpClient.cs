/*
 * Builds an HttpClient that signs in to the license service and then creates the generated API
 * clients on top of itself. AuthorizeAsync picks a handler and base URL from the static settings,
 * asks for a bearer token with the customer and license numbers, and writes the returned license
 * id back into the credentials. Each client it creates passes this instance as its HttpClient, so
 * every call carries the token, and the caller disposes only this object.
 */
using System.Net.Http;
using System.Threading.Tasks;


namespace Quavilor.ApiMgmt.Client
{
	public class QuavilorMgrHttpClient : HttpClient
	{
		public class QuavilorMgrCredentials
		{
			public string CustomerNumber { get; set; }
			public string LicenseNumber { get; set; }
			public int LicenseId { get; internal set; }
		}

		public enum QuavilorServiceSourceEnum
		{
			Local,
			Production
		}

		/// <summary>
		/// Runs once before first use: the default source is Production, and TLS 1.2 is set for the
		/// whole process through ServicePointManager.
		/// </summary>
		static QuavilorMgrHttpClient()
		{
			QuavilorServiceSource = QuavilorServiceSourceEnum.Production;

			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
		}

		public static bool IsAndroidLocalhostMode { get; set; }

		public static QuavilorServiceSourceEnum QuavilorServiceSource { get; set; }
		static string LocalHostName { get; set; } = "localhost";

		public static async Task<QuavilorMgrHttpClient> AuthorizeAsync(QuavilorMgrCredentials credentials)
		{
			QuavilorMgrHttpClient quavilorClient;

			if (IsAndroidLocalhostMode)
			{
				// The static host name must be set before the constructor runs, because
				// getServiceUrl reads it there.
				LocalHostName = "10.0.2.2";
				var httpHandler = new HttpClientHandler();

				if (QuavilorServiceSource == QuavilorServiceSourceEnum.Local)
					httpHandler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
				 {
					 // Certificates issued by exactly "CN=localhost" are accepted; any other
					 // certificate passes only if there are no policy errors.
					 if (cert == null || !cert.Issuer.Equals("CN=localhost"))
						 return errors == System.Net.Security.SslPolicyErrors.None;

					 return true;
				 };

				quavilorClient = new QuavilorMgrHttpClient(QuavilorServiceSource, httpHandler);
			}
			else
			{
				LocalHostName = "localhost";
				quavilorClient = new QuavilorMgrHttpClient(QuavilorServiceSource);
			}

			try
			{
				return await quavilorClient.authorizeAsync(credentials);
			}
			catch
			{
				// If the token request fails, the new client is disposed before the exception is
				// rethrown, so the caller never receives an unauthorized instance.
				quavilorClient.Dispose();
				throw;
			}
		}

		readonly string _baseUrl;

		public LicenseClient LicenseClient()
		{
			return new LicenseClient(_baseUrl, this);
		}

		public ApplicationClient ApplicationClient()
		{
			return new ApplicationClient(_baseUrl, this);
		}

		public ApiOwnerClient ApiOwnerClient()
		{
			return new ApiOwnerClient(_baseUrl, this);
		}

		string getServiceUrl(QuavilorServiceSourceEnum source)
		{
			switch (source)
			{
				case QuavilorServiceSourceEnum.Local:
					return "https://" + LocalHostName + ":44396/";

				case QuavilorServiceSourceEnum.Production:
					return "https://licensemgr.example/";
			}

			// Reached only for a value outside the two enum members, such as an integer cast.
			throw new System.NotImplementedException(source.ToString());
		}

		QuavilorMgrHttpClient(QuavilorServiceSourceEnum source)
		{
			_baseUrl = getServiceUrl(source);
		}

		QuavilorMgrHttpClient(QuavilorServiceSourceEnum source, HttpClientHandler httpClientHandler)
			: base(httpClientHandler)
		{
			_baseUrl = getServiceUrl(source);
		}

		async Task<QuavilorMgrHttpClient> authorizeAsync(QuavilorMgrCredentials credentials)
		{
			var authClient = new AuthenticationClient(_baseUrl, this);
			var tokenRequest = new TokenRequest { Customer = credentials.CustomerNumber, License = credentials.LicenseNumber };

			var tokenResult = await authClient.RequestTokenAsync(tokenRequest);

			var token = tokenResult.Token;

			// The license id returned here is read later by view models after getClient returns.
			credentials.LicenseId = tokenResult.LicenseId;

			DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

			return this;
		}
	}
}
