/*
 * Root settings screen for the company of the current session. LoadDataAsync fetches that Company
 * and its CompanyDeviceSettings, then watches the settings object so that any edit sets
 * WasChanged. Saving is possible only while a sync is not running and something has changed.
 * MainFabActionAsync validates the device settings, writes them through the service and copies
 * them into App.Session. Child tab view models are created in LoadChildrenViewModels and prepared
 * in InitializeAsync. The company is reloaded when a CompanyChanged message arrives or when the
 * view appears with a different session company.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Dialogs.Html;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.Settings
{
    [RootViewModel]
    public class SettingsViewModel : TabbedParentViewModel<Company, NavigationParentItemDetail>
    {
        /// <summary>
        /// Stored so that the subscription happens only once and can be disposed in
        /// UnsubscribeMessageHandlers.
        /// </summary>
        private MvxSubscriptionToken _companyChangedSubscriptionToken;
        public override string Title => SharedStrings.SettingsTitle;

        protected override bool ShouldCheckEntityDisplayability => false;

        private bool _isEditable;

        public override bool IsEditable
        {
            get => this._isEditable;
            set
            {
                if(this._isEditable == value)
                {
                    return;
                }

                this._isEditable = value;
                this.RaisePropertyChanged(nameof(IsEditable));
            }
        }

        /// <summary>
        /// Example: IsEditable true and WasChanged false gives false. This value is re-raised from
        /// OnPropertyChanged because it has no setter.
        /// </summary>
        public bool IsSaveBtnEnabled => this.IsEditable && this.WasChanged;

        public SettingsSaleChildViewModel SaleViewModel;

        public SettingsEmailChildViewModel EmailViewModel;

        public SettingsCompanyChildViewModel CompanyViewModel;

        public SettingsCashRegisterListChildViewModel CashRegistersViewModel;

        public SettingsBankAccountListChildViewModel BankAccountsViewModel;

        public SettingsPaymentTypeListChildViewModel PaymentTypesViewModel;

        /// <summary>
        /// A new array is built on every access from the current field values, so it reflects the
        /// children created in LoadChildrenViewModels.
        /// </summary>
        private IEnumerable<ViewModelBase<NavigationParentItemDetail>> ChildViewModels => new ViewModelBase<NavigationParentItemDetail>[]
        {
            this.SaleViewModel, this.EmailViewModel, this.CompanyViewModel, this.CashRegistersViewModel,
            this.BankAccountsViewModel, this.PaymentTypesViewModel
        };

        public Company Company => this.Data;

        private CompanyDeviceSettings _deviceSettings;
        public CompanyDeviceSettings DeviceSettings
        {
            get => this._deviceSettings;
            set
            {
                if(this._deviceSettings == value)
                {
                    return;
                }

                this._deviceSettings = value;
                this.RaisePropertyChanged(nameof(DeviceSettings));
            }
        }

        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            // The navigation parameter's Guid is replaced with the session company, so this screen
            // shows the session company whatever the caller passed.
            this.InitParameters.Guid = App.Session.CompanyGuid;

            RootViewModel.AddModelReference(this);
        }

        protected override void LoadChildrenViewModels()
        {
            this.SaleViewModel = new SettingsSaleChildViewModel();
            this.EmailViewModel = new SettingsEmailChildViewModel();
            this.CompanyViewModel = new SettingsCompanyChildViewModel();
            this.CashRegistersViewModel = new SettingsCashRegisterListChildViewModel();
            this.BankAccountsViewModel = new SettingsBankAccountListChildViewModel();
            this.PaymentTypesViewModel = new SettingsPaymentTypeListChildViewModel();
        }

        protected override void PrepareProperties()
        {
            base.PrepareProperties();

            // Editing is turned off while a sync is busy. SyncManagerOnPropertyChanged keeps this
            // flag current afterwards.
            this.IsEditable = !this.SyncManager.IsBusy;
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null-coalescing assignment stops a second subscription if this method runs
            // again.
            this._companyChangedSubscriptionToken ??= this.Messenger.Subscribe<CompanyChanged>(OnCompanyChanged);
        }

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();
            // On every appearance the screen reloads if the session has switched to another
            // company.
            await this.EnsureCorrectCompanyLoaded();
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Each child is prepared and initialized only after the base initialization has
            // finished.
            foreach(ViewModelBase<NavigationParentItemDetail> child in this.ChildViewModels)
            {
                child.Prepare();
                child.HandleDataInitializationAfterViewIsCreated();
            }

            // Runs once the view has appeared. On every platform except Android it first waits
            // IosInitialDelay.
            await this.RegisterEventForProcessingAfterViewAppeared(async () =>
            {
                if(!DevicePlatformDetection.IsAndroidPlatform)
                {
                    await Task.Delay(DelayConstants.IosInitialDelay);
                }

                await this.EnsureCorrectCompanyLoaded();
            });
        }
        
        public async Task EnsureCorrectCompanyLoaded()
        {
            // Before the first load there is no company to compare, so nothing is reloaded.
            if(this.Data is null)
            {
                return;
            }

            // Example: company A is loaded and the session now holds company B, so the guids
            // differ and ReloadAsync runs.
            if(this.Data.Guid == App.Session.CompanyGuid)
            {
                return;
            }

            await this.ReloadAsync();
        }

        protected override void BackupStateWhenModified(IMvxBundle bundle)
        {
            base.BackupStateWhenModified(bundle);
            bundle.WriteValue(nameof(DeviceSettings), this.DeviceSettings);
        }

        /// <summary>
        /// Left empty so that only the modified-state backup, which adds DeviceSettings, is written
        /// to the bundle.
        /// </summary>
        protected override void BackupState(IMvxBundle bundle)
        {
        }

        protected override void RestoreStateWhenModified(IMvxBundle bundle)
        {
            base.RestoreStateWhenModified(bundle);
            // If the bundle lacks the key, the current DeviceSettings value is kept.
            this.DeviceSettings = bundle.ReadValue(nameof(DeviceSettings), this.DeviceSettings);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            if(this._companyChangedSubscriptionToken != null)
            {
                // After disposing, the field is set to null so that SubscribeMessageHandlers can
                // subscribe again.
                this._companyChangedSubscriptionToken.Dispose();
                this._companyChangedSubscriptionToken = null;
            }

            base.UnsubscribeMessageHandlers();
        }

        protected override void OnDisposed()
        {
            // Disposes each child listed in ChildViewModels.
            this.ChildViewModels.ForEach(vm => vm.Dispose());
            base.OnDisposed();
        }

        protected override void SyncManagerOnPropertyChanged(SyncManagerPropertyChanged message)
        {
            base.SyncManagerOnPropertyChanged(message);
            if (message.Property.Equals(nameof(SyncManager.IsBusy)))
            {
                this.IsEditable = !this.SyncManager.IsBusy;
            }
        }

        /// <summary>
        /// Messenger handler. It reruns initialization, then queues the HTML dialogs meant for a
        /// newly opened company so that they show after the view appears.
        /// </summary>
        private async void OnCompanyChanged(CompanyChanged companyChanged)
        {
            await this.InitializeAsync();

            await RegisterEventForProcessingAfterViewAppeared(async () =>
            {
                //This helps on iOS, because our dialogs are implemented very hhackish on iOS, so directy calling show on them cause error. 700 ms is number I tested works, didn't test shorter delay
                if(DevicePlatformDetection.IsIosPlatform)
                {
                    await Task.Delay(DelayConstants.IosInitialDelay);
                }

                IHtmlDialogAggregator htmlDialogAggregator = Mvx.IoCProvider.Resolve<IHtmlDialogAggregator>();
                await htmlDialogAggregator.ShowDialogsOneByOneIfNeeded(htmlDialogAggregator.GetHtmlDialogsToShowWhenCompanyOpened());
            });
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // The handler is detached from the old settings object first, so that edits to a
            // replaced object cannot keep setting WasChanged.
            if(this.DeviceSettings != null)
            {
                this.DeviceSettings.PropertyChanged -= this.Data_PropertyChanged;
            }

            // When restored from a bundle, nothing is fetched and the existing Data and
            // DeviceSettings are used.
            if(!this.IsRestoredFromBundle)
            {
                Company company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(App.Session.CompanyGuid, token);

                // If the company is not found, the user is alerted and sent to login. The method
                // returns before any settings are loaded.
                if(company == null)
                {
                    await this.UserInteractionService.ShowAlertDialogAsync(SharedStrings.CompanyNotFound, SharedStrings.RetryLoggingIntoCompany);
                    await App.RedirectToLoginPage(true);
                    return;
                }

                // The settings are looked up by the company's DeviceSettingsId, and this happens
                // before Data is assigned.
                this.DeviceSettings = await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().GetEntityAsync(company.DeviceSettingsId, token);

                this.Data = company;
                this.HandleInitialTabActivation();
            }

            if(this.DeviceSettings is not null)
            {
                // Attached on both fresh and restored loads, so any later property change marks
                // the screen as changed.
                this.DeviceSettings.PropertyChanged += this.Data_PropertyChanged;
            }

            if(!this.IsRestoredFromBundle)
            {
                // A fresh load starts unchanged and in edit mode. Restored state keeps its flags.
                this.WasChanged = false;
                this.IsInEditMode = true;
            }
        }

        /// <summary>
        /// Only the sale, email and company children receive parent notifications. The list
        /// children are not notified.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            this.SaleViewModel.HandleParentChange(message);
            this.EmailViewModel.HandleParentChange(message);
            this.CompanyViewModel.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            this.SaleViewModel.HandleDataChange(message);
            this.EmailViewModel.HandleDataChange(message);
            this.CompanyViewModel.HandleDataChange(message);
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // The listed properties are the inputs of IsSaveBtnEnabled, so a change to either one
            // refreshes the save button.
            if(args.PropertyName.In(nameof(IsEditable), nameof(WasChanged)))
            {
                this.RaisePropertyChanged(nameof(IsSaveBtnEnabled));
            }
        }

        protected override Task CreateNewEntityAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A new command is created on each read. Its can-execute check reads IsSaveBtnEnabled.
        /// </summary>
        public override ICommand MainFabCommand => new MvxAsyncCommand(this.MainFabActionSafeAsync, () => this.IsSaveBtnEnabled);

        protected override Task<bool> CheckCanExecuteMainFabAction()
        {
            return Task.FromResult(this.IsSaveBtnEnabled);
        }

        protected override async Task<bool> ValidateEntity(List<System.ComponentModel.DataAnnotations.ValidationResult> results)
        {
            // Only DeviceSettings is validated, with all properties checked because
            // validateAllProperties is true.
            return System.ComponentModel.DataAnnotations.Validator.TryValidateObject(this.DeviceSettings, new System.ComponentModel.DataAnnotations.ValidationContext(this.DeviceSettings), results, true);
        }

        public override async Task MainFabActionAsync()
        {
            // Nothing is saved without both objects or without a change.
            if(this.Company == null || this.DeviceSettings == null)
            {
                return;
            }

            if(!this.WasChanged)
            {
                return;
            }

            this.Errors.Clear();
            List<System.ComponentModel.DataAnnotations.ValidationResult> results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

            if(this.Data == null)
            {
                return;
            }

            if (await this.ValidateEntity(results))
            {
                // Any earlier main-action token source is cancelled and replaced before the save
                // starts.
                this.MainFabCommandTokenSource?.Cancel();
                this.MainFabCommandTokenSource = new CancellationTokenSource();

                this.NotifyHideKeyboard();

                try
                {
                    await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().UpdateEntityAsync(this.DeviceSettings, CancellationToken.None);

                    // The session copy is replaced only after the update returns. If the update is
                    // cancelled, the session keeps its old settings, but WasChanged is still reset
                    // below.
                    App.Session.DeviceSettings = this.DeviceSettings;
                }
                catch (OperationCanceledException)
                {
                }

                this.WasChanged = false;
                this.RaisePropertyChanged(nameof(Errors));
            }
            else
            {
                // When validation fails, the results are attached as Errors, bindings are
                // notified, and an error event is raised.
                this.AttachErrors(results);
                this.RaisePropertyChanged(nameof(Errors));

                this.NotifyErrorEvent();
            }
        }

        protected override void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on DeviceSettings, whichever property it is, marks the screen as
            // changed.
            this.WasChanged = true;
        }

        public void Refresh()
        {
            // Raises all properties so that every binding reads its value again.
            this.RaiseAllPropertiesChanged();
        }
    }
}
