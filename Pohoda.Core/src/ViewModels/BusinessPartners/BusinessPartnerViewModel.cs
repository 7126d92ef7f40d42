/*
 * Drives the business partner detail screen, which hosts four child view models for details,
 * documents, note and delivery addresses. The main FAB action switches between view and edit mode.
 * When it leaves edit mode with changes, or with a new entity, it checks for a duplicate number,
 * validates, inserts or updates through BusinessPartnerService and queues the entity for sync.
 * Parent, data and property changes are forwarded to the children, which are disposed with the
 * parent. Prepare resolves BusinessPartnerService, so it must run before the FAB action saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Velsara.Common.Services.Interfaces;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    //Common for BusinessPartner and Supplier
    public class BusinessPartnerViewModel : TabbedParentViewModel<BusinessPartner, DocumentAddressInitParameters>, IAddressViewModel<BusinessPartner>
    {
        public override string Title
        {
            get
            {                
                // Being opened from the list takes priority: that case gives BPCompany whatever
                // ShowSupplier holds. Otherwise ShowSupplier picks the supplier title, and its
                // absence picks the customer title.
                return InitParameters.IsOpenedFromBusinessPartnerList ? SharedStrings.BPCompany : (!InitParameters.ShowSupplier ? SharedStrings.BusinessPartnerActivityCustomerTitle : SharedStrings.BusinessPartnerActivitySupplierTitle);
            }            
        }

        private IEmailValidationService emailValidationService;

		/// <summary>
		/// Resolved on first use and cached in the field for later reads.
		/// </summary>
		public IEmailValidationService EmailValidationService => emailValidationService ??= Mvx.IoCProvider.Resolve<IEmailValidationService>();

        protected BusinessPartnerService BusinessPartnerService { get; private set; }

        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any data property change made during edit mode marks the form as changed, and
            // MainFabActionAsync reads that flag to decide whether to save.
            if(IsInEditMode)
                WasChanged = true;

            base._data_PropertyChanged(sender, e);
        }
    
        private int _selectedPage;
        public int SelectedPage
        {
            get => _selectedPage;
            set
            {
                _selectedPage = value;
                RaisePropertyChanged(() => SelectedPage);
                      
            }
        }


        /// <summary>
        /// Shown in edit mode, or when at least one of email, phone or mobile holds non-blank text.
        /// Data_PropertyChanged and the IsInEditMode setter raise it again when its inputs change.
        /// </summary>
        public bool ContactsSectionVisibility => IsInEditMode || !string.IsNullOrWhiteSpace(Data.Email) || !string.IsNullOrWhiteSpace(Data.Phone) || !string.IsNullOrWhiteSpace(Data.MobilePhone);

        private bool _isAresBusy;

        public bool IsAresBusy
        {
            get => _isAresBusy;
            set
            {
                _isAresBusy = value;
                RaisePropertyChanged(() => IsAresBusy);
                // CanEditProperties depends on this flag, so it is raised as well. While the flag
                // is set, editing is disabled and MainFabActionAsync refuses to save.
                RaisePropertyChanged(() => CanEditProperties);
            }
        }

        public bool CanEditProperties => IsInEditMode && !IsAresBusy;


        public override bool IsInEditMode
        {
            get => base.IsInEditMode;
            set
            {
                base.IsInEditMode = value;                
                // These three properties are derived from edit mode, so bindings must be told to
                // refresh them.
                RaisePropertyChanged(() => ZipFormat);
                RaisePropertyChanged(() => CanEditProperties);
                RaisePropertyChanged(() => ContactsSectionVisibility);
            }
        }


        /// <summary>
        /// True in edit mode. Otherwise it is true only when a country is selected and its code is
        /// not one of CzechAndSlovakCountryCodes. For example, view mode with no country selected
        /// gives false.
        /// </summary>
        public bool ZipFormat => IsInEditMode || (DetailViewModel.SelectedCountry != null && !DetailViewModel.SelectedCountry.HasCountryCodeOneOf(CountryConstants.CzechAndSlovakCountryCodes));


        public override void Prepare(DocumentAddressInitParameters parameters)
		{
			base.Prepare(parameters);

			// Every opening starts on the first tab.
			SelectedPage = 0;

			BusinessPartnerService = Mvx.IoCProvider.Resolve<BusinessPartnerService>();
        }

        protected override void LoadChildrenViewModels()
        {
            // The four children are created here. NotifyChildren, NotifyChildrenDataProperty and
            // OnDisposed call them without null checks, so they rely on this having run.
            DetailViewModel = new BusinessPartnerDetailChildViewModel();
            DocumentListViewModel = new BusinessPartnerDocumentListChildViewModel();
            NoteViewModel = new BusinessPartnerNoteChildViewModel();
            DeliveryAddressListViewModel = new BusinessPartnerDeliveryAddressListChildViewModel();
        }

       
        protected async override Task<bool> CheckCanExecuteMainFabAction()
        {
            // A null Countries list makes this comparison false and passes the check. Only an
            // empty list blocks the action.
            if (App.Session.Countries?.Count == 0)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
                return false;
            }
                
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return false;
            }

            return true;            
        }


        public async override Task MainFabActionAsync()
        {
            //final validation
            if (IsInEditMode && (WasChanged || Data.Guid == Guid.Empty))
            {
                // This save path runs only when leaving edit mode with changes or with a new
                // entity, meaning an empty Guid. Otherwise the method just toggles the mode below.
                if(IsAresBusy)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.WarningBpIsRunning);
                    return;
                }

                List<ValidationResult> dataOperationResults = new List<ValidationResult>();

                // A duplicate number attaches an error to Number and returns early, so the screen
                // stays in edit mode.
                if (await BusinessPartnerService.ExistBusinessPartnerWithSameNumberAsync(Data))
                {
                    dataOperationResults.Add(new ValidationResult(
                        SharedStrings.BusinessPartnerValidationNumber,
                        new List<string>() { nameof(BusinessPartner.Number) }));

                    AttachErrors(dataOperationResults);
                    RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();

                    return;
                }

                // Errors from an earlier attempt are cleared before validation runs again.
                Errors.Clear();
                RaisePropertyChanged(() => Errors);

                // Comma separators in the email are turned into semicolons before validation, so
                // the validator sees the normalized form.
                Data.Email = EmailValidationService.ReplaceCommaSeparatorToSemicolon(Data.Email);

                //basic validation
                if (await ValidateEntity(dataOperationResults))
                {
                    NotifyHideKeyboard();

                    // Any save still in flight is cancelled, and a fresh token is created for this
                    // one.
                    MainFabCommandTokenSource?.Cancel();
                    MainFabCommandTokenSource = new CancellationTokenSource();
                    var cancellationToken = MainFabCommandTokenSource.Token;

                    //save
                    try
                    {
                        // An empty Guid means the entity was never stored, so it is inserted. Only
                        // an update calls Data.Changed first.
                        if (Data.Guid == Guid.Empty)
                            await BusinessPartnerService.InsertEntityAsync(Data, cancellationToken);
                        else
                        {
                            Data.Changed();
                            await BusinessPartnerService.UpdateEntityAsync(Data, cancellationToken);
                        }

                        // Queued for sync only after the save returns. A cancellation jumps past
                        // this line to the catch.
                        SyncManager.AsyncSendItem(Data);

                    }
                    catch (OperationCanceledException)
                    {
                    }

                    // These flags are cleared even after a cancellation, because
                    // OperationCanceledException is swallowed above. The mode then toggles to
                    // view.
                    WasChanged = false;
                    IsConcept = false;                    
                }
                else
                {
                    // When validation fails, the method returns without toggling, so the user
                    // stays in edit mode to correct the errors.
                    AttachErrors(dataOperationResults);
                    RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();
                    return;
                }
            }

            //switch mode
            if (!IsInEditMode)
            {
                // Unsubscribing before subscribing means that entering edit mode several times
                // never attaches the handler twice.
                Data.PropertyChanged -= Data_PropertyChanged;
                Data.PropertyChanged += Data_PropertyChanged;
            }
            
            IsInEditMode = !IsInEditMode;

        }

        public ICommand FabCommand
        {
            get
            {
                return MainFabCommand;
            }
        }

        public ICommand AddDeliveryCommand => new MvxAsyncCommand(AddDeliveryAddress);

        /// <summary>
        /// The async lambda is passed to MvxCommand as a plain action, so the command returns
        /// before the dialog finishes.
        /// </summary>
        public ICommand GetChoiceDialogItems => new MvxCommand(async () =>
        {
            var viewModelService = Mvx.IoCProvider.Resolve<BusinessPartnerViewModelService>();
            await viewModelService.ShowAddDocumentChoiceDialog(Data);

        });

        public async Task AddDeliveryAddress()
		{            
            // The right to add one DeliveryAddress is checked first, then whether a sync is
            // running. Navigation receives this partner's Guid and Country.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<DeliveryAddress>(1))
            {
                return;
            }

            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            NavigateTo<BusinessPartnerDeliveryAddressViewModel, DocumentAddressInitParameters>(
                new DocumentAddressInitParameters
                {
                    ParentGuid = Data.Guid,
                    BusinessPartnerCountryCode = Data.Country
                }); 
		}

        public BusinessPartnerDetailChildViewModel DetailViewModel { get; private set; }

        public BusinessPartnerDocumentListChildViewModel DocumentListViewModel { get; private set; }
   
        public BusinessPartnerNoteChildViewModel NoteViewModel { get; private set; }

        public BusinessPartnerDeliveryAddressListChildViewModel DeliveryAddressListViewModel { get; private set; }

        //Common
        protected override async Task CreateNewEntityAsync()
        {
            Data = await BusinessPartnerFactory.GetInstance().Instantiate();

            // New entities default to whatever the factory sets. Opening in supplier mode turns
            // the entity into a supplier only.
            if (InitParameters.ShowSupplier)
            {
                //set data as supplier
                Data.IsSupplier = true;
                Data.IsCustomer = false;
            }
        }

        //Common
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            // Each parent object change is passed to all four children.
            DetailViewModel.HandleParentChange(message);
            DocumentListViewModel.HandleParentChange(message);
            NoteViewModel.HandleParentChange(message);
            DeliveryAddressListViewModel.HandleParentChange(message);
        }

        //Common
        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            DetailViewModel.HandleDataChange(message);
            DocumentListViewModel.HandleDataChange(message);
            NoteViewModel.HandleDataChange(message);
            DeliveryAddressListViewModel.HandleDataChange(message);
        }        

        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Data_PropertyChanged(sender, e);

            // Changes to any of the three contact fields may change whether the contacts section
            // is shown.
            if (e.PropertyName.Equals(nameof(Data.Email)) || e.PropertyName.Equals(nameof(Data.Phone)) || e.PropertyName.Equals(nameof(Data.MobilePhone)))
            {
                RaisePropertyChanged(() => ContactsSectionVisibility);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // The null-conditional call covers property changes raised before
            // LoadChildrenViewModels creates the detail child.
            DetailViewModel?.OnParentViewModelPropertyChanged(args);
        }

        protected override void OnDisposed()
        {
            // The children are disposed before the base class finishes its own disposal.
            DetailViewModel.Dispose();
            DocumentListViewModel.Dispose();
            NoteViewModel.Dispose();
            DeliveryAddressListViewModel.Dispose();

            base.OnDisposed();
        }
    }
}
