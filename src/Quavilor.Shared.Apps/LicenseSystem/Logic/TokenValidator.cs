/*
 * Reads an activation token file and checks it against the caller's credentials. The file text is
 * split on dots, the second part is decrypted and parsed into a LicenseActivationToken, then the
 * license number, customer number and expiry are checked before each embedded result string is
 * parsed into an ActivateResult. Every failure, including any exception, returns a failed
 * TokenValidatorResult with the reason instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps.Tools;
using Quavilor.Shared.Model;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    internal class TokenValidator
    {
        private readonly string _pathToLicFile;

        internal TokenValidator(string pathToLicFile)
        {
            _pathToLicFile = pathToLicFile;
        }

        public async Task<TokenValidatorResult> GetActivationToken(ClientCredentials clientCredentials)
        {
            try
            {
                if (!File.Exists(_pathToLicFile))
                {
                    return TokenValidatorResult.Failed(TokenResultEnum.FileNotFound);
                }

                var allowedScopes = File.ReadAllText(_pathToLicFile);
                // Only the second dot-separated part is used; text without a dot throws and ends
                // as an Exception result.
                var scopes = allowedScopes.Split('.');

                var decrypt = new Decrypt();
                var jsonData = await decrypt.DecryptData(scopes[1]);
                var activationDto = JsonSerializer.Deserialize<LicenseActivationToken>(jsonData);

                // The credential's license number is converted into the token's form before
                // comparing.
                var lcn = Extensions.FromLicenseNumber(clientCredentials.LicenseNumber);

                if (activationDto.LicenseNumber != lcn)
                {
                    return TokenValidatorResult.Failed(TokenResultEnum.CredentialsMismatch);
                }

                // The token's customer id is turned into the same number format the credentials
                // carry.
                var mgrCustomerIdNumber = RuntimeInfo.CreateCustomerNumber(activationDto.CustomerId);

                if (mgrCustomerIdNumber != clientCredentials.CustomerNumber)
                {
                    return TokenValidatorResult.Failed(TokenResultEnum.CredentialsMismatch);
                }

                // Expiry is the creation time in UTC plus NotAfterHours, so a token created at
                // 08:00 UTC with 48 hours expires two days later at 08:00 UTC.
                var expires = activationDto.CreateTimeUtc.ToUniversalTime().AddHours(activationDto.NotAfterHours);
                if (DateTime.UtcNow > expires)
                {
                    return TokenValidatorResult.Failed(TokenResultEnum.Expired);
                }

                var activateResults = new List<ActivateResult>();

                // Each entry is itself JSON text and is parsed separately.
                foreach (var json in activationDto.Results)
                {
                    var activateResult = JsonSerializer.Deserialize<ActivateResult>(json);
                    activateResults.Add(activateResult);
                }

                return TokenValidatorResult.Succeeded(activateResults, activationDto.LicenseId);
            }
            catch (Exception ex)
            {
                Log.Perserve(ex);

                return TokenValidatorResult.Failed(TokenResultEnum.Exception);
            }
        }
    }
}
