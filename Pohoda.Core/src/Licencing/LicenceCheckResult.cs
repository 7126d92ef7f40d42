using System.Linq;
using Pohoda.Core.Licencing.Dtos;

namespace Pohoda.Core.Licencing
{
    /// <summary>
    /// Represents the result of the license check.
    /// </summary>
    public class LicenceCheckResult
    {
        /// <summary>
        /// Licence info brought from <b>SettingsProvider.CompanySettings.GetLicenseInfo()</b>, which is stored locally.<br/>
        /// It can be <b>NULL</b> or contain invalid values when <b>IsLocalLicenceInfoUsable</b> is <b>FALSE</b>.
        /// </summary>
        public LicenceInfo CurrentLicenceInfo { get; set; }

        /// <summary>
        /// Indicates whether the local licence info is valid and can be used.<br/>
        /// If this value is <b>FALSE</b>, the reason is given in <b>LocalLicenceInfoNotUsableReasonMessage</b>.
        /// </summary>
        public bool IsLocalLicenceInfoUsable { get; set; }

        /// <summary>
        /// A non-null message when IsLocalLicenceInfoUsable is false, indicates the reason why
        /// the local licence info cannot be used.
        /// </summary>
        public string LocalLicenceInfoNotUsableReasonMessage { get; set; }

        /// <summary>
        /// Indicates whether the application is licensed (valid) and allowed to be used by the end user.
        /// </summary>
        public bool IsLicenceValid => IsLocalLicenceInfoUsable && CurrentLicenceInfo?.LicenceStatus == Enums.LicenceStatusEnum.Valid;
    }
}
