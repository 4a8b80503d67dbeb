/*
 * Plain data carried by an activation token: licence and customer identity, creation time, an hour
 * count, per-application results and a licence id. Results starts as an empty list, so it can be
 * added to without a null check.
 */
using System;
using System.Collections.Generic;

namespace Quavilor.Shared.Model
{
    public class LicenseActivationToken
    {
        public Guid LicenseNumber { get; set; }
        public int CustomerId { get; set; }
        public DateTime CreateTimeUtc { get; set; }
        public int NotAfterHours { get; set; }
        /// <summary>
        /// ActivateResult of each application as JSON
        /// </summary>
        public List<string> Results { get; set; } = new List<string>();
        public int LicenseId { get; set; }
    }
}
