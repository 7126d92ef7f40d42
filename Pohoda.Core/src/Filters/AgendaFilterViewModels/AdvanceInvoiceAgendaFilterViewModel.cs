/*
 * Builds the filter screen for advance invoices by extending the liquidation-document filter with
 * two more sections, one for advance payment state and one for tax documents.
 * InitializeFilterViewModel creates both sections and binds them to section models of the cached
 * FilterModel. CreateFilters puts them into display order.
 * ReloadFilterSectionViewModelFilterStates rebinds them after the model is replaced. CheckFilter
 * rejects selections that could match nothing before the base rules run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionViewModels;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class AdvanceInvoiceAgendaFilterViewModel : DocumentWithLiquidationAgendaFilterViewModel<AdvanceInvoiceAgendaFilterModel, AdvanceInvoice>
    {
        public AdvancePaymentFilterSectionViewModel AdvancePaymentFilterSectionViewModel { get; set; }
        public AdvanceInvoiceTaxDocumentsFilterSectionViewModel AdvanceInvoiceTaxDocumentsFilterSectionViewModel { get; set; }
        
        protected override async Task InitializeFilterViewModel()
        {
            // The base initialization finishes first, and only then do the new sections read their
            // section models from FilterModel.
            await base.InitializeFilterViewModel();

            AdvancePaymentFilterSectionViewModel = new AdvancePaymentFilterSectionViewModel
            {
                Filter = FilterModel.AdvancePaymentFilterSectionModel,
                FilterTitle = SharedStrings.BillingOfAdvanceInvoice
            };
            
            AdvanceInvoiceTaxDocumentsFilterSectionViewModel = new AdvanceInvoiceTaxDocumentsFilterSectionViewModel
            {
                Filter = FilterModel.AdvanceInvoiceTaxDocumentsFilterSectionModel, 
                FilterTitle = SharedStrings.AdvanceInvoiceTaxDocumentTitle
            };
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var filters = base.CreateFilters();

            // The sections are listed in the order of these Add calls.
            filters.Add(IssuedDateFromToFilterSectionViewModel);
            filters.Add(DueDateFromToFilterViewModel);
            filters.Add(AmountFromToFilterSectionViewModel);
            filters.Add(PaymentFilterViewModel);
            // The service is resolved from the IoC container each time the list is built. When the
            // feature is off, the tax-document section is left out of the list, but it is still
            // created and rebound, and CheckFilter still inspects its model.
            if (Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>().IsAdvanceInvoiceTaxDocumentEnabled())
            {
                filters.Add(AdvanceInvoiceTaxDocumentsFilterSectionViewModel);
            }
            filters.Add(AdvancePaymentFilterSectionViewModel);
            filters.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            filters.Add(TextFromToFilterSectionViewModel);
            filters.Add(DocumentCenterAndActivityFilterSectionViewModel);
            filters.Add(SynchronizationStatusFilterSectionViewModel);
            filters.Add(DocumentFilterSummaryViewModel);

            return filters;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();
            
            // The section view models hold section models of the previous FilterModel. After
            // SetDefaultFilter swaps the model they must be repointed, or edits would go to the
            // discarded object.
            AdvancePaymentFilterSectionViewModel.Filter = FilterModel.AdvancePaymentFilterSectionModel;
            AdvanceInvoiceTaxDocumentsFilterSectionViewModel.Filter = FilterModel.AdvanceInvoiceTaxDocumentsFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(AdvanceInvoiceAgendaFilterModel filterModel)
        {
            // At least one payment state must be ticked. With IsPayed false and NotPayed false, an
            // error is returned and saving stops with an alert.
            if (!filterModel.AdvancePaymentFilterSectionModel.IsPayed && !filterModel.AdvancePaymentFilterSectionModel.NotPayed)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneAdvancePayment);
            }
            // At least one of the three tax-document states must be set. This check runs only
            // after the payment check passes, so only the first failure is reported.
            if (!filterModel.AdvanceInvoiceTaxDocumentsFilterSectionModel.IsCreated && !filterModel.AdvanceInvoiceTaxDocumentsFilterSectionModel.IsNotCreatedAfter15Days 
                                                                                     && !filterModel.AdvanceInvoiceTaxDocumentsFilterSectionModel.IsNotCreatedBefore15Days)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneTaxDocumentState);
            }
            
            // The base rules apply only when both checks above pass.
            return base.CheckFilter(filterModel);
        }
    }
}
