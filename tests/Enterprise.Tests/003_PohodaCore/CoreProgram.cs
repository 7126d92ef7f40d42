using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Rights;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.SecureStorage;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.ViewModels;
using Pohoda.Droid;
using Velsara.Common.Licencing.Enums;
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
    /// Left for the area E stock item screen test until the stock item activity runs on the host: every other Core
    /// test runs on <see cref="StartedProgram"/>, which logs in and opens the company from the program's start.
    /// The program after login with one company open: the IoC as the program's Android setup (Setup, App) builds it,
    /// the company's database (in a temp folder) migrated, the data the server sends for the user and
    /// company saved, and App.Session built for the company.
    /// </summary>
    public sealed class CoreProgram : IDisposable
    {
        public static readonly Guid UserGuid = Guid.NewGuid(), CompanyGuid = Guid.NewGuid(), DraftGuid = Guid.NewGuid(), CashGuid = Guid.NewGuid(), CashRegisterGuid = Guid.NewGuid();

        /// <summary>The person at the phone: reads what the program shows and answers its questions.</summary>
        public static readonly TestUser User = new TestUser();

        /// <summary>The phone's screen: the view models shown, the top one last.</summary>
        public static readonly TestScreen Screen = new TestScreen();

        /// <summary>The company data server: on this machine, and not answering (a test may listen there).</summary>
        public static readonly string ServerUrl = "http://127.0.0.1:" + FreePort() + "/";

        private static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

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
            OpenCompany(this).GetAwaiter().GetResult();
        }

        /// <summary>What OpenCompanyAsync does for a company not yet ready offline, the server's answers given by the test.</summary>
        private static async Task OpenCompany(CoreProgram program)
        {
            SettingsProvider.GlobalSettings.SetCustomApiUrl(ServerUrl);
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
                DefaultPaymentTypeGuid = DraftGuid,
                DefaultPaymentTypeForSaleVoucherGuid = CashGuid,
                DefaultCashRegisterGuid = CashRegisterGuid,
                VatRateForIssuedDocuments = VatSortType.BaseVatRate,
                PriceVatTypeForIssuedDocuments = PriceVatTypeEnum.WithoutVAT,
            });
            program.Save(new VatRateItem { Key = "high", Value = "21 %", VatSort = (int)VatSortType.BaseVatRate, VatTariff = 21m, Coefficient = 0.1736m },
                new VatRateItem { Key = "low", Value = "12 %", VatSort = (int)VatSortType.CutVatRate, VatTariff = 12m, Coefficient = 0.1071m },
                new VatRateItem { Key = "third", Value = "10 %", VatSort = (int)VatSortType.CutVatRate2, VatTariff = 10m, Coefficient = 0.0909m },
                new VatRateItem { Key = "none", Value = "0 %", VatSort = (int)VatSortType.ZeroVatRate, VatTariff = 0m });
            program.Save(new PaymentType { Guid = DraftGuid, Name = "Bank transfer", GeneralPaymentTypeCode = GeneralPaymentTypeCodeEnum.Draft, IsUsedInOtherAgendas = true, IsDefault = true },
                new PaymentType { Guid = CashGuid, Name = "Cash", GeneralPaymentTypeCode = GeneralPaymentTypeCodeEnum.Cash, IsUsedInSaleVoucher = true, IsUsedInOtherAgendas = true });
            program.Save(new IssuedInvoiceNumericalSerie
            {
                NsDocumentGuid = Guid.NewGuid(), PrefixNumber = "FV", SuffixNumberWithoutDocumentNumberOrder = "26", DocumentNumberOrder = 7,
                DocumentNumberOrderFormat = "0000", ValidFrom = DateTime.Today.AddYears(-1), ValidTo = DateTime.Today.AddYears(1),
            });
            program.Save(new SaleVoucherNumericalSerie
            {
                NsDocumentGuid = Guid.NewGuid(), SaleVoucherType = SaleVoucherType.SaleVoucher, PrefixNumber = "PR", SuffixNumberWithoutDocumentNumberOrder = "26", DocumentNumberOrder = 1,
                DocumentNumberOrderFormat = "0000", ValidFrom = DateTime.Today.AddYears(-1), ValidTo = DateTime.Today.AddYears(1),
            });
            program.Save(new CashRegister { Guid = CashRegisterGuid, Code = "HP", Name = "Main cash desk", IsOffered = true });
            program.Save(new ReceiptCashTransactionNumericalSerie
            {
                NsDocumentGuid = Guid.NewGuid(), CashRegisterGuid = CashRegisterGuid, PrefixNumber = "PP", SuffixNumberWithoutDocumentNumberOrder = "26", DocumentNumberOrder = 1,
                DocumentNumberOrderFormat = "0000", ValidFrom = DateTime.Today.AddYears(-1), ValidTo = DateTime.Today.AddYears(1),
            });
            program.Save(new Country { Guid = Guid.NewGuid(), Code = "CZ", Name = "Česká republika", EnglishName = "Czech Republic", NumericCode = 203 },
                new Country { Guid = Guid.NewGuid(), Code = "SK", Name = "Slovensko", EnglishName = "Slovakia", NumericCode = 703 });
            program.Save(new Currency { Guid = Guid.NewGuid(), Code = SharedStrings.DefaultCurrencyCode, Name = "Czech crown", Symbol = "Kč" });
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

        /// <summary>The user taps a button bound to the command (e.g. a screen's save button, MainFabCommand).</summary>
        public static Task Tap(System.Windows.Input.ICommand command) => ((MvvmCross.Commands.IMvxAsyncCommand)command).ExecuteAsync();

        /// <summary>Saves rows as the synchronization stores what the server sends.</summary>
        public void Save<T>(params T[] entities) => Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.InsertAll(entities);

        /// <summary>Closes the screens and leaves the program's state in place once the background work (synchronization, list loads) has ended.</summary>
        public void Dispose()
        {
            foreach (var viewModel in Screen.Shown.AsEnumerable().Reverse().ToList())
                Screen.Close(viewModel);
            for (var wait = 0; SyncManager.Instance.IsBusy && wait < 500; wait++)
                Thread.Sleep(20);
            Thread.Sleep(500);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        /// <summary>The program's Android setup, with this test's screen (and its top view model), user and the device's secure store.</summary>
        private sealed class ProgramSetup : Setup
        {
            protected override IMvxIoCProvider InitializeIoC()
            {
                var ioc = base.InitializeIoC();
                ioc.RegisterSingleton<ISecureStorageService>(new AndroidHost.Host.DeviceSecureStorage());
                ioc.RegisterSingleton<IUserInteractionService>(User);
                ioc.RegisterSingleton<ICurrentTopViewModelResolver>(new ScreenTop());
                return ioc;
            }

            protected override IMvxAndroidViewPresenter CreateViewPresenter() => Screen;
        }

        /// <summary>Shows a view model as an activity does (created, started, resumed) and closes it likewise.</summary>
        public sealed class TestScreen : IMvxAndroidViewPresenter
        {
            private readonly Dictionary<IMvxViewModel, Task> initialized = new Dictionary<IMvxViewModel, Task>();

            public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();

            /// <summary>The top view model once its view created it (its data loaded) and no synchronization runs.</summary>
            public async Task<T> Top<T>() where T : class, IMvxViewModel
            {
                var viewModel = (T)Shown.Last();
                var ready = initialized[viewModel];
                Assert.True(ready == await Task.WhenAny(ready, Task.Delay(10000)), viewModel.GetType().Name + " did not initialize: " + string.Join(" | ", User.Messages));
                for (var wait = 0; SyncManager.Instance.IsBusy && wait < 500; wait++)
                    await Task.Delay(20); // an earlier save's sending to the server ends (saving waits for it)
                return viewModel;
            }

            public Task<bool> Show(MvxViewModelRequest request)
            {
                var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
                var ready = new TaskCompletionSource<bool>();
                initialized[viewModel] = ready.Task;
                Shown.Add(viewModel);
                viewModel.ViewCreated();
                if (viewModel is IViewModel view)
                {
                    ((dynamic)view).RegisterEventForProcessingAfterViewInitialized((Action)(() => ready.TrySetResult(true)));
                    view.HandleDataInitializationAfterViewIsCreated();
                }
                else
                    ready.SetResult(true);
                viewModel.ViewAppearing();
                viewModel.ViewAppeared();
                return Task.FromResult(true);
            }

            public Task<bool> ChangePresentation(MvxPresentationHint hint) => hint is MvxClosePresentationHint close ? Close(close.ViewModelToClose) : Task.FromResult(false);

            public Task<bool> Close(IMvxViewModel viewModel)
            {
                if (!Shown.Remove(viewModel))
                    return Task.FromResult(false);
                viewModel.ViewDisappearing();
                viewModel.ViewDisappeared();
                viewModel.ViewDestroy();
                return Task.FromResult(true);
            }
        }

        /// <summary>The top screen's view model is the one the test's screen shows last.</summary>
        private sealed class ScreenTop : CurrentTopViewModelResolverBase
        {
            public override IMvxViewModel TopMvxViewModel => Screen.Shown.LastOrDefault();
        }

        /// <summary>Records each message the program shows; answers yes (or as told), or with a dialog's positive (last) choice.</summary>
        public sealed class TestUser : IUserInteractionService
        {
            public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

            /// <summary>The answer to yes/no questions.</summary>
            public bool Answer { get; set; } = true;

            private Task Show(string message) { Messages.Enqueue(message); return Task.CompletedTask; }

            private DialogChoice Choose(string message, DialogChoice choice) { Messages.Enqueue(message); choice?.ButtonAction?.Invoke(); return choice; }

            public IDisposable DoWithViewContext(object viewContext) => null;
            public void ShowToast(string message) => Show(message);
            public Task ShowAlertDialogAsync(string title, string message) => Show(message);
            public Task ShowAlertDialogWithClickableMessageAsync(string title, string message, string url) => Show(message);
            public void HideSnackBar() { }
            public Task ShowAlertAsync(string message) => Show(message);
            public async Task<bool> ShowYesNoDialogAsync(string title, string message) { await Show(message); return Answer; }
            public void ShowDecisionDialog(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice) => Choose(message, secondChoice);
            public void ShowDecisionAlert(string title, string message, DialogChoice firstChoice) => Choose(message, firstChoice);
            public Task<DialogChoice> ShowDecisionDialogAsync(string title, string message, DialogChoice negativeOption, DialogChoice positiveOption) => Task.FromResult(Choose(message, positiveOption));
            public Task<DialogChoice> ShowThreeChoiceDialogAsync(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice, DialogChoice thirdChoice) => Task.FromResult(Choose(message, thirdChoice));
            public Task ShowMessageAsync(string message) => Show(message);
        }
    }
}
