/*
 * Outcome of reading an activation token. Success is derived from ActivateResults being non-null,
 * so only Succeeded can produce a successful result, with ResultEnum Success and the token's
 * license id, while Failed leaves the list null and LicenseId at zero.
 */
using System.Collections.Generic;
using Quavilor.ApiMgmt.Client;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class TokenValidatorResult
    {
        public bool Success => ActivateResults != null;

        public TokenResultEnum ResultEnum { get; private set; }

        public List<ActivateResult> ActivateResults { get; private set; }

        public int LicenseId { get; private set; }

        internal static TokenValidatorResult Failed(TokenResultEnum resultEnum)
        {
            return new TokenValidatorResult
            {
                LicenseId = 0,
                ActivateResults = null,
                ResultEnum = resultEnum
            };
        }
        internal static TokenValidatorResult Succeeded(List<ActivateResult> activateResults, int licenseId)
        {
            return new TokenValidatorResult
            {
                LicenseId = licenseId,
                ActivateResults = activateResults,
                ResultEnum = TokenResultEnum.Success
            };
        }
    }
}
