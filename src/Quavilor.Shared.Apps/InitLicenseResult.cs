/*
 * Outcome of QuavilorBaseLogicProvider.InitLicense. Success depends only on Result, and the other
 * fields are filled only by the steps that ran before the method stopped.
 */
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Model.ApiConfig;

namespace Quavilor.Shared.Apps
{
    public class InitLicenseResult
    {
        public bool Success => Result == InitLicenseResultEnum.Success;
        public InitLicenseResultEnum Result { get; set; }
        public bool MustShowLicenseStatus { get; set; }
        public string? ActivatorError { get; set; }
        public LicenseValidatorResult? ValidationInfo { get; set; }
        public string? ValidatorError { get; set; }
        public ApiLocationConfig? ApiLocation { get; set; }
    }
}
