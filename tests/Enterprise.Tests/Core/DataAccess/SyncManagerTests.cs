/*
 * Runs the program's sync against LocalServer for a company created fresh per test. The
 * constructor opens that company, points the program at the server and builds the company session;
 * Dispose restores the address and opens the test company again. Answer serves every request: a
 * per-test entry in answers wins, then fixed replies for login, user, company and count endpoints,
 * then an empty list for any other GET and an empty body otherwise. The tests read SyncManager's
 * status, the recorded requests and the stored sync dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Services;
using Pohoda.Core.Services.DeviceDisplay;
using Pohoda.Core.Services.Settings;
using Enterprise.Tests.Core;
using Xunit;

namespace Enterprise.Tests.Core.DataAccess
{
    /// <summary>
    /// The synchronization of a company the user opens beside the test company, from its first
    /// sync on; the local server plays the company's server. The test company is opened again
    /// afterwards.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class SyncManagerTests : IDisposable
    {
        private readonly Guid companyGuid = Guid.NewGuid();
        /// <summary>
        /// Keys are method plus path, matched case-insensitively, so an entry applies whatever
        /// casing the client sends.
        /// </summary>
        private readonly Dictionary<string, (int, string)> answers = new Dictionary<string, (int, string)>(StringComparer.OrdinalIgnoreCase);
        private readonly string userInfo;
        /// <summary>
        /// Runs before the reply is chosen, on the server's thread, so a test can act in the middle
        /// of a sync.
        /// </summary>
        private Action<LocalServer.Request> onRequest;
        private readonly LocalServer server;

        public SyncManagerTests(StartedProgram program)
        {
            // Default rights of the test user for the new company, sent back in the current-user
            // reply.
            var rights = Mvx.IoCProvider.Resolve<UserInfoService>().CreateDefaultUserCompanyRights(StartedProgram.UserGuid, companyGuid);
            userInfo = Json(new UserInfo { Guid = StartedProgram.UserGuid, UserName = "test", FullName = "Test User", UserCompanyRights = rights });
            // Registered only once; later test instances find the PhoneScreen already in place.
            if (!(Mvx.IoCProvider.Resolve<IDeviceDisplayService>() is PhoneScreen))
            {
                Mvx.IoCProvider.RegisterSingleton<IDeviceDisplayService>(new PhoneScreen());
            }

            // Order matters: the company's services exist before PointTheProgramHere rebuilds the
            // company client from the current company, and the server is up before the memory
            // session is built, so whatever that step requests is answered by Answer.
            Companies.ClearSessionBeforeCompanyChange(StartedProgram.UserGuid, companyGuid);
            Companies.InitializeServicesForCompany(StartedProgram.UserGuid, companyGuid).GetAwaiter().GetResult();
            server = new LocalServer(Answer).PointTheProgramHere();
            Companies.InitializeCompanyMemorySession(StartedProgram.UserGuid, companyGuid).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            // The server is disposed first, so the earlier API address is back before the test
            // company is reopened.
            server.Dispose();
            Companies.ClearSessionBeforeCompanyChange(StartedProgram.UserGuid, StartedProgram.CompanyGuid);
            Companies.InitializeServicesForCompany(StartedProgram.UserGuid, StartedProgram.CompanyGuid).GetAwaiter().GetResult();
            Companies.InitializeCompanyMemorySession(StartedProgram.UserGuid, StartedProgram.CompanyGuid).GetAwaiter().GetResult();
        }

        private static ActiveCompanyManagementService Companies => Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>();

        private static IEntityService<BusinessPartner> Partners => Mvx.IoCProvider.Resolve<IEntityService<BusinessPartner>>();

        [Fact]
        public async Task LocalChangesGoOutBeforeTheDownloads_ARecordTheServerDeletedIsRemoved()
        {
            var serverPartner = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "From the office" };
            answers["GET /businesspartner"] = (200, Json(new[] { serverPartner }));

            await SyncManager.Instance.SynchronizeAsync();

            // The failure message carries the sync's own account of what went wrong.
            Assert.True(SyncManager.Status == SyncManager.SyncStatus.Done, SyncManager.Message + " " + SyncManager.ApiMessage + " " + SyncManager.Exception);
            Assert.Equal("From the office", (await Partners.GetEntityAsync(serverPartner.Guid))?.CompanyName);
            // Kept because the second sync must ask for changes since this time.
            var firstSyncTime = server.ServerTime;

            var localPartner = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "Met on the road", SyncStatus = ItemSyncStatus.NEW };
            await Partners.InsertOrUpdateEntityWithChildrenAsync(localPartner);
            // In the second sync the server has no changed partners and reports the first partner
            // as deleted.
            answers["GET /businesspartner"] = (200, "[]");
            answers["GET /businesspartner/deleted"] = (200, Json(new[] { serverPartner.Guid }));
            // An hour later, so the dates left by the two syncs can be told apart; clearing the
            // requests leaves only the second sync's.
            server.ServerTime = firstSyncTime.AddHours(1);
            server.Requests.Clear();

            await SyncManager.Instance.SynchronizeAsync();

            Assert.Equal(SyncManager.SyncStatus.Done, SyncManager.Status);
            // Queries are cut off, so requests compare by method and path alone.
            var requests = server.Requests.Select(r => r.ToString().Split('?')[0]).ToList();
            var sent = requests.IndexOf("PUT /businesspartner");
            Assert.True(sent >= 0);
            // The upload must come before both downloads.
            Assert.True(sent < requests.IndexOf("GET /businesspartner/deleted"));
            Assert.True(sent < requests.IndexOf("GET /businesspartner"));
            Assert.Contains("Met on the road", server.Requests[sent].Body);
            // After the upload the local partner is marked OK, and the partner the server deleted
            // is gone locally.
            Assert.Equal(ItemSyncStatus.OK, (await Partners.GetEntityAsync(localPartner.Guid)).SyncStatus);
            Assert.Null(await Partners.GetEntityAsync(serverPartner.Guid));
            // The changes are asked since the first sync; the deletes date moves to this one.
            Assert.StartsWith("?ModifiedDate=" + Uri.EscapeDataString(firstSyncTime.ToString("yyyy-MM-ddTHH:mm:ss")), server.Requests[requests.IndexOf("GET /businesspartner")].Query);
            Assert.Equal(server.ServerTime, SettingsProvider.CompanySettings.GetSyncDate<BusinessPartner>(EntitySyncTypeEnum.DownloadDeletedEntities));
        }

        [Fact]
        public async Task AFailedDownloadLeavesTheSyncDates_TheNextSuccessfulSyncMovesThem()
        {
            // Only the partner download fails; other agendas still get empty lists.
            answers["GET /businesspartner"] = (503, "{\"Message\":\"Busy\"}");

            await SyncManager.Instance.SynchronizeAsync();

            Assert.Equal(SyncManager.SyncStatus.Failed, SyncManager.Status);
            Assert.Null(SettingsProvider.CompanySettings.GetSyncDate<BusinessPartner>(EntitySyncTypeEnum.DownloadChangedEntities));
            Assert.Null(SettingsProvider.CompanySettings.GetOverallSyncDate());
            // What was downloaded before the failure keeps its new date.
            Assert.Equal(server.ServerTime, SettingsProvider.CompanySettings.GetSyncDate<SellingPrice>(EntitySyncTypeEnum.DownloadChangedEntities));

            // Without the entry, the partner GET falls back to an empty list and succeeds.
            answers.Remove("GET /businesspartner");
            await SyncManager.Instance.SynchronizeAsync();

            Assert.Equal(SyncManager.SyncStatus.Done, SyncManager.Status);
            Assert.Equal(server.ServerTime, SettingsProvider.CompanySettings.GetSyncDate<BusinessPartner>(EntitySyncTypeEnum.DownloadChangedEntities));
            Assert.NotNull(SettingsProvider.CompanySettings.GetOverallSyncDate());
        }

        [Fact]
        public async Task AStoppedSyncEndsStopped_TheDownloadItStoppedAndTheOverallDateDoNotMove()
        {
            // Stops the sync from within the partner download request, which still gets its reply.
            onRequest = request =>
            {
                if (request.Method + " " + request.Path == "GET /businesspartner")
                {
                    SyncManager.StopSync();
                }
            };

            await SyncManager.Instance.SynchronizeAsync();

            Assert.Equal(SyncManager.SyncStatus.Stopped, SyncManager.Status);
            Assert.Equal(SharedStrings.SyncStop, SyncManager.Message);
            Assert.Null(SettingsProvider.CompanySettings.GetSyncDate<BusinessPartner>(EntitySyncTypeEnum.DownloadChangedEntities));
            Assert.Null(SettingsProvider.CompanySettings.GetOverallSyncDate());
            // Nothing is requested after the stopped download.
            Assert.Equal("GET /businesspartner", server.Requests.Last().ToString().Split('?')[0]);
        }

        /// <summary>
        /// A singleton, so Status and Message read after each run belong to the latest sync.
        /// </summary>
        private static SyncManager SyncManager => SyncManager.Instance;

        private (int, string) Answer(LocalServer.Request request)
        {
            onRequest?.Invoke(request);
            var key = request.Method + " " + request.Path;
            if (answers.TryGetValue(key, out var answer))
            {
                return answer;
            }

            // Lower-cased here, so these cases also match in any casing.
            switch (key.ToLowerInvariant())
            {
                case "post /account/login":
                    return (200, "\"OK\"");
                case "get /account/currentuser":
                    return (200, userInfo);
                case "get /company/settings":
                    return (200, Json(new Company { Guid = companyGuid, CompanyName = "Second Company s.r.o." }));
                case "get /company/logo/base64":
                case "get /company/stamp/base64":
                    return (200, "{}");
                case "get /company/getlicenceinfo":
                    // The licence server refuses to answer.
                    return (503, "{\"Message\":\"Unavailable\"}");
                case "get /company/lastchanges":
                case "get /generallist/lastchanges":
                case "get /company/paymenttype/lastchanges":
                    return (200, "{}");
                case "get /company/recordcountsbyagenda":
                    // Every per-agenda count property is filled by reflection with the same
                    // MaxCount, so agendas added to the DTO are covered without listing them.
                    var counts = new RecordCountsByAgendaDto();
                    foreach (var agenda in typeof(RecordCountsByAgendaDto).GetProperties().Where(p => p.PropertyType == typeof(AgendaRecordCountDto)))
                    {
                        agenda.SetValue(counts, new AgendaRecordCountDto { MaxCount = 1000 });
                    }

                    return (200, Json(counts));
                case "put /businesspartner":
                    // The upload is echoed back as the server's reply.
                    return (200, request.Body);
            }

            // Any other GET gets an empty list, so agendas not set up download nothing; other
            // methods get an empty body.
            return request.Method == "GET" ? (200, "[]") : (200, string.Empty);
        }

        /// <summary>The phone's screen, kept on while the sync runs; Xamarin.Essentials needs a phone for it.</summary>
        private class PhoneScreen : IDeviceDisplayService
        {
            public bool KeepScreenOn { get; set; }
        }

        /// <summary>
        /// Serialized with the program's own service, so replies have the shape the client parses.
        /// </summary>
        private static string Json<T>(T value) => Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(value);
    }
}
