/*
 * Edits one document address and returns it to the caller on save; InitParameters.ShowSupplier
 * picks the customer or supplier title. Prepare registers the view model with the parent provider
 * and creates the address-detail and delivery-address child view models. Parent notifications are
 * forwarded to both children, which write country codes into Data; the detail child also drives
 * IsAresBusy and ZipFormat. InitializeAsync takes the passed address or builds a new one, and
 * MainFabActionAsync validates Data and closes with it as the result value. ViewDestroy removes
 * the registration, and OnDisposed disposes both children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants;
using Velsara.Common.Services.Interfaces;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public class DocumentAddressViewModel : TabbedEditableViewModelBase<DocumentAddress, DocumentAddressInitParameters>,
        IAddressViewModel<DocumentAddress>, IMvxViewModel<DocumentAddressInitParameters, CommonOperationResult<DocumentAddress>>, IParentViewModel
    {
        public DocumentDeliveryAddressDetailChildViewModel DocumentDeliveryAddressDetailChildViewModel { get; protected set; }
        public DocumentAddressDetailChildViewModel DetailViewModel { get; private set; }
        public override string Title => !InitParameters.ShowSupplier
            ? SharedStrings.BusinessPartnerActivityCustomerTitle
            : SharedStrings.BusinessPartnerActivitySupplierTitle;

        private IEmailValidationService emailValidationService;

        /// <summary>
        /// Resolved lazily from the IoC container and cached in the field.
        /// </summary>
        public IEmailValidationService EmailValidationService =>
            emailValidationService ?? (emailValidationService = Mvx.IoCProvider.Resolve<IEmailValidationService>());

        private IParentViewModelProvider parentViewModelProvider;

        private IParentViewModelProvider ParentViewModelProvider => parentViewModelProvider ??
                                                                    (parentViewModelProvider =
                                                                        Mvx.IoCProvider
                                                                            .Resolve<IParentViewModelProvider>());

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        private int selectedPage;

        public int SelectedPage
        {
            get => selectedPage;
            set
            {
                selectedPage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True when at least one of email, phone or mobile phone holds non-blank text.
        /// </summary>
        public bool ContactsSectionVisibility => !string.IsNullOrWhiteSpace(Data.Email) ||
                                                 !string.IsNullOrWhiteSpace(Data.Phone) ||
                                                 !string.IsNullOrWhiteSpace(Data.MobilePhone);

        private bool isAresBusy;

        public bool IsAresBusy
        {
            get => isAresBusy;
            set
            {
                // Equal values return early, so no change notification is raised.
                if (isAresBusy == value)
                {
                    return;
                }

                isAresBusy = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True only when a country other than CZ and SK is selected: "DE" gives true, while "SK"
        /// or no selection gives false.
        /// </summary>
        public bool ZipFormat => DetailViewModel.SelectedCountry != null &&
                                 !DetailViewModel.SelectedCountry.HasCountryCode("CZ") &&
                                 !DetailViewModel.SelectedCountry.HasCountryCode("SK");

        public ICommand FabCommand => MainFabCommand;

        protected override Task CreateNewEntityAsync()
        {
            Data = Mvx.IoCProvider.Resolve<DocumentAddressFactory>().Create();
            return Task.CompletedTask;
        }

        public override void Prepare(DocumentAddressInitParameters documentAddressInitParameters)
        {
            // This registration is paired with the removal in ViewDestroy; the children are
            // created after base.Prepare.
            ParentViewModelProvider.AddParentViewModel(this);
            base.Prepare(documentAddressInitParameters);
            SelectedPage = 0;
            LoadChildrenViewModels();
        }

        protected override async Task InitializeAsync()
        {
            // The address stays marked as a concept until MainFabActionAsync clears the flag after
            // its close call.
            IsConcept = true;

            if (InitParameters.DocumentAddress is not null)
            {
                Data = InitParameters.DocumentAddress;
            }
            else if (!IsRestoredFromBundle)
            {
                // A new address is created only when none was passed and the state was not
                // restored from a bundle, so restored data is kept.
                await CreateNewEntityAsync();
            }
        }

        protected override async Task<bool> CheckCanExecuteMainFabAction()
        {
            // Only an empty list blocks the action. A null list yields null, which is unequal to
            // 0, so it passes.
            if (App.Session.Countries?.Count != 0)
            {
                return true;
            }

            await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
            return false;
        }

        public override async Task MainFabActionAsync()
        {
            // Saving is refused while the detail child's registry lookup has IsAresBusy set.
            if (IsAresBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.WarningBpIsRunning);
                return;
            }

            var results = new List<ValidationResult>();
            Errors.Clear();
            await RaisePropertyChanged(nameof(Errors));
            // Comma separators in the email field are turned into semicolons before validation, so
            // the validator sees the normalized form.
            Data.Email = EmailValidationService.ReplaceCommaSeparatorToSemicolon(Data.Email);
            var isValid = await ValidateEntity(results);
            if (isValid)
            {
                NotifyHideKeyboard();

                // Any earlier pending close is cancelled and replaced by a fresh token.
                MainFabCommandTokenSource?.Cancel();
                MainFabCommandTokenSource = new CancellationTokenSource();
                var cancellationToken = MainFabCommandTokenSource.Token;

                try
                {
                    await NavigationService.Close(this,
                        CommonOperationResult.OkWithValue(Data), cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    //ignored
                }

                // Runs after the close attempt, including when that attempt was cancelled.
                IsConcept = false;
            }
            else
            {
                // The failed results are attached to Errors, and the view is notified.
                AttachErrors(results);
                await RaisePropertyChanged(nameof(Errors));
                NotifyErrorEvent();
            }
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            DetailViewModel?.HandleParentChange(message);
            DocumentDeliveryAddressDetailChildViewModel?.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            DetailViewModel?.HandleDataChange(message);
            DocumentDeliveryAddressDetailChildViewModel?.HandleDataChange(message);
        }

        protected override void OnDisposed()
        {
            DetailViewModel?.Dispose();
            DocumentDeliveryAddressDetailChildViewModel?.Dispose();
            base.OnDisposed();
        }

        private void LoadChildrenViewModels()
        {
            DetailViewModel = new DocumentAddressDetailChildViewModel();
            DocumentDeliveryAddressDetailChildViewModel = new DocumentDeliveryAddressDetailChildViewModel();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Removes the top registered parent of this type, which undoes the registration made
            // in Prepare.
            ParentViewModelProvider.RemoveTopParentViewModel(GetType());
            this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
            base.ViewDestroy(viewFinishing);
        }
    }
}
