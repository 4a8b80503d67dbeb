/*
 * Names one application for validation, with Enum as its byte code and Version starting at 0.
 * ExternalValidationResult wraps the request list once validation succeeds.
 */
using System;

namespace Quavilor.Shared.Apps.LicenseSystem.External
{
    public class ExternalValidationRequest
    {
        internal ExternalValidationRequest(
            ApplicationEnum applicationEnum)
        {
            ApplicationEnum = applicationEnum;
            // Convert.ToByte throws OverflowException if the enum's numeric value is above 255 or
            // negative.
            Enum = Convert.ToByte(ApplicationEnum);
            Version = 0;
        }
        internal ApplicationEnum ApplicationEnum { get; private set; }
        public byte Enum { get; private set; }
        /// <summary>
        /// Compared in PerformLogic against the distribution's InitialVersion to decide whether to
        /// ask before downloading.
        /// </summary>
        public int Version { get; internal set; }
    }
    public class ExternalValidationResult
    {
        public System.Collections.Generic.List<ExternalValidationRequest> Requests { get; private set; }
        internal ExternalValidationResult(System.Collections.Generic.List<ExternalValidationRequest> requests)
        {
            Requests = requests;
        }
    }
}
