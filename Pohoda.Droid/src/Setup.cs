/*
 * Bootstraps MvvmCross on Android for the shared Core App. It supplies the assemblies the
 * framework scans for view types and value converters, sets the process culture from the app
 * locale before the shared first-chance start-up, fills the IoC container with Android
 * implementations of core services, and sends Serilog output to the Android log. It also maps
 * custom binding names to Android views and builds the view presenter from the same view-assembly
 * list. MvvmCross calls these overrides itself during setup; the first-chance and last-chance
 * hooks bracket the rest of initialization.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware.Usb;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using Clans.Fab;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.TextField;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.Converters;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Droid.Activity;
using Pohoda.Droid.Binding;
using Pohoda.Droid.Converters;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Providers;
using Pohoda.Droid.Services;
using Pohoda.Droid.Services.Dialogs;
using Pohoda.Droid.Widgets;
using Serilog;
using Serilog.Extensions.Logging;
using Velsara.Common.Droid;
using Velsara.Mobile.LorbeVik.Integration.Droid;
using Velsara.Print.Droid;
using Velsara.ServerCertificateValidation.Droid;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Pohoda.Droid
{
    /// <summary>
    /// The generic argument names the Core App type that MvvmCross creates and starts after this
    /// setup has run.
    /// </summary>
    public class Setup : MvxAndroidSetup<Pohoda.Core.App>
    {
        /// <summary>
        /// Layout inflation resolves view class names against these assemblies, so a view type used
        /// in a layout must come from one of them.
        /// </summary>
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // The framework defaults come first and the extra assemblies follow.
                foreach (Assembly item in base.AndroidViewAssemblies)
                {
                    yield return item;
                }

                // Material, AndroidX, RecyclerView and Clans.Fab assemblies let layouts use their
                // widgets.
                yield return typeof(Google.Android.Material.Navigation.NavigationView).Assembly;
                yield return typeof(Google.Android.Material.FloatingActionButton.FloatingActionButton).Assembly;
                yield return typeof(AndroidX.AppCompat.Widget.Toolbar).Assembly;
                yield return typeof(AndroidX.DrawerLayout.Widget.DrawerLayout).Assembly;
                yield return typeof(AndroidX.ViewPager.Widget.ViewPager).Assembly;
                yield return typeof(MvvmCross.DroidX.RecyclerView.MvxRecyclerView).Assembly;
                yield return typeof(FloatingActionMenu).Assembly;
                yield return typeof(Clans.Fab.FloatingActionButton).Assembly;
                yield return typeof(Label).Assembly;

                // The Setup's own assembly lets layouts refer to custom view types declared in
                // this project.
                yield return this.GetType().Assembly; // <-- this is important

                // The same list is also handed to the view presenter in CreateViewPresenter.
                yield return typeof(MvxRecyclerViewWithMenu).Assembly;
            }
        }

        /// <summary>
        /// MvvmCross registers every value converter found in each yielded assembly by its name, so
        /// one type per assembly is enough for all its converters to become usable in bindings.
        /// </summary>
        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                // The base converter assemblies are kept before the extra ones.
                foreach (Assembly item in base.ValueConverterAssemblies)
                {
                    yield return item;
                }

                yield return typeof(ZipValueConverter).Assembly;
                yield return typeof(DocumentPaymentIconVisibilityValueConverter).Assembly;
                yield return typeof(DecimalEditableValueConverter).Assembly;
                yield return typeof(DecimalLongEditableValueConverter).Assembly;
                yield return typeof(DecimalValueConverter).Assembly;
                yield return typeof(DecimalLongValueConverter).Assembly;
                yield return typeof(CurrencyValueConverter).Assembly;
                yield return typeof(CompanyTextColorValueConverter).Assembly;
                yield return typeof(SyncStatusVisibilityValueConverter).Assembly;
                yield return typeof(AresVisibilityValueConverter).Assembly;
                yield return typeof(DetailVisibilityValueConverter).Assembly;
                yield return typeof(DetailActionVisibilityValueConverter).Assembly;
                yield return typeof(FirstLetterValueConverter).Assembly;
                yield return typeof(ListHeaderDateValueConverter).Assembly;
                yield return typeof(PhSyncLockedValueConverter).Assembly;
                yield return typeof(DocumentPaymentIconValueConverter).Assembly;
                yield return typeof(GridRefundedSaleVoucherItemIconValueConverter).Assembly;
                yield return typeof(MvxVisibilityValueConverter).Assembly;
                yield return typeof(FromHtmlValueConverter).Assembly;
                yield return typeof(VatPayerValueConverter).Assembly;
                yield return typeof(AccountancyTypeValueConverter).Assembly;
                yield return typeof(CountryValueConverter).Assembly;
                yield return typeof(PaymentTypeNameValueConverter).Assembly;
                yield return typeof(PayerTypeVisibilityValueConverter).Assembly;
                yield return typeof(PaymentTypeIsUsedInOtherAgendasIconValueConverter).Assembly;
                yield return typeof(PaymentTypeIsUsedInSaleVouchersIconValueConverter).Assembly;
                yield return typeof(CompanyPriceTypeValueConverter).Assembly;
                yield return typeof(VatRateValueConverter).Assembly;
                yield return typeof(InvAccountPhValueConverter).Assembly;
                yield return typeof(CashRegisterValueConverter).Assembly;
                yield return typeof(BankAccountValueConverter).Assembly;
                yield return typeof(DefaultBankAccountValueConverter).Assembly;
                yield return typeof(LocalDateTimeValueConverter).Assembly;
                yield return typeof(LocalDateTimeOffsetValueConverter).Assembly;
                yield return typeof(DateValueConverter).Assembly;
                yield return typeof(DefaultCashRegisterValueConverter).Assembly;
                yield return typeof(PriceValueConverter).Assembly;
                yield return typeof(ItemTypeValueConverter).Assembly;
                yield return typeof(HideEmptyTextVisibilityValueConverter).Assembly;
                yield return typeof(HideNullOrEmptyVisibilityValueConverter).Assembly;
                yield return typeof(PriceLongValueConverter).Assembly;
                yield return typeof(PriceEditableValueConverter).Assembly;
                yield return typeof(CompanySyncIconValueConverter).Assembly;
                yield return typeof(NullableValueConverter).Assembly;
                yield return typeof(DateFromToValueConverter).Assembly;
                yield return typeof(PriceWithDphValueConverter).Assembly;
                yield return typeof(PriceTypeValueConverter).Assembly;
                yield return typeof(CharacterWrapValueConverter).Assembly;
                yield return typeof(BoolToBoldValueConverter).Assembly;
                yield return typeof(ErrorFontColorValueConverter).Assembly;
                yield return typeof(StoragePathToStockValueConverter).Assembly;
                yield return typeof(NonBreakableHyphenWithSpaceValueConverter).Assembly;
                yield return typeof(OrderStatusComboItemIconValueConverter).Assembly;
                yield return typeof(IssuedOfferStatusComboItemIconValueConverter).Assembly;
                yield return typeof(EmptyCollectionVisibilityValueConverter).Assembly;
                yield return typeof(NullIfEmptyValueConverter).Assembly;
                yield return typeof(BusinessPartnerNameStyleForGridValueConverter).Assembly;
                yield return typeof(MenuItemDroidIconValueConverter).Assembly;
                yield return typeof(MenuItemDroidIconValueConverter).Assembly;
                yield return typeof(CurrencyExchangeRateQuantityVisibilityValueConverter).Assembly;
                yield return typeof(CurrencyExchangeRateValueConverter).Assembly;
                yield return typeof(PriceWithoutCurrencySymbolValueConverter).Assembly;
                yield return typeof(CurrencyExchangeRateQuantityWithParenthesesValueConverter).Assembly;
                yield return typeof(UnitPriceValueConverter).Assembly;
                yield return typeof(DiscountValueConverter).Assembly;
                yield return typeof(ItemQuantityValueConverter).Assembly;
                yield return typeof(CurrencySymbolWithTextValueConverter).Assembly;
                yield return typeof(DocumentLiquidationAmountValueConverter).Assembly;
                yield return typeof(InversedEmptyCollectionVisibilityValueConverter).Assembly;
                yield return typeof(DocumentEkasaIconValueConverter).Assembly;
                yield return typeof(DocumentEKasaIconVisibilityValueConverter).Assembly;
                yield return typeof(DocumentEkasaStatusDescriptionValueConverter).Assembly;
                yield return typeof(DocumentRelationToReceivedOrderOrIssueSlipIconVisibilityConverter).Assembly;
                yield return typeof(ProFunctionVisibilityConverter).Assembly;
                yield return typeof(UpperCaseValueConverter).Assembly;
                yield return typeof(RegistrationNumberTypeToTextConverter).Assembly;
                yield return typeof(AddIssuedOfferIconValueConverter).Assembly;
                yield return typeof(DroidLocalizedIconValueConverter).Assembly;
            }
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            // The shared converter registration runs first, then the base registration that scans
            // the assemblies listed above.
            this.CommonFillValueConverters();
            base.FillValueConverters(registry);
        }

        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            // The base first-chance work runs before anything app-specific.
            base.InitializeFirstChance(iocProvider);

            // The culture is set before the shared first-chance step, so code run by that step and
            // threads started later format dates and numbers with the app locale. The lifecycle
            // callbacks registered afterwards are only attached when ApplicationContext is an
            // Android Application; otherwise the null-conditional call skips them.
            this.SetupCultureInfo();

            this.CommonInitializeFirstChance();

            (this.ApplicationContext as Android.App.Application)?.RegisterActivityLifecycleCallbacks(new DroidActivityLifecycleCallbacks());
        }

        protected override void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeLastChance(iocProvider);

            // Runs at the end of setup, after the base last-chance work, when IoC and navigation
            // are already in place.
            new CloseViewModelNavigationHandler().Register();
        }

        /// <summary>
        /// Applies one culture to both formatting and UI resources, both as the process default for
        /// new threads and on the current thread.
        /// </summary>
        private void SetupCultureInfo()
        {
            CultureInfo.DefaultThreadCurrentCulture = this.DetermineCultureInfo(AppInfo.Instance.ApplicationLocale);
            // The UI culture mirrors the formatting culture, so texts and number formats use the
            // same locale.
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
        }

        /// <summary>
        /// Maps the app locale to a specific culture: Czech gives cs-CZ, and Slovak gives sk-SK, so
        /// decimals use a comma separator.
        /// </summary>
        private CultureInfo DetermineCultureInfo(ApplicationLocaleEnum applicationLocale)
        {
            switch (applicationLocale)
            {
                case ApplicationLocaleEnum.Czech: return CultureInfo.CreateSpecificCulture(
                            "cs-CZ");

                case ApplicationLocaleEnum.Slovak: return CultureInfo.CreateSpecificCulture(
                            "sk-SK");

                // Any other enum value throws, which stops setup for a locale that has no mapping
                // here.
                default: throw new Exception("Cannot determine culture info");
            }
        }

        protected override IMvxIoCProvider InitializeIoC()
        {
            var ioc = base.InitializeIoC();

            // Registered as a ready-made instance, created during setup with the application
            // context.
            ioc.RegisterSingleton<IAppInfoProvider>(new DroidAppInfoProvider(this.ApplicationContext));

            // A factory registration builds the database provider on first resolve and reuses it
            // afterwards.
            ioc.RegisterSingleton<IDatabaseProvider>(() => new AndroidDatabaseProvider());

            // The device identification service is also created lazily, on first resolve, with the
            // application context.
            ioc.RegisterSingleton<IDeviceIdentificationService>(() => new AndroidDeviceIdentificationService(this.ApplicationContext));

            // RegisterType gives a new instance on every resolve, so each of these services is
            // created per request.
            ioc.RegisterType<EntityBackupService, EntityBackupService>();
            ioc.RegisterType<IPickCashRegisterDialogService, DroidPickCashRegisterDialogService>();
            ioc.RegisterType<IEnterDocumentLiquidatedAmountDialogService, DroidEnterDocumentLiquidatedAmountDialogService>();
            ioc.RegisterType<IReceivedOrderTransferDialogService, DroidReceivedOrderTransferDialogService>();

            // Registering the application context lets resolved types take Context as a
            // constructor dependency.
            ioc.RegisterSingleton(typeof(Context), this.ApplicationContext);

            // Register types from other MPH projects that need to be resolved somewhere in core
            MphCoreInitialization.RegisterTypesToDependencyInjectionContainer(new[]
            {
                typeof(IVelsaraCommonDroidAssemblyMarker),
                typeof(IVelsaraPrintDroidAssemblyMarker),
                typeof(IVelsaraServerCertificateValidationDroidAssemblyMarker),
                typeof(IVelsaraMobileLorbeVikIntegrationDroidAssemblyMarker)
            });

            // Finally registers the types found in this project's own assembly.
            typeof(Setup).GetTypeInfo().Assembly.RegisterTypesFromAssemblyToDependencyContainer();

            return ioc;
        }

        /// <summary>
        /// With a null logger the Serilog provider writes through the static Log.Logger, and
        /// dispose false leaves that logger undisposed.
        /// </summary>
        protected override ILoggerProvider CreateLogProvider()
        {
            // The static logger is the one configured in CreateLogFactory.
            return new SerilogLoggerProvider(
                logger: null,
                dispose: false);
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            // Configures the static logger at Debug level with an Android log sink; the factory
            // below relies on this static logger because it receives null.
            Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Debug()
                    .WriteTo.AndroidLog()
                    .CreateLogger();

            // A null provider collection means no extra logging providers are added.
            var loggerFactory = new SerilogLoggerFactory(logger: null, dispose: false, providerCollection: null);

            return loggerFactory;
        }

        /// <summary>
        /// Maps custom binding names used in layouts to target bindings, on top of the base
        /// factories.
        /// </summary>
        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // A "PickDate" binding on an ImageButton is handled by PickDateBinding; the other
            // three map "Query", "IcText" and "Style" to their own view types.
            registry.RegisterCustomBindingFactory<ImageButton>("PickDate", v => new PickDateBinding(v));
            registry.RegisterCustomBindingFactory<AndroidX.AppCompat.Widget.SearchView>("Query", v => new SearchViewQueryBinding(v));
            registry.RegisterCustomBindingFactory<MultiLineTextView>("IcText", v => new IcTextBinding(v));
            registry.RegisterCustomBindingFactory<TextView>("Style", v => new StyleBinding(v));
        }

        /// <summary>
        /// Builds the presenter from the same view-assembly list used for layout inflation.
        /// </summary>
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var mvxAndroidViewPresenter = new MvxAndroidViewPresenter(AndroidViewAssemblies);
            // Registering the presenter as a singleton lets other code resolve this exact
            // instance.
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(mvxAndroidViewPresenter);

            return mvxAndroidViewPresenter;
        }
    }
}
