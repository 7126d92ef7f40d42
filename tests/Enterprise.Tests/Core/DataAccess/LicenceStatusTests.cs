/*
 * Tests how a licence's status and usability depend on time. LicenceStatusTests replaces the
 * container with a settable device clock and a stub API client whose only live member is the
 * server time of the last response. It moves both clocks to show which one decides LicenceStatus.
 * LicenceCheckTests runs in the started program against a LocalServer that answers the licence
 * request only while the device clock is in the year the lambda checks. It traces the offline
 * window LicenceService allows around the server's time, and both classes restore the shared
 * container and settings in Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using Pohoda.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Licencing;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Licencing.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using ServiceStack;
using Enterprise.Tests.Core;
using Xunit;

namespace Enterprise.Tests.Core.DataAccess
{
    [Collection(MvxContainerCollection.Name)]
    public class LicenceStatusTests : IDisposable
    {
        private readonly ServerTimeApiClient apiClient = new ServerTimeApiClient();
        private readonly DeviceClock deviceClock = new DeviceClock();

        public LicenceStatusTests()
        {
            // Reset and Initialize give a fresh container holding only the stubs registered below.
            // The provider's common client is disposed both here and in Dispose.
            MvxIoCContainer.Reset();
            MvxIoCContainer.Initialize();
            Mvx.IoCProvider.RegisterSingleton<ICommonApiClient>(apiClient);
            Mvx.IoCProvider.RegisterSingleton<IDateTimeOffsetService>(deviceClock);
            CommonApiClientProvider.DisposeCommonApiClient();
        }

        public void Dispose()
        {
            CommonApiClientProvider.DisposeCommonApiClient();
            MvxIoCContainer.Reset();
        }

        [Fact]
        public void TheServerDateDecidesTheLicenceWhenTheServerSentOne_TheDeviceClockOtherwise()
        {
            // The device clock stays before the licence's last day, so only the server time can
            // make the licence expired.
            var licence = new LicenceInfo { LicenceEffectiveValidTo = new DateTime(2026, 5, 5) };
            deviceClock.Now = new DateTimeOffset(2026, 5, 1, 12, 0, 0, TimeSpan.Zero);

            // A device clock set back does not extend a licence the server says has ended.
            apiClient.ServerTimeFromLastResponse = new DateTimeOffset(2026, 5, 6, 8, 0, 0, TimeSpan.Zero);
            Assert.Equal(LicenceStatusEnum.Expired, licence.LicenceStatus);
            Assert.False(new LicenceCheckResult { IsLocalLicenceInfoUsable = true, CurrentLicenceInfo = licence }.IsLicenceValid);

            // The last day is still valid, to its end.
            apiClient.ServerTimeFromLastResponse = new DateTimeOffset(2026, 5, 5, 23, 30, 0, TimeSpan.Zero);
            Assert.Equal(LicenceStatusEnum.Valid, licence.LicenceStatus);
            Assert.True(new LicenceCheckResult { IsLocalLicenceInfoUsable = true, CurrentLicenceInfo = licence }.IsLicenceValid);
            // A stored licence that may not be used is never valid.
            Assert.False(new LicenceCheckResult { IsLocalLicenceInfoUsable = false, CurrentLicenceInfo = licence }.IsLicenceValid);

            // With no server time, the device clock decides, and here it is set past the last day.
            apiClient.ServerTimeFromLastResponse = null;
            deviceClock.Now = new DateTimeOffset(2026, 5, 7, 9, 0, 0, TimeSpan.Zero);
            Assert.Equal(LicenceStatusEnum.Expired, licence.LicenceStatus);

            // A licence with no end date has status None.
            Assert.Equal(LicenceStatusEnum.None, new LicenceInfo().LicenceStatus);
        }

        /// <summary>
        /// Internal so that LicenceCheckTests can reuse it. UtcNow is derived from the settable
        /// Now.
        /// </summary>
        internal class DeviceClock : IDateTimeOffsetService
        {
            public DateTimeOffset Now { get; set; }

            public DateTimeOffset UtcNow => Now.ToUniversalTime();
        }

        /// <summary>
        /// The request methods throw NotSupportedException, so any network call fails the test
        /// instead of reaching a server.
        /// </summary>
        private class ServerTimeApiClient : ICommonApiClient
        {
            public DateTimeOffset? ServerTimeFromLastResponse { get; set; }

            public IServiceClient HttpClient => null;

            public Guid? CurrentCompanyGuid => null;

            public DateTimeOffset? UserCompanyRightsModifiedDateFromLastResponse => null;

            public string CustomApiUrl => null;

            public void Initialize(string customApiUrl)
            {
            }

            public void InitializeForUser(CurrentUserInfo userInfo)
            {
            }

            public void InitializeForCompany(CurrentCompanyInfo companyInfo)
            {
            }

            public Task<TResponse> SendRequestAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default) => throw new NotSupportedException();

            public Task SendRequestAsync(IReturnVoid requestDto, CancellationToken token = default) => throw new NotSupportedException();

            public Task<TResponse> SendPutRequestAsync<TResponse>(IReturn<TResponse> requestDto, TResponse requestData, CancellationToken token = default) => throw new NotSupportedException();

            public void ClearCookies()
            {
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// The licence rules of the open company; the licence server (the local server) answers with a
    /// licence that has ended.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class LicenceCheckTests : IDisposable
    {
        /// <summary>
        /// Field initializers read the company's stored licence and last check date before the
        /// constructor runs. Dispose writes them back after the test has stored the server's
        /// answer.
        /// </summary>
        private readonly LicenceStatusTests.DeviceClock deviceClock = new LicenceStatusTests.DeviceClock();
        private readonly LicenceInfo companyLicence = SettingsProvider.CompanySettings.GetLicenseInfo();
        private readonly DateTimeOffset? companyLicenceCheckDate = SettingsProvider.CompanySettings.GetLicenseLastCheckDate();
        private readonly LocalServer server;

        public LicenceCheckTests(StartedProgram program)
        {
            // Licence requests succeed only while the device clock's year matches. Moving the
            // clock a year on makes the server answer 503, which the test later uses as a failed
            // check.
            server = new LocalServer(request => request.Path == "/Company/GetLicenceInfo" && deviceClock.Now.Year == 2026
                ? (200, "{\"LicenceValidTo\":\"2026-01-31T00:00:00\",\"LicenceEffectiveValidTo\":\"2026-01-31T00:00:00\"}")
                : (503, "{\"Message\":\"Unavailable\"}")).PointTheProgramHere();
            // Replaces the program's clock; Dispose registers the real DateTimeOffsetService type
            // again.
            Mvx.IoCProvider.RegisterSingleton<IDateTimeOffsetService>(deviceClock);
        }

        public void Dispose()
        {
            server.Dispose();
            Mvx.IoCProvider.RegisterType<IDateTimeOffsetService, DateTimeOffsetService>();
            SettingsProvider.CompanySettings.SetLicenseInfo(companyLicence);
            SettingsProvider.CompanySettings.SetLicenseLastCheckDate(companyLicenceCheckDate.Value);
        }

        [Fact]
        public async Task AStoredLicenceServesOfflineTenDaysFromTheServersLastAnswer_NotWithTheClockSetBackMoreThanTwoHours()
        {
            var licenceService = Mvx.IoCProvider.Resolve<LicenceService>();
            // Sets the device clock relative to the server's time and runs the offline check at
            // that moment.
            LicenceCheckResult CheckAt(TimeSpan sinceServerAnswer)
            {
                deviceClock.Now = server.ServerTime + sinceServerAnswer;
                return licenceService.CheckLicenseOffline();
            }

            // The first update runs while the server still answers, storing the licence and the
            // time of that answer.
            deviceClock.Now = server.ServerTime.AddDays(3);
            Assert.True((await licenceService.UpdateLicenseInfoFromApi(false)).IsOk);
            // A failed check returns the stored licence and leaves the date of the last answer.
            deviceClock.Now = server.ServerTime.AddYears(1);
            var failed = await licenceService.UpdateLicenseInfoFromApi(false);
            Assert.False(failed.IsOk);
            Assert.Equal(new DateTime(2026, 1, 31), failed.Value.LicenceEffectiveValidTo);

            // The stored licence stays usable from 119 minutes before the server time up to just
            // under 10 days after it.
            Assert.True(CheckAt(TimeSpan.FromDays(10) - TimeSpan.FromMinutes(1)).IsLocalLicenceInfoUsable);
            Assert.True(CheckAt(TimeSpan.FromMinutes(-119)).IsLocalLicenceInfoUsable);
            // Ten days and one minute after the server time is too late, and the result gives the
            // could-not-verify message.
            var tenDaysLate = CheckAt(TimeSpan.FromDays(10) + TimeSpan.FromMinutes(1));
            Assert.False(tenDaysLate.IsLocalLicenceInfoUsable);
            Assert.Equal(SharedStrings.CouldNotVerifyLicenseFromApi, tenDaysLate.LocalLicenceInfoNotUsableReasonMessage);
            // Going 121 minutes before the server time counts as the clock being set back, and the
            // result gives a message of its own.
            var clockSetBack = CheckAt(TimeSpan.FromMinutes(-121));
            Assert.False(clockSetBack.IsLocalLicenceInfoUsable);
            Assert.Equal(SharedStrings.CouldNotVerifyLicenseBecauseOfDateShiftedBack, clockSetBack.LocalLicenceInfoNotUsableReasonMessage);
            // The server's licence has ended: usable or not, it is not valid.
            Assert.False(CheckAt(TimeSpan.FromDays(1)).IsLicenceValid);
        }
    }
}
