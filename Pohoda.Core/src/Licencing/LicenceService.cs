/*
 * Decides whether the locally stored licence can be relied on offline, and refreshes it from the
 * company API. CheckLicenseOffline pairs the saved licence with a usability verdict based on the
 * last check time. The update path downloads licence data, saves it to company settings and
 * optionally to the session, and stamps the check time. That timestamp drives both the
 * once-per-day refresh and the ten-day offline window, and a failed download leaves it unchanged.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.CompanyInfo;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.Util;

namespace Pohoda.Core.Licencing
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class LicenceService
    {
        private const int ZeroNumberOfDays = 0;

        public LicenceCheckResult CheckLicenseOffline()
        {
            var localLicenceInfo = SettingsProvider.CompanySettings.GetLicenseInfo();
            var (isLocalLicenceInfoUsable, localLicenceInfoNotUsableReason) = IsLocalLicenseInfoUsable();

            var licenceCheckResult = new LicenceCheckResult
            {
                IsLocalLicenceInfoUsable = isLocalLicenceInfoUsable,
                LocalLicenceInfoNotUsableReasonMessage = localLicenceInfoNotUsableReason,
                CurrentLicenceInfo = localLicenceInfo
            };
            return licenceCheckResult;
        }

        /// <summary>
        /// Longest gap since the last successful API check before the local licence stops being
        /// usable.
        /// </summary>
        private static readonly TimeSpan LicenseNotCheckedOnApiMaxAllowedInterval = TimeSpan.FromDays(10);
        /// <summary>
        /// Negative: elapsed time below this means the device clock reads more than two hours
        /// earlier than the stored check time.
        /// </summary>
        private static readonly TimeSpan MaxDateShiftBackAllowedInterval = TimeSpan.FromHours(-2);

        /// <summary>
        /// Returns TRUE if local licence info is usable and can be used, returns FALSE and reason message if unusable.
        /// </summary>
        /// <returns></returns>
        private (bool IsLocalLicenseInfoUsable, string UnusableLicenseReasonMessage) IsLocalLicenseInfoUsable()
        {
            var lastLicenseCheckDate = SettingsProvider.CompanySettings.GetLicenseLastCheckDate();
            if (!lastLicenseCheckDate.HasValue)
            {
                return (false, SharedStrings.CouldNotVerifyLicenseFromApi);
            }

            // The stored check time is the server's when it sent one, so this difference also
            // absorbs drift between the device and server clocks.
            var timeSinceLastCheck = Mvx.IoCProvider.Resolve<IDateTimeOffsetService>().Now - lastLicenseCheckDate.Value;
            if (timeSinceLastCheck > LicenseNotCheckedOnApiMaxAllowedInterval)
            {
                return (false, SharedStrings.CouldNotVerifyLicenseFromApi);
            }

            // Example: check stored at 12:00 and the device now reads 9:30 the same day; elapsed
            // is minus 2.5 hours, below minus two, so the clock counts as shifted back.
            if (timeSinceLastCheck < MaxDateShiftBackAllowedInterval)
            {
                return (false, SharedStrings.CouldNotVerifyLicenseBecauseOfDateShiftedBack);
            }

            return (true, null);
        }

        /// <summary>
        /// Fire-and-forget entry point; exceptions from an async void would otherwise escape to the
        /// synchronization context, so failures are logged here instead.
        /// </summary>
        public async void UpdateLicenseInfoFromApiIfNeededOnBackground()
        {
            try
            {
                await UpdateLicenseInfoFromApiIfNeeded();
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e));
            }
        }

        private Task UpdateLicenseInfoFromApiIfNeeded()
        {
            if (!IsLicenseUpdateFromApiNeeded())
            {
                return Task.CompletedTask;
            }

            return UpdateLicenseInfoFromApi(true);
        }

        private bool IsLicenseUpdateFromApiNeeded()
        {
            var lastLicenseCheckDate = SettingsProvider.CompanySettings.GetLicenseLastCheckDate();
            if (!lastLicenseCheckDate.HasValue)
            {
                return true;
            }

            var currentDateTimeOffset = Mvx.IoCProvider.Resolve<IDateTimeOffsetService>().Now;

            // Refreshes at most once per calendar day while the clock moves forward; any change of
            // date, including a backward one, triggers a download.
            return currentDateTimeOffset.Date != lastLicenseCheckDate.Value.Date;
        }

        public async Task<CommonOperationResult<Dtos.LicenceInfo>> UpdateLicenseInfoFromApi(bool shouldSetLicenceToCurrentSession = true)
        {
            var licenseInfoResponse = await Mvx.IoCProvider.Resolve<CompanyInfoApiClient>().GetLicenseInfo();
            if (!licenseInfoResponse.IsSuccess)
            {
                LogLicenseDownloadError(licenseInfoResponse);
                // On failure the stored licence is still returned as the value so callers can keep
                // using it, and the last check date is left untouched.
                return CommonOperationResult.ErrorWithValue(SharedStrings.LicenseVerificationFailed, SettingsProvider.CompanySettings.GetLicenseInfo());
            }

            SaveLicenseInfo(licenseInfoResponse, shouldSetLicenceToCurrentSession);

            return CommonOperationResult.OkWithValue(licenseInfoResponse.Data);
        }

        /// <summary>
        /// Gets the number of days until the end of the license. When the license has expired, zero is returned.
        /// </summary>
        /// <returns>The number of days until the end of the license.</returns>
        public int GetNumberOfDaysUntilEndOfLicense()
        {
            int? numberOfDays;

            var validToDate = App.Session.LicenceInfo?.LicenceValidTo;
            if (validToDate.HasValue)
            {
                // Counting from yesterday makes the last licence day count as one: valid to the
                // 10th and today the 8th gives 10th minus 7th, 3 days; valid to the 5th gives
                // minus 2, clamped to zero.
                var currentDateTime = Mvx.IoCProvider.Resolve<IDateTimeService>().Today.AddDays(-1);
                numberOfDays = validToDate.Value.Date.Subtract(currentDateTime).Days;
            }
            else
            {
                numberOfDays = null;
            }

            return Math.Max(numberOfDays ?? ZeroNumberOfDays, ZeroNumberOfDays);
        }

        private void SaveLicenseInfo(ApiResponse<Dtos.LicenceInfo> licenseInfoResponse, bool shouldSetLicenceToCurrentSession)
        {
            var licenseInfo = licenseInfoResponse.Data;

            // Writes settings and session together when the session should be updated and holds a
            // different licence; in every other case only settings are written, and only if they
            // differ from the download.
            if (shouldSetLicenceToCurrentSession &&
                (App.Session.LicenceInfo == null || !App.Session.LicenceInfo.Equals(licenseInfo)))
            {
                SettingsProvider.CompanySettings.SetLicenseInfo(licenseInfo);
                App.Session.LicenceInfo = licenseInfo;
            }
            else if (!Equals(SettingsProvider.CompanySettings.GetLicenseInfo(), licenseInfo))
            {
                SettingsProvider.CompanySettings.SetLicenseInfo(licenseInfo);
            }

            // Stamped after every successful download, even when nothing changed, which restarts
            // the ten-day window.
            SettingsProvider.CompanySettings.SetLicenseLastCheckDate(licenseInfoResponse.ServerTime ?? Mvx.IoCProvider.Resolve<IDateTimeOffsetService>().Now);
        }

        private void LogLicenseDownloadError(ApiResponse<Dtos.LicenceInfo> licenseInfoResponse)
        {
            // Prefers the exception when the client captured one; otherwise logs the API error
            // code and message.
            var error = licenseInfoResponse.Exception != null
                            ? LoggedError.Create(licenseInfoResponse.Exception)
                            : LoggedError.Create($"Cannot download license: {licenseInfoResponse.ApiErrorCode} {licenseInfoResponse.ErrorMessage}", "LicenceService.UpdateLicenseInfoFromApi");
            LogProvider.ErrorLog.LogError(error);
        }
    }
}
