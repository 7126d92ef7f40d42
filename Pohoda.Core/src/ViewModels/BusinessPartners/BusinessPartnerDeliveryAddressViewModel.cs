/*
 * Shows and edits a single delivery address, switching between view and edit mode through the main
 * FAB action. The address is loaded by Guid, or created new with the parent partner's Guid and
 * country code, and a selected country from App.Session is kept alongside it. When edit mode ends
 * with changes, or on a new entity, MainFabActionAsync normalizes email separators and validates.
 * It then inserts or updates through DeliveryAddressService, lets the service handle the partner's
 * other default addresses, and starts sending the item to sync. ZipFormat and
 * ContactsSectionVisibility are derived flags, raised again when edit mode, Data, the selected
 * country or Email/Phone change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Velsara.Common.Services.Interfaces;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Services;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    public class BusinessPartnerDeliveryAddressViewModel : SyncableEntityViewModelBase<DeliveryAddress, DocumentAddressInitParameters>
    {
        #region Properties

        public override string Title => SharedStrings.BPDelivery;

        private IEmailValidationService emailValidationService;

        public IEmailValidationService EmailValidationService
        {
            get
            {
                // The service is resolved from the IoC container on first access and then reused
                // from the field.
                if (emailValidationService == null)
                {
                    emailValidationService = Mvx.IoCProvider.Resolve<IEmailValidationService>();
                }

                return emailValidationService;
            }
        }

        #endregion

        #region Public function

        public override async Task RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs changedArgs)
        {
            await base.RaisePropertyChanged(changedArgs);
            // Replacing Data recomputes the selected country and contacts visibility; a null Data
            // stops here.
            if (changedArgs.PropertyName.Equals("Data"))
            {
                if (this.Data == null)
                {
                    return;
                }

                // A new entity (empty Guid) takes its country from SharedStrings.StateShortcut,
                // while an existing one uses its stored Country code.
                SelectedCountry = Data.Guid == Guid.Empty ? Countries.FindByCode(SharedStrings.StateShortcut) : Countries.FindByCode(Data.Country);
                await RaisePropertyChanged(() => ContactsSectionVisibility);
            }
        }

        /// <summary>
        /// Contacts show in edit mode, or in view mode when email or phone holds non-whitespace
        /// text; Data must not be null here.
        /// </summary>
        public bool ContactsSectionVisibility => IsInEditMode || !string.IsNullOrWhiteSpace(Data.Email) || !string.IsNullOrWhiteSpace(Data.Phone);

        #endregion

        #region Protected functions

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // The address is loaded by GetEntityGuidToLoad, and its country is chosen with the
            // same rule as the Data change handler.
            Data = await Mvx.IoCProvider.Resolve<DeliveryAddressService>().GetEntityAsync(GetEntityGuidToLoad(), token);
            SelectedCountry = Data.Guid == Guid.Empty ? Countries.FindByCode(SharedStrings.StateShortcut) : Countries.FindByCode(Data.Country);
        }

        protected override Task CreateNewEntityAsync()
        {
            var factory = new DeliveryAddressFactory();
            // The new address gets the parent Guid and the partner's country code from the init
            // parameters, and the selected country follows that code.
            this.Data = factory.Instantiate(ParentGuid, InitParameters.BusinessPartnerCountryCode);
            this.SelectedCountry = Countries.FindByCode(this.Data.Country);
            return Task.CompletedTask;
        }

        protected override async Task<bool> CheckCanExecuteMainFabAction()
        {
            // The main action needs at least one session country; a null or empty list shows an
            // error and returns false.
            if (App.Session.Countries?.Count > 0)
            {
                return true;
            }
            await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
            return false;
        }

        /// <summary>
        /// This view has no child view models to notify.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
        }

        public List<CountryComboItem> Countries
        {
            get { return App.Session.Countries; }
        }

        private CountryComboItem _selectedCountry;

        public CountryComboItem SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                _selectedCountry = value;
                // The selection is written to Data.Country only in edit mode and when not null, so
                // setting it in view mode leaves Data as it is.
                if (_selectedCountry != null && IsInEditMode)
                {
                    Data.Country = _selectedCountry.Country.Code;                
                }

                // These notifications are raised without awaiting; ZipFormat depends on the
                // selected country.
                RaisePropertyChanged(() => SelectedCountry);
                RaisePropertyChanged(() => ZipFormat);
            }
        }

        public override bool IsInEditMode
        {
            get => base.IsInEditMode;
            set
            {
                base.IsInEditMode = value;
                // Toggling edit mode changes both ZipFormat and contacts visibility, so both are
                // raised again.
                RaisePropertyChanged(() => ZipFormat);
                RaisePropertyChanged(() => ContactsSectionVisibility);
            }
        }
        
        /// <summary>
        /// True in edit mode, or for a selected country other than CZ and SK; for example, viewing
        /// a CZ address gives false.
        /// </summary>
        public bool ZipFormat => IsInEditMode || (SelectedCountry != null && !SelectedCountry.HasCountryCode("CZ") && !SelectedCountry.HasCountryCode("SK"));

        public IMvxAsyncCommand EmailCommand => new MvxAsyncCommand(async () =>
        {
            // Opens an email to Data.Email, passing null as the second argument.
            await Mvx.IoCProvider.Resolve<IPhoneService>().SendEmail(this.Data.Email, null);
        });

        public IMvxAsyncCommand PhoneCommand => new MvxAsyncCommand(async () =>
        {
            await Mvx.IoCProvider.Resolve<IPhoneService>().Call(this.Data.Phone);
        });

        #endregion

        #region Public functions

        public override async Task MainFabActionAsync()
        {
            // Saving happens only when leaving edit mode with changes or a new entity; otherwise
            // the else branch runs.
            if (IsInEditMode && (WasChanged || this.Data.Guid == Guid.Empty))
            {
                // Commas between email addresses become semicolons before validation runs.
                Data.Email = EmailValidationService.ReplaceCommaSeparatorToSemicolon(Data.Email);

                // Old errors are cleared so that only this validation's results are shown.
                Errors.Clear();
                List<System.ComponentModel.DataAnnotations.ValidationResult> validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                bool validResult = await ValidateEntity(validationResults);
                if (validResult)
                {
                    NotifyHideKeyboard();

                    // Any earlier save still running is cancelled, and a fresh token source
                    // replaces it.
                    MainFabCommandTokenSource?.Cancel();
                    MainFabCommandTokenSource = new CancellationTokenSource();
                    CancellationToken cancellationToken = MainFabCommandTokenSource.Token;

                    var deliveryAddressService = Mvx.IoCProvider.Resolve<DeliveryAddressService>();
                    try
                    {
                        // An empty Guid means insert; an existing entity is marked with
                        // Data.Changed() before the update.
                        if (this.Data.Guid == Guid.Empty)
                        {
                            await deliveryAddressService.InsertEntityAsync(this.Data, cancellationToken);
                        }
                        else
                        {
                            Data.Changed();
                            await deliveryAddressService.UpdateEntityAsync(this.Data, cancellationToken);
                        }

                        // This runs after both insert and update, using the same token.
                        await deliveryAddressService.CancelOtherBusinessPartnerDefaultDeliveryAddressesIfDefaultAsync(this.Data, cancellationToken);

                        // The sync send is started without awaiting it.
                        SyncManager.AsyncSendItem(Data);
                    }
                    catch (OperationCanceledException) { }
                }
                else
                {
                    // Invalid data attaches and raises the errors, then returns while staying in
                    // edit mode.
                    AttachErrors(validationResults);
                    RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();
                    return;
                }
            }
            else
            {
                // Entering edit mode, or leaving it without changes, is refused while a sync runs.
                if (SyncManager.IsBusy)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                    return;
                }
            }

            if (!IsInEditMode)
            {
                // On entering edit mode the handler is removed and then added, so repeated entries
                // never subscribe twice.
                Data.PropertyChanged -= Data_PropertyChanged;
                Data.PropertyChanged += Data_PropertyChanged;
            }

            // Reached after a save (or a cancelled one) or on entry, so the mode always flips
            // here.
            IsInEditMode = !IsInEditMode;
        }

        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Data_PropertyChanged(sender, e);

            // Email or Phone edits can change whether the contacts section shows.
            if (e.PropertyName.Equals("Email") || e.PropertyName.Equals("Phone"))
            {
                RaisePropertyChanged(() => ContactsSectionVisibility);
            }
        }
        #endregion
    }
}
