namespace Quavilor.ApiMgmt.Client
{
	#pragma warning disable // Disable all warnings

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class UpdateConfigResult : BaseDistroResult
	{
	    [Newtonsoft.Json.JsonProperty("updated", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool Updated { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("configStatus", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte ConfigStatus { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("configuration", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Configuration { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseDays", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseDays { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("hardwareKey", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string HardwareKey { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("customerName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string CustomerName { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("parentId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int ParentId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("parentName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string ParentName { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("children", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.Collections.Generic.List<CustomerChild> Children { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("keys", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public KeysInfo Keys { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("appEnum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte AppEnum { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("apiLocationStr", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string ApiLocationStr { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class CustomerChild 
	{
	    [Newtonsoft.Json.JsonProperty("customerId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int CustomerId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("parentId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int ParentId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("title", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Title { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class KeysInfo 
	{
	    [Newtonsoft.Json.JsonProperty("pp", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Pp { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("sv", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Sv { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("pu", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Pu { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("pr", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Pr { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("cipherText", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string CipherText { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("passPhrase", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string PassPhrase { get; set; }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ActivateRequest : BaseDistroRequest
	{
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("activateTimeLocal", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.DateTime ActivateTimeLocal { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("appId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte AppId { get; set; }
	
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class TokenResult 
	{
	    [Newtonsoft.Json.JsonProperty("token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Token { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class TokenRequest 
	{
	    [Newtonsoft.Json.JsonProperty("customer", Required = Newtonsoft.Json.Required.AllowNull)]
	    [System.ComponentModel.DataAnnotations.Required]
	    public string Customer { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("license", Required = Newtonsoft.Json.Required.AllowNull)]
	    [System.ComponentModel.DataAnnotations.Required]
	    public string License { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BaseDistroRequest 
	{
	    [Newtonsoft.Json.JsonProperty("hardwareKey", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string HardwareKey { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("version", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Version { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class UpdateConfigRequest : BaseDistroRequest
	{
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseChildId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseChildId { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class CheckDistroRequest : BaseDistroRequest
	{
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseChildId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseChildId { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class DownloadDistroRequest : BaseDistroRequest
	{
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseChildId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseChildId { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("ignoreInitialVersion", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool IgnoreInitialVersion { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BaseDistroResult 
	{
	    [Newtonsoft.Json.JsonProperty("currentVersion", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int CurrentVersion { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("initialVersion", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int InitialVersion { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("suspension", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte Suspension { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("status", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte Status { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class CheckDistroResult : BaseDistroResult
	{
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class DownloadDistroResult : BaseDistroResult
	{
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class ActivateResult : UpdateConfigResult
	{
	    [Newtonsoft.Json.JsonProperty("activateTimeServer", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.DateTime ActivateTimeServer { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseChildId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseChildId { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class OwnerFetchRequest 
	{
	    [Newtonsoft.Json.JsonProperty("version", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Version { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public byte Type { get; set; }
	
	    [Newtonsoft.Json.JsonProperty("licenseId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int LicenseId { get; set; }
	
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class OwnerFetchResult 
	{
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public abstract class ClientBase 
	{
	    private readonly string _baseUrl;
	    private readonly System.Net.Http.HttpClient _httpClient;
	
	    protected ClientBase(string baseUrl, System.Net.Http.HttpClient httpClient)
	    {
	        _baseUrl = baseUrl;
	        _httpClient = httpClient;
	    }
	
	    protected async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpMethod method, string route, object body)
	    {
	        var request = new System.Net.Http.HttpRequestMessage(method, _baseUrl + route);
	        request.Content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
	
	        var response = await _httpClient.SendAsync(request, System.Net.Http.HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
	        if (!response.IsSuccessStatusCode)
	        {
	            var status = (int)response.StatusCode;
	            var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
	            response.Dispose();
	            throw new ApiException("The HTTP status code of the response was not expected (" + status + ").", status, responseText, null);
	        }
	        return response;
	    }
	
	    protected async System.Threading.Tasks.Task<T> SendAsync<T>(System.Net.Http.HttpMethod method, string route, object body)
	    {
	        using (var response = await SendAsync(method, route, body).ConfigureAwait(false))
	        {
	            var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
	            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
	        }
	    }
	
	    protected async System.Threading.Tasks.Task<FileResponse> SendForFileAsync(System.Net.Http.HttpMethod method, string route, object body)
	    {
	        var response = await SendAsync(method, route, body).ConfigureAwait(false);
	        var headers = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>>(System.StringComparer.OrdinalIgnoreCase);
	        foreach (var item in response.Headers)
	            headers[item.Key] = item.Value;
	        foreach (var item in response.Content.Headers)
	            headers[item.Key] = item.Value;
	
	        var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
	        return new FileResponse(headers, stream, response);
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class AuthenticationClient : ClientBase
	{
	    public AuthenticationClient(string baseUrl, System.Net.Http.HttpClient httpClient) : base(baseUrl, httpClient) { }
	
	    public System.Threading.Tasks.Task<TokenResult> RequestTokenAsync(TokenRequest body)
	    {
	        return SendAsync<TokenResult>(System.Net.Http.HttpMethod.Post, "api/Authentication/token", body);
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class LicenseClient : ClientBase
	{
	    public LicenseClient(string baseUrl, System.Net.Http.HttpClient httpClient) : base(baseUrl, httpClient) { }
	
	    public System.Threading.Tasks.Task<ActivateResult> PutAsync(ActivateRequest body)
	    {
	        return SendAsync<ActivateResult>(System.Net.Http.HttpMethod.Put, "api/License/activate", body);
	    }
	
	    public System.Threading.Tasks.Task<UpdateConfigResult> Put2Async(UpdateConfigRequest body)
	    {
	        return SendAsync<UpdateConfigResult>(System.Net.Http.HttpMethod.Put, "api/License/config", body);
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class ApplicationClient : ClientBase
	{
	    public ApplicationClient(string baseUrl, System.Net.Http.HttpClient httpClient) : base(baseUrl, httpClient) { }
	
	    public System.Threading.Tasks.Task<CheckDistroResult> CheckAsync(CheckDistroRequest body)
	    {
	        return SendAsync<CheckDistroResult>(System.Net.Http.HttpMethod.Post, "api/Application/check", body);
	    }
	
	    public System.Threading.Tasks.Task<FileResponse> DownloadAsync(DownloadDistroRequest body)
	    {
	        return SendForFileAsync(System.Net.Http.HttpMethod.Post, "api/Application/download", body);
	    }
	
	    public System.Threading.Tasks.Task<DownloadDistroResult> PutAsync(DownloadDistroRequest body)
	    {
	        return SendAsync<DownloadDistroResult>(System.Net.Http.HttpMethod.Put, "api/Application/version", body);
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class ApiOwnerClient : ClientBase
	{
	    public ApiOwnerClient(string baseUrl, System.Net.Http.HttpClient httpClient) : base(baseUrl, httpClient) { }
	
	    public System.Threading.Tasks.Task<OwnerFetchResult> FetchAsync(OwnerFetchRequest body)
	    {
	        return SendAsync<OwnerFetchResult>(System.Net.Http.HttpMethod.Post, "api/ApiOwner/fetch", body);
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class FileResponse : System.IDisposable
	{
	    private System.IDisposable _response;
	
	    public System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> Headers { get; private set; }
	
	    public System.IO.Stream Stream { get; private set; }
	
	    public FileResponse(System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers, System.IO.Stream stream, System.IDisposable response)
	    {
	        Headers = headers;
	        Stream = stream;
	        _response = response;
	    }
	
	    public void Dispose()
	    {
	        Stream.Dispose();
	        _response?.Dispose();
	    }
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public partial class ApiException : System.Exception
	{
	    public int StatusCode { get; private set; }
	
	    public string Response { get; private set; }
	
	    public ApiException(string message, int statusCode, string response, System.Exception innerException)
	        : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
	    {
	        StatusCode = statusCode;
	        Response = response;
	    }
	}

}


#pragma warning restore  // Warning restore
