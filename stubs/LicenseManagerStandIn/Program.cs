// Stand-in for the Quavilor licence manager server, which cannot be had here.
// It always refuses: every request, the token request included, is answered with
// HTTP 400 and a refusal number as the body (1, MgrBadRequestEnum.LicenseBlocked).
// It listens where QuavilorMgrHttpClient.QuavilorServiceSource = Local points,
// https://localhost:44396/, with a self-signed certificate for localhost made at start;
// the certificate's PEM is written to the path given as the first argument.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

var pemPath = args.Length > 0 ? args[0] : "standin-cert.pem";

using var key = RSA.Create(2048);
var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
var names = new SubjectAlternativeNameBuilder();
names.AddDnsName("localhost");
names.AddIpAddress(IPAddress.Loopback);
names.AddIpAddress(IPAddress.IPv6Loopback);
request.CertificateExtensions.Add(names.Build());
request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(7));
File.WriteAllText(pemPath, certificate.ExportCertificatePem());

var builder = WebApplication.CreateSlimBuilder(args);
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(options => options.ListenLocalhost(44396, listen => listen.UseHttps(certificate)));

var app = builder.Build();
app.Run(async context =>
{
    context.Response.StatusCode = StatusCodes.Status400BadRequest;
    await context.Response.WriteAsync("1");
});
app.Run();
