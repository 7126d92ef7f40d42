using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Rights;
using Pohoda.Core.Extensions;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.SecureStorage;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Pohoda.Droid.Providers;
using Pohoda.Droid.Services;
using Velsara.Common.Droid;
using Velsara.Common.Licencing.Enums;
using Velsara.Mobile.LorbeVik.Integration.Droid;
using Velsara.Print.Droid;
using Velsara.ServerCertificateValidation.Droid;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>
    /// Tests that run on the program's IoC and its open company (the shared static state) run one after another.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class CoreProgramCollection : ICollectionFixture<CoreProgram>
    {
        public const string Name = "Core program";
    }

    /// <summary>
    /// The program after login with one company open: the IoC as the Android setup and App build it,
    /// the company's database (in a temp folder) migrated, the data the server sends for the user and
    /// company saved, and App.Session built for the company.
    /// </summary>
    public sealed class CoreProgram : IDisposable
    {
        public static readonly Guid UserGuid = Guid.NewGuid(), CompanyGuid = Guid.NewGuid();

        /// <summary>The person at the phone: reads what the program shows and answers its questions.</summary>
        public static readonly TestUser User = new TestUser();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "core-program-" + Guid.NewGuid().ToString("N"));

        public CoreProgram()
        {
            var context = Android.App.Application.Context; // the host's application sets HOME first
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("HOME", Folder);
            MvxIoCContainer.Reset();
            var setup = new ProgramSetup();
            setup.PlatformInitialize(context);
            setup.Initialize();
            OpenCompany().GetAwaiter().GetResult();
        }

        /// <summary>What OpenCompanyAsync does for a company not yet ready offline, the server's answers given by the test.</summary>
        private static async Task OpenCompany()
        {
            SettingsProvider.InitializeUserSettings(UserGuid);
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo => { userInfo.Guid = UserGuid; userInfo.FullName = "Test User"; });
            SettingsProvider.GetCompanySettingsFor(UserGuid, CompanyGuid).EnsureIsUsingLegacyDeviceIdInitialized(false);

            var companies = Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>();
            companies.ClearSessionBeforeCompanyChange(UserGuid, CompanyGuid);
            await companies.InitializeServicesForCompany(UserGuid, CompanyGuid);

            await Mvx.IoCProvider.Resolve<UserInfoService>().InsertOrUpdateUserInfoWithRightsAsync(new UserInfo
            {
                Guid = UserGuid,
                UserName = "test",
                FullName = "Test User",
                UserCompanyRights = new UserCompanyRights { Guid = Guid.NewGuid(), UserGuid = UserGuid, CompanyGuid = CompanyGuid, IsAdmin = true, HasAccessToDocumentsOfOtherUsers = true },
            }, CompanyGuid);
            await Mvx.IoCProvider.Resolve<CompanyService>().SaveCompanyAndCreateDefaultSettingsAsync(new Company
            {
                Guid = CompanyGuid,
                CompanyName = "Test Company s.r.o.",
                IC = "12345679",
                DIC = "CZ12345679",
                Street = "Main 1",
                City = "Brno",
                ZIP = "60200",
                PayerType = PayerTypeEnum.VatPayer,
                InvDateDue = 14,
            });
            SettingsProvider.CompanySettings.SetLicenseInfo(new LicenceInfo
            {
                LicenceValidTo = DateTime.Today.AddYears(1),
                LicenceEffectiveValidTo = DateTime.Today.AddYears(1),
                MphVariant = MphVariantEnum.Pro,
                LicenceOrigin = LicenceOriginEnum.PhLicence,
            });
            SettingsProvider.CompanySettings.SetLicenseLastCheckDate(DateTimeOffset.Now);

            await companies.InitializeCompanyMemorySession(UserGuid, CompanyGuid, false);
        }

        /// <summary>Saves rows as the synchronization stores what the server sends.</summary>
        public void Save<T>(params T[] entities) => Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.InsertAll(entities);

        public void Dispose()
        {
            App.UpdateSession(null);
            Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();
            MvxIoCContainer.Reset();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        /// <summary>The Android setup's registrations (Pohoda.Droid.Setup.InitializeIoC), without the Android log sink.</summary>
        private sealed class ProgramSetup : MvxAndroidSetup<App>
        {
            protected override IMvxIoCProvider InitializeIoC()
            {
                var ioc = base.InitializeIoC();
                ioc.RegisterSingleton<IAppInfoProvider>(new DroidAppInfoProvider(ApplicationContext));
                ioc.RegisterSingleton<IDatabaseProvider>(() => new AndroidDatabaseProvider());
                ioc.RegisterSingleton<IDeviceIdentificationService>(() => new AndroidDeviceIdentificationService(ApplicationContext));
                ioc.RegisterSingleton(typeof(Android.Content.Context), ApplicationContext);
                MphCoreInitialization.RegisterTypesToDependencyInjectionContainer(new[]
                {
                    typeof(IVelsaraCommonDroidAssemblyMarker),
                    typeof(IVelsaraPrintDroidAssemblyMarker),
                    typeof(IVelsaraServerCertificateValidationDroidAssemblyMarker),
                    typeof(IVelsaraMobileLorbeVikIntegrationDroidAssemblyMarker)
                });
                typeof(DroidAppInfoProvider).GetTypeInfo().Assembly.RegisterTypesFromAssemblyToDependencyContainer();
                ioc.RegisterSingleton<ISecureStorageService>(new DeviceSecureStorage());
                ioc.RegisterSingleton<IUserInteractionService>(User);
                return ioc;
            }

            protected override ILoggerProvider CreateLogProvider() => null;

            protected override ILoggerFactory CreateLogFactory() => null;
        }

        /// <summary>Records each message the program shows; answers yes, or with a dialog's positive (last) choice.</summary>
        public sealed class TestUser : IUserInteractionService
        {
            public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

            private Task Show(string message) { Messages.Enqueue(message); return Task.CompletedTask; }

            private DialogChoice Choose(string message, DialogChoice choice) { Messages.Enqueue(message); choice?.ButtonAction?.Invoke(); return choice; }

            public IDisposable DoWithViewContext(object viewContext) => null;
            public void ShowToast(string message) => Show(message);
            public Task ShowAlertDialogAsync(string title, string message) => Show(message);
            public Task ShowAlertDialogWithClickableMessageAsync(string title, string message, string url) => Show(message);
            public void HideSnackBar() { }
            public Task ShowAlertAsync(string message) => Show(message);
            public async Task<bool> ShowYesNoDialogAsync(string title, string message) { await Show(message); return true; }
            public void ShowDecisionDialog(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice) => Choose(message, secondChoice);
            public void ShowDecisionAlert(string title, string message, DialogChoice firstChoice) => Choose(message, firstChoice);
            public Task<DialogChoice> ShowDecisionDialogAsync(string title, string message, DialogChoice negativeOption, DialogChoice positiveOption) => Task.FromResult(Choose(message, positiveOption));
            public Task<DialogChoice> ShowThreeChoiceDialogAsync(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice, DialogChoice thirdChoice) => Task.FromResult(Choose(message, thirdChoice));
            public Task ShowMessageAsync(string message) => Show(message);
        }

        /// <summary>The device's secure store (Android's keystore), which the served Xamarin.Essentials lacks off a phone.</summary>
        private sealed class DeviceSecureStorage : ISecureStorageService
        {
            private readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

            public Task Set(string key, string value) { values[key] = value; return Task.CompletedTask; }

            public Task<string> Get(string key) => Task.FromResult(values.TryGetValue(key, out var value) ? value : null);

            public bool Remove(string key) => values.TryRemove(key, out _);

            public void RemoveAll() => values.Clear();
        }
    }
}
