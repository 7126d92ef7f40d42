using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using Pohoda.Core;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Util;
using Pohoda.Droid.Providers;
using Pohoda.Droid.Services;
using ServiceStack;
using Xunit;

namespace Enterprise.Tests.PohodaCore.AreaB
{
    [Collection(MvxContainerCollection.Name)]
    public class ApiClientTests : IDisposable
    {
        private readonly LocalServer server;
        private Func<LocalServer.Request, (int, string)> reply = _ => (200, "{}");

        public ApiClientTests()
        {
            server = new LocalServer(request => reply(request));
            ProgramHost.Start();
            CommonApiClientProvider.Initialize(server.ApiUrl);
        }

        public void Dispose()
        {
            CommonApiClientProvider.DisposeCommonApiClient();
            server.Dispose();
        }

        private static ISyncableEntityApiClient<BusinessPartner> Client => Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<BusinessPartner>>();

        [Fact]
        public async Task AnEntityIsPutToItsRouteAsTheBareEntity_TheServersCopyAndTimeComeBack()
        {
            var partner = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "Local Partner" };
            reply = request => (200, request.Body.Replace("Local Partner", "Server Partner"));

            var response = await Client.PutEntity(partner);

            var sent = Assert.Single(server.Requests);
            Assert.Equal("PUT", sent.Method);
            Assert.Equal("/businesspartner", sent.Path);
            Assert.StartsWith("{", sent.Body);
            Assert.DoesNotContain("\"Data\"", sent.Body);
            Assert.Contains("Local Partner", sent.Body);
            Assert.True(response.IsSuccess);
            Assert.Equal(partner.Guid, response.Data.Guid);
            Assert.Equal("Server Partner", response.Data.CompanyName);
            Assert.Equal(server.ServerTime, response.ServerTime);
        }

        [Fact]
        public async Task ListsAreAskedWithTheirParametersInTheQuery_ADeleteNamesTheGuidInItsRoute()
        {
            reply = request => (200, request.Path == "/businesspartner/deleted" ? "[\"" + Guid.Empty + "\"]" : "[]");
            var partnerGuid = Guid.NewGuid();

            var changes = await Client.GetModifiedEntityList(new DateTimeOffset(2026, 5, 1, 0, 0, 0, TimeSpan.Zero), 500, 1000);
            var deletes = await Client.GetDeletedEntityList(null);
            var delete = await Client.DeleteEntity(partnerGuid);

            Assert.True(changes.IsSuccess && deletes.IsSuccess && delete.IsSuccess);
            Assert.Equal(Guid.Empty, Assert.Single(deletes.Data));
            Assert.Collection(server.Requests,
                get =>
                {
                    Assert.Equal("GET /businesspartner", get.Method + " " + get.Path);
                    Assert.Contains("ModifiedDate=2026-05-01", get.Query);
                    Assert.Contains("Take=500", get.Query);
                    Assert.Contains("Skip=1000", get.Query);
                },
                get => Assert.Equal("GET /businesspartner/deleted", get.ToString()),
                delete => Assert.Equal($"DELETE /businesspartner/{partnerGuid.ToString("N")}", delete.Method + " " + delete.Path.Replace("-", string.Empty)));
        }

        [Fact]
        public async Task AnErrorBodyBecomesTheResponsesError_ABodyThatIsNoErrorGivesTheServiceError()
        {
            reply = _ => (409, "{\"ExceptionType\":\"RecordLockedPhSync\",\"Message\":\"Locked<br/>by the office\"}");
            var locked = await Client.PutEntity(new BusinessPartner { Guid = Guid.NewGuid() });

            reply = _ => (400, "{\"Message\":\"COMPANY_NOT_FOUND\"}");
            var companyGone = await Client.GetDeletedEntityList(null);

            reply = _ => (404, "<html>not found</html>");
            var notJson = await Client.GetDeletedEntityList(null);

            Assert.False(locked.IsSuccess);
            Assert.Equal(SyncErrorTypeEnum.ApiError, locked.ErrorType);
            Assert.Equal(ErrorCode.RecordLockedPhSync, locked.ApiErrorCode);
            Assert.Equal("Locked" + Environment.NewLine + "by the office", locked.ErrorMessage);
            Assert.Equal(ErrorCode.CompanyNotFound, companyGone.ApiErrorCode);
            Assert.Equal(SyncErrorTypeEnum.OtherException, notJson.ErrorType);
            Assert.Equal(SharedStrings.ErrorService, notJson.ErrorMessage);
            Assert.Equal(404, Assert.IsType<WebServiceException>(notJson.Exception).StatusCode);
        }
    }

    /// <summary>
    /// The program's container as the host's setup fills it (004's Setup.InitializeIoC), with the
    /// host pieces that do not build yet played by small test classes, on a database folder made
    /// for the test.
    /// </summary>
    internal static class ProgramHost
    {
        public static readonly string DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "areaB-" + Guid.NewGuid().ToString("N"));

        /// <summary>What the program showed the user, while the host has no dialogs of its own.</summary>
        public static readonly ShownMessages Shown = new ShownMessages();

        public static void Start()
        {
            Shown.Clear();
            CommonApiClientProvider.DisposeCommonApiClient();
            MvxIoCContainer.Reset();
            var ioc = MvxIoCContainer.Initialize();
            var context = Android.App.Application.Context;
            ioc.RegisterSingleton<IAppInfoProvider>(new DroidAppInfoProvider(context));
            ioc.RegisterSingleton<IDatabaseProvider>(() => new TestDatabaseProvider());
            ioc.RegisterSingleton<IDeviceIdentificationService>(() => new AndroidDeviceIdentificationService(context));
            MphCoreInitialization.RegisterTypesToDependencyInjectionContainer(
                typeof(Velsara.Common.Droid.IVelsaraCommonDroidAssemblyMarker),
                typeof(Velsara.Print.Droid.IVelsaraPrintDroidAssemblyMarker),
                typeof(Velsara.ServerCertificateValidation.Droid.IVelsaraServerCertificateValidationDroidAssemblyMarker),
                typeof(Velsara.Mobile.LorbeVik.Integration.Droid.IVelsaraMobileLorbeVikIntegrationDroidAssemblyMarker));
            typeof(DroidAppInfoProvider).GetTypeInfo().Assembly.RegisterTypesFromAssemblyToDependencyContainer();

            // Xamarin.Essentials' secure storage needs a phone: the device's store is kept in memory.
            ioc.RegisterSingleton<Pohoda.Core.Services.SecureStorage.ISecureStorageService>(new MemorySecureStorage());

            if (!ioc.CanResolve<IDeviceInfoProvider>())
            {
                ioc.RegisterSingleton<IDeviceInfoProvider>(new TestDeviceInfoProvider());
            }

            if (!ioc.CanResolve<IHttpMessageHandlerProvider>())
            {
                ioc.RegisterSingleton<IHttpMessageHandlerProvider>(new TestHttpMessageHandlerProvider());
            }

            if (!ioc.CanResolve<IUserInteractionService>())
            {
                ioc.RegisterSingleton<IUserInteractionService>(Shown);
            }

            if (!ioc.CanResolve<ICurrentTopViewModelResolver>())
            {
                ioc.RegisterSingleton<ICurrentTopViewModelResolver>(new NoTopViewModelResolver());
            }
        }

        private class TestDatabaseProvider : DatabaseProviderBase
        {
            protected override string GetDatabaseDirectory() => System.IO.Directory.CreateDirectory(DataFolder).FullName;
        }

        private class TestDeviceInfoProvider : DeviceInfoProviderBase
        {
            protected override string GetManufacturer() => "Test";

            protected override string GetOsName() => "Android";

            protected override string GetOsVersion() => "14";

            protected override string GetModel() => "Host";
        }

        public class ShownMessages : System.Collections.Generic.List<string>, IUserInteractionService
        {
            public IDisposable DoWithViewContext(object viewContext) => new System.IO.MemoryStream();

            public void ShowToast(string message) => Add(message);

            public Task ShowAlertDialogAsync(string title, string message) => ShowMessageAsync(title + ": " + message);

            public Task ShowAlertDialogWithClickableMessageAsync(string title, string message, string url) => ShowMessageAsync(title + ": " + message);

            public void HideSnackBar()
            {
            }

            public Task ShowAlertAsync(string message) => ShowMessageAsync(message);

            public Task<bool> ShowYesNoDialogAsync(string title, string message) => ShowMessageAsync(message).ContinueWith(_ => false);

            public void ShowDecisionDialog(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice) => Add(message);

            public void ShowDecisionAlert(string title, string message, DialogChoice firstChoice) => Add(message);

            public Task<DialogChoice> ShowDecisionDialogAsync(string title, string message, DialogChoice negativeOption, DialogChoice positiveOption) =>
                ShowMessageAsync(message).ContinueWith(_ => negativeOption);

            public Task<DialogChoice> ShowThreeChoiceDialogAsync(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice, DialogChoice thirdChoice) =>
                ShowMessageAsync(message).ContinueWith(_ => firstChoice);

            public Task ShowMessageAsync(string message)
            {
                Add(message);
                return Task.CompletedTask;
            }
        }

        private class MemorySecureStorage : Pohoda.Core.Services.SecureStorage.ISecureStorageService
        {
            private readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> values = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();

            public Task<string> Get(string key) => Task.FromResult(values.TryGetValue(key, out var value) ? value : null);

            public Task Set(string key, string value)
            {
                values[key] = value;
                return Task.CompletedTask;
            }

            public bool Remove(string key) => values.TryRemove(key, out _);

            public void RemoveAll() => values.Clear();
        }

        private class NoTopViewModelResolver : CurrentTopViewModelResolverBase
        {
            public override MvvmCross.ViewModels.IMvxViewModel TopMvxViewModel => null;
        }

        private class TestHttpMessageHandlerProvider : HttpMessageHandlerProviderBase
        {
            protected override HttpMessageHandler CreateInner() => new HttpClientHandler();
        }
    }
}
