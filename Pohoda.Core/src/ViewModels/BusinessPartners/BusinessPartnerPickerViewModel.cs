/*
 * Lets the user pick a business partner, or create a document address, and returns the choice to
 * the caller as a DocumentAddressPickerResult. Each page load builds a fresh agenda filter from
 * the current keyword and the supplier/customer flags in InitParameters, then asks
 * BusinessPartnerService for grid rows. Tapping a row closes the picker with that partner. Adding
 * a partner linked to the address book only opens the partner editor. Adding an address without a
 * link closes the picker with the new address once the editor reports success.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Messaging;
using System;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.Enums;
using Velsara.Common.Util;
using System.Threading.Tasks;
using Pohoda.Core.Util;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Providers;
using Pohoda.Core.EntityService.Services;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Filters.SectionModels;
using System.Windows.Input;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Pohoda.Core.Logging.Models;
using System.Threading;
using Pohoda.Core.ViewModels.DocumentAddresses;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    public class BusinessPartnerPickerViewModel : ListViewModelBase<BusinessPartner, DocumentAddressInitParameters>, IPickerViewModel, IMvxViewModel<DocumentAddressInitParameters, DocumentAddressPickerResult>
    {
		/// <summary>
		/// Completion source tied to closing the picker. ViewDestroy passes control to the
		/// cancel-on-destroy helper before the base teardown.
		/// </summary>
		public TaskCompletionSource<object> CloseCompletionSource { get; set; }

		/// <summary>
		/// Only ShowSupplier is checked. When both flags are set the supplier title wins, and when
		/// neither is set the customer title is shown.
		/// </summary>
		public override string Title => this.InitParameters.ShowSupplier ? SharedStrings.BusinessPartnerPickerSupplierTitle : SharedStrings.BusinessPartnerPickerCustomerTitle;				

		private string listHeader = string.Empty;
		public string ListHeader
		{
			get { return this.listHeader; }
			// Raises the change notification on every assignment, even when the value is
			// unchanged.
			set
			{
				this.listHeader = value;
				RaisePropertyChanged(nameof(this.ListHeader));
			}
		}		

        /// <summary>
        /// Choosing a row closes the picker at once with that partner as the result.
        /// </summary>
        /// <summary>
        /// A pick closes the screen at once (ItemSelected), so there is nothing to confirm.
        /// </summary>
        public ICommand ConfirmCommand => new MvxCommand(() => { }, () => false);

        /// <summary>
        /// A new command is created on each read. The result it closes with fills only
        /// BusinessPartner.
        /// </summary>
        public override ICommand ItemSelected => new MvxCommand<BusinessPartner>(async item =>
        {
            await NavigationService.Close(this, new DocumentAddressPickerResult { BusinessPartner = item });
        });

        public bool IsDocumentAddressWithoutLinkSupported => AppFeatureDetection.IsAddDocumentAddressWithoutLinkSupported;

        /// <summary>
        /// Opens the partner editor in view or edit mode and forwards the picker's supplier and
        /// customer flags. A null entity opens the editor with Guid.Empty. Unlike the list screen,
        /// exceptions are not caught here.
        /// </summary>
        protected override async Task NavigateToDetail(BusinessPartner entity, bool editable = true)
        {
            await NavigateToAsync<BusinessPartnerViewModel>(new DocumentAddressInitParameters 
            { 
                Guid = entity?.Guid ?? Guid.Empty, 
                Editable = editable,
                ShowSupplier = InitParameters.ShowSupplier,
                ShowCustomer = InitParameters.ShowCustomer
            });
        }

        /// <summary>
        /// Each read returns a new command instance, as with the other commands in this class.
        /// </summary>
        public IMvxAsyncCommand AddBusinessPartnerWithLinkToAddressBookCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await AddBusinessPartnerWithLinkToAddressBook();
                });
            }
        }

        public IMvxAsyncCommand AddBusinessPartnerWithoutLinkToAddressBookCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await AddBusinessPartnerWithoutLinkToAddressBook();
                });
            }
        }

        /// <summary>
        /// Builds the whole filter anew on every load, so only the keyword and the two
        /// InitParameters flags vary between calls. Identification-number search is on, and address
        /// search covers the main address only. The business-data, payment, additional-data,
        /// center/activity, duplicate and address-usage sections are off.
        /// </summary>
        protected override async Task LoadListAsync(int skip, CancellationToken token)
        {            
            try
            {                
                IsLoadListInProgress = true;
                IsListFullyLoaded = false;
                // Relation example: ShowSupplier true and ShowCustomer false give IsSupplier true,
                // IsCustomer false and IsNotSelected false. With both flags false, IsNotSelected
                // becomes true.
                var filter = new BusinessPartnerAgendaFilterModel
                {
                    BusinessPartnerIdentificationNumberFilterSectionModel = new BusinessPartnerIdentificationNumberFilterSectionModel { IsActive = true },

                    BusinessPartnerAddressFilterSectionModel = new BusinessPartnerAddressFilterSectionModel
                    {
                        IsActive = true,                        
                        IsSearchingMainAddress = true,
                        IsSearchingDeliveryAddress = false,
                        IsSearchingContactPerson = false
                    },

                    BusinessPartnerBusinessDataFilterSectionModel = new BusinessPartnerBusinessDataFilterSectionModel
                    {
                        IsActive = false,
                        BusinessDataSearchType = BusinessPartnerFilterBusinessDataSearchTypeEnum.Empty
                    },

                    BusinessPartnerPaymentDataFilterSectionModel = new BusinessPartnerPaymentDataFilterSectionModel
                    {
                        IsActive = false
                    },

                    BusinessPartnerAdditionalDataFilterSectionModel = new BusinessPartnerAdditionalDataFilterSectionModel
                    {
                        IsActive = false
                    },

                    BusinessPartnerCenterAndActivityFilterSectionModel = new BusinessPartnerCenterAndActivityFilterSectionModel
                    {
                        IsActive = false
                    },

                    BusinessPartnerDuplicateRecordFilterSectionModel = new BusinessPartnerDuplicateRecordFilterSectionModel
                    {
                        IsActive = false,
                        IsCompanyDuplicate = false,
                        IsIdentificationNumberDuplicate = false,
                        IsStreetDuplicate = false,
                        IsAddressDuplicate = false
                    },

                    BusinessPartnerAddressUsageFilterSectionModel = new BusinessPartnerAddressUsageFilterSectionModel
                    {
                        IsActive = false,
                        AddressUsageSearchType = BusinessPartnerFilterAddressUsageSearchTypeEnum.NotSelected,
                        DateFromToFilter = new DateFromToFilterComponentModel
                        {
                            UseFullRange = false,
                            DateFrom = null,
                            DateTo = null,
                            SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
                        }
                    },

                    SearchedTextFilterSectionModel = new BusinessPartnerAgendaSearchFilterSectionModel
                    {
                        IsActive = true,
                        SearchedText = NormalizedKeyword
                    },

                    BusinessPartnerBusinessRelationFilterSectionModel = new BusinessPartnerBusinessRelationFilterSectionModel
                    {
                        IsNotSelected = !InitParameters.ShowSupplier && !InitParameters.ShowCustomer,
                        IsSupplier = InitParameters.ShowSupplier,
                        IsCustomer = InitParameters.ShowCustomer,
                        CanReturnOnlySupplierOrCustomerWhenBothSelectedInFilter = true
                    },

                    PagingInfo = new PagingInfo()
                    {
                        SkipCount = Skip * Take,
                        TakeCount = Take
                    }
                };

                // The cancellation token is forwarded to the service, and the loaded rows are
                // passed to UpdateRecordListWithLoadedRecords together with skip.
                var loadedItems = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().LoadGridDataAsync(filter, token);
                UpdateRecordListWithLoadedRecords(skip, loadedItems);                
            }
            finally
            {
                // Runs after success, exception or cancellation alike, so the in-progress flag is
                // cleared on every exit.
                IsLoadListInProgress = false;
            }
        }

        protected override async Task ResortAsync()
        {
            // Reruns the search with the current keyword, so resorting keeps the user's filter
            // text.
            await SearchFilterAsync(Keyword);
        }

        protected override bool CheckItemOrderChange(BusinessPartner oldItem, BusinessPartner newItem)
        {            
            // Same rule as the partner list: a changed normalized name, with null read as empty,
            // signals a possible move.
            return !oldItem.CompanyNameOrNameNormalized.EmptyIfNull().Equals(newItem.CompanyNameOrNameNormalized.EmptyIfNull());
        }

		public override void ViewDestroy(bool viewFinishing = true)
		{
			// Runs before the base teardown and gets the same viewFinishing flag.
			this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
			base.ViewDestroy(viewFinishing);
		}

        /// <summary>
        /// Needs both a loaded country list and the feature flag; if either is missing, the
        /// no-countries message is shown. No rights or synchronization check precedes this path.
        /// </summary>
        private async Task AddBusinessPartnerWithoutLinkToAddressBook()
        {
            if (App.Session.Countries?.Count > 0 && IsDocumentAddressWithoutLinkSupported)
            {
                EventLog.LogEvent(LoggedEvent.CreateWithIdentification("AddDocumentAddressWithoutLink"));
                // The picker's own InitParameters go to the address editor unchanged, and the
                // editor's result object is awaited.
                var navigationResult = await NavigationService.Navigate<DocumentAddressViewModel, DocumentAddressInitParameters, CommonOperationResult<DocumentAddress>>(InitParameters);
                // A null result, or one without IsOk, leaves the picker open and returns nothing.
                if (navigationResult?.IsOk == true)
                {
                    // Closing is registered through RegisterEventForProcessingAfterViewAppeared
                    // instead of happening straight away. The result carries only the new
                    // DocumentAddress.
                    await RegisterEventForProcessingAfterViewAppeared(async () =>
                    {
                        await NavigationService.Close(this, new DocumentAddressPickerResult { DocumentAddress = navigationResult.Value });
                    });
                }                
            }
            else
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
            }
        }

        /// <summary>
        /// Same gate order as creating from the partner list: rights inside the view model context,
        /// then synchronization, then countries.
        /// </summary>
        private async Task AddBusinessPartnerWithLinkToAddressBook()
        {
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
            {
                if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<BusinessPartner>()) return;
            }

            if (CheckIfSynchronizationInProgress("NewEntityAction")) return;

            if (App.Session.Countries?.Count > 0)
            {
                EventLog.LogEvent(LoggedEvent.CreateWithIdentification("AddDocumentAddressWithLink"));
                // Opens a new partner with Guid.Empty. The picker stays open and does not return
                // the new partner.
                await NavigateToAsync<BusinessPartnerViewModel>(new DocumentAddressInitParameters 
                { 
                    Guid = Guid.Empty,
                    ShowCustomer = InitParameters.ShowCustomer,
                    ShowSupplier = InitParameters.ShowSupplier
                });   
            }
            else
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
            }
        }
    }
}
