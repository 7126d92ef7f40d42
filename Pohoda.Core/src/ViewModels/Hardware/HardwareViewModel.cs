/*
 * Drives the hardware settings screen for the session's company. It loads the company and that
 * company's device settings record and shares the record, as Data, with print and scanner child
 * view models. It also shares it with payment-terminal and eKasa children when those features are
 * supported. The edited record is saved back through the device settings service. Prepare must run
 * first, because it creates the children that InitializeAsync and LoadDataAsync use.
 * ChildViewModels yields the optional children under the same feature flags that Prepare checks
 * when creating them. Edits to Data set WasChanged, which together with IsEditable gates the save
 * button; IsEditable is off while a sync is busy. Company changes re-run initialization, and on
 * view appearance the screen reloads if the session company differs from the loaded one.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Services.Dialogs.Html;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using Pohoda.Core.Util;
using Velsara.Print.Utils;

namespace Pohoda.Core.ViewModels.Hardware
{
    [RootViewModel]
    public class HardwareViewModel : EntityViewModelBase<CompanyDeviceSettings, NavigationParentItemDetail>,
        IParentViewModel
    {

        private Company company;
        public HardwarePrintViewChildModel HardwarePrintViewModel { get; set; }
        public HardwarePaymentTerminalChildViewModel HardwarePaymentTerminalViewModel { get; set; }
        public HardwareScannerChildViewModel HardwareScannerViewModel { get; set; }
        public HardwareEkasaChildViewModel HardwareEkasaViewModel { get; set; }

        /// <summary>
        /// Rebuilt on every enumeration. Notifications, preparation and initialization all go
        /// through it, so they reach the same set of children.
        /// </summary>
        private IEnumerable<HardwareChildViewModelBase> ChildViewModels
        {
            get
            {
                yield return HardwarePrintViewModel;
                if (AppFeatureDetection.IsPaymentTerminalSettingsSupported) yield return HardwarePaymentTerminalViewModel;
                yield return HardwareScannerViewModel;
                if (AppFeatureDetection.AreEkasaSettingsSupported) yield return HardwareEkasaViewModel;
            }
        }

        /// <summary>
        /// Recomputed on each read. OnPropertyChanged re-raises it whenever IsEditable or
        /// WasChanged change, and the save command's CanExecute reads it.
        /// </summary>
        public bool IsSaveButtonEnabled => IsEditable && WasChanged;
        public Company Company
        {
            get => company;
            set
            {
                if (company == value)
                    return;

                company = value;
                RaisePropertyChanged(() => Company);
            }
        }

        /// <summary>
        /// A new command object is built on each read of this property; its CanExecute is
        /// IsSaveButtonEnabled.
        /// </summary>
        public override System.Windows.Input.ICommand MainFabCommand => new MvvmCross.Commands.MvxAsyncCommand(MainFabActionSafeAsync, () => IsSaveButtonEnabled);

        public override string Title { get { return SharedStrings.HardwareTitle; } }

        public override void OnClosed()
        {
            // Pairs with AddParentViewModel in Prepare, so the closed screen no longer stays
            // registered as a parent view model.
            Mvx.IoCProvider.Resolve<IParentViewModelProvider>().RemoveTopParentViewModel(GetType());
            base.OnClosed();
        }

        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);

            // The screen always targets the session's current company, whatever guid the
            // navigation parameters carried.
            InitParameters.Guid = App.Session.CompanyGuid;

            // Editing starts disabled while a sync runs. SyncManagerOnPropertyChanged keeps this
            // flag in step afterwards.
            IsEditable = !SyncManager.Instance.IsBusy;

            RootViewModel.AddModelReference(this);
            Mvx.IoCProvider.Resolve<IParentViewModelProvider>().AddParentViewModel(this);

            // Print and scanner children are always created. The other two are created only when
            // their feature is supported, which matches ChildViewModels.
            HardwarePrintViewModel = new HardwarePrintViewChildModel();
            HardwareScannerViewModel = new HardwareScannerChildViewModel();

            if (AppFeatureDetection.IsPaymentTerminalSettingsSupported)
            {
                HardwarePaymentTerminalViewModel = new HardwarePaymentTerminalChildViewModel();
            }

            if (AppFeatureDetection.AreEkasaSettingsSupported)
            {
                HardwareEkasaViewModel = new HardwareEkasaChildViewModel();
            }
        }

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();
            await EnsureCorrectCompanyLoaded();
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Each child is prepared and then told it can initialize its data; the children must
            // already exist from Prepare.
            foreach (var childViewModel in ChildViewModels)
            {
                childViewModel.Prepare();
                childViewModel.HandleDataInitializationAfterViewIsCreated();
            }

            // Ensure correct company is loaded. Something is causing a bug in the page, where
            // the company is not refreshed after it is changed, but only after tab change
            await RegisterEventForProcessingAfterViewAppeared(async () =>
            {
                // Platforms other than Android wait the iOS initial delay before the company
                // check.
                if (!DevicePlatformDetection.IsAndroidPlatform)
                {
                    await Task.Delay(DelayConstants.IosInitialDelay);
                }

                await EnsureCorrectCompanyLoaded();
            });
        }

        public async Task EnsureCorrectCompanyLoaded()
        {
            // A non-null Data means a load has finished, and LoadDataAsync sets Company before
            // Data, so Company is set here. For example, if the session moved to company B while A
            // is loaded, the guids differ and the screen reloads.
            if (Data == null || Company.Guid == App.Session.CompanyGuid)
            {
                // Device setting were not loaded yet or the company didnt change.
                return;
            }

            await ReloadAsync();
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // A view restored from a bundle skips loading and keeps its existing state.
            if (!IsRestoredFromBundle)
            {
                Company loadedCompany = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(App.Session.CompanyGuid, token);

                // If the company is missing, the user sees an alert and is sent back to login, and
                // nothing else is loaded.
                if (loadedCompany == null)
                {
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.CompanyNotFound,
                                                            SharedStrings.RetryLoggingIntoCompany);
                    await App.RedirectToLoginPage(true);
                    return;
                }

                // Company is assigned before Data; EnsureCorrectCompanyLoaded relies on Data being
                // non-null only once Company is also set.
                var deviceSettings = await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().GetEntityAsync(loadedCompany.DeviceSettingsId, token);
                Company = loadedCompany;
                Data = deviceSettings;

                // Tabs should be loaded only if SP is loaded
                await HardwarePrintViewModel.LoadPrintViewModelData();
                await HardwareScannerViewModel.InitAdditionalData();
                if (AppFeatureDetection.IsPaymentTerminalSettingsSupported)
                {
                    HardwarePaymentTerminalViewModel.InitAdditionalData();
                }

                if (AppFeatureDetection.AreEkasaSettingsSupported)
                {
                    HardwareEkasaViewModel.LoadPrintViewModelData();
                }

                HandleInitialTabActivation();

                // Reset after loading so the save button starts disabled until a later edit to
                // Data sets this flag again.
                WasChanged = false;
                IsInEditMode = true;
            }
        }

        protected override Task CreateNewEntityAsync()
        {
            return Task.CompletedTask;
        }

        public override async Task MainFabActionAsync()
        {
            // There is nothing to save before a load finishes or when nothing has changed.
            if (Company == null || Data == null || !WasChanged)
            {
                return;
            }

            Errors.Clear();

            var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

            if (Data == null)
                return;

            if (await ValidateEntity(results))
            {
                // Any earlier save token is cancelled and replaced before the update starts.
                MainFabCommandTokenSource?.Cancel();
                MainFabCommandTokenSource = new CancellationTokenSource();
                NotifyHideKeyboard();

                try
                {
                    // The update runs with CancellationToken.None, so the token created above does
                    // not govern it. After it succeeds, the session's device settings point to
                    // this record. The original printer address is also updated, so the eKasa
                    // notice in ValidateEntity does not repeat for the same printer.
                    await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().UpdateEntityAsync(Data, CancellationToken.None);
                    App.Session.DeviceSettings = Data;
                    HardwarePrintViewModel.OriginalSelectedPrinterMacAddress = Data.SelectedPrinterMacAddress;
                }
                catch (OperationCanceledException) { }

                // Also reached after a swallowed cancellation, so a cancelled save still clears
                // the changed flag.
                WasChanged = false;
                await RaisePropertyChanged("Errors");
            }
            else
            {
                // On failure the validation results become the shown errors, and an error event is
                // raised instead of saving.
                AttachErrors(results);
                await RaisePropertyChanged("Errors");
                NotifyErrorEvent();
            }
        }

        protected override async Task<bool> ValidateEntity(List<System.ComponentModel.DataAnnotations.ValidationResult> results)
        {
            // Applies only under the Slovak locale. When the selected printer is an eKasa printer
            // and differs from the one last saved, an information dialog shows either the
            // company's eKasa registration start date or a notice that the date is missing. The
            // pass or fail result still comes only from the base validation.
            if (ApplicationLocale.IsSlovak)
            {
                // display info about eKasa Registration Start Date if eKasa printer is turned on
                if (PrintHelper.IsEkasaPrinter(Data.SelectedPrinterMacAddress) && HardwarePrintViewModel.OriginalSelectedPrinterMacAddress != Data.SelectedPrinterMacAddress)
                {
                    if (Company.EkasaRegistrationStartDate.HasValue)
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, string.Format(SharedStrings.EkasaRegistrationStartDateInfoMessageWhenEkasaEnabled, Company.EkasaRegistrationStartDate.Value.ToString("d.M.yyyy")));
                    }
                    else
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.EkasaRegistrationStartDateCannotBeNullWhenEkasaEnabled);
                    }
                }
            }

            return await base.ValidateEntity(results);
        }

        public void Refresh()
        {
            this.RaiseAllPropertiesChanged();
        }

        #region MessageHandling

        private MvxSubscriptionToken companyChangedSubscriptionToken;

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // Subscribes only while no token is held, so repeated calls never add a second
            // handler.
            if (companyChangedSubscriptionToken == null)
            {
                companyChangedSubscriptionToken = Messenger.Subscribe<Pohoda.Core.ViewModels.Messaging.AppMessages.CompanyChanged>(OnCompanyChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            // Disposing the token ends the subscription. Nulling it lets the next
            // SubscribeMessageHandlers subscribe again.
            companyChangedSubscriptionToken?.Dispose();
            companyChangedSubscriptionToken = null;

            base.UnsubscribeMessageHandlers();
        }

        /// <summary>
        /// Re-running InitializeAsync re-prepares the children and registers the company check
        /// again. The dialogs due on opening a company are then queued to show one by one after the
        /// view appears.
        /// </summary>
        private async void OnCompanyChanged(CompanyChanged companyChanged)
        {
            await InitializeAsync();
            await RegisterEventForProcessingAfterViewAppeared(async () =>
            {
                if (DevicePlatformDetection.IsIosPlatform)
                {
                    // Fixes a bug that sometimes shows a "Requested Layout Operation Is not Available" Exception dialog
                    await Task.Delay(DelayConstants.IosInitialDelay);
                }

                var htmlDialogAggregator = Mvx.IoCProvider.Resolve<IHtmlDialogAggregator>();
                await htmlDialogAggregator.ShowDialogsOneByOneIfNeeded(htmlDialogAggregator
                                                                       .GetHtmlDialogsToShowWhenCompanyOpened());
            });
        }

        protected override void SyncManagerOnPropertyChanged(SyncManagerPropertyChanged message)
        {
            base.SyncManagerOnPropertyChanged(message);

            // Only an IsBusy change affects editability; other sync properties leave it alone.
            if (message.Property.Equals("IsBusy"))
            {
                IsEditable = !SyncManager.Instance.IsBusy;
            }
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            ChildViewModels.ForEach(vm => vm.HandleParentChange(message));
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            ChildViewModels.ForEach(vm => vm.HandleDataChange(message));
        }

        protected override void _data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change inside Data counts as an unsaved edit and is forwarded to every
            // current child.
            WasChanged = true;

            ChildViewModels.ForEach(vm => vm.OnParentViewModelPropertyChanged(e));
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Keeps the save button's state, and with it the command's CanExecute, in step with
            // its two inputs.
            if (args.PropertyName.In(nameof(IsEditable), nameof(WasChanged)))
            {
                RaisePropertyChanged(() => IsSaveButtonEnabled);
            }

            ChildViewModels.ForEach(vm => vm.OnParentViewModelPropertyChanged(args));
        }

        #endregion
    }
}
