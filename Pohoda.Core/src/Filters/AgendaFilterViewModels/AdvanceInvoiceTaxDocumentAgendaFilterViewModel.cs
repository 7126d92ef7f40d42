/*
 * Builds the filter screen for advance invoice tax documents on top of the general document
 * filter. It adds a tax-date range section and turns off currency choice in the amount section.
 * The tax-date section is created during initialization and listed only for VAT-payer companies.
 * It is repointed to the new model whenever the filter model is replaced.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class AdvanceInvoiceTaxDocumentAgendaFilterViewModel : DocumentAgendaFilterViewModel<AdvanceInvoiceTaxDocumentAgendaFilterModel,AdvanceInvoiceTaxDocument, DocumentFilterSummaryModel>
    {
        public DateFromToFilterSectionViewModel TaxDateFromToFilterViewModel { get; set; }
        
        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();
            
            TaxDateFromToFilterViewModel = new DateFromToFilterSectionViewModel
            {
                FilterTitle = SharedStrings.TaxDate, 
                Filter = FilterModel.TaxDateFromToFilterSectionModel
            };
            // This runs after the base initialization above. It hides the currency picker of the
            // amount range on this screen only.
            AmountFromToFilterSectionViewModel.AreCurrenciesVisible = false;
        }
        
        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var filters = base.CreateFilters();

            filters.Add(IssuedDateFromToFilterSectionViewModel);
            // The payer type is read from the current session each time the list is built. For
            // non-VAT payers the tax-date section is omitted from the list, though it is still
            // created and rebound below.
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                filters.Add(TaxDateFromToFilterViewModel);
            }
            filters.Add(AmountFromToFilterSectionViewModel);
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
            // This keeps the tax-date section bound to the current model after a default filter
            // replaces it.
            TaxDateFromToFilterViewModel.Filter = FilterModel.TaxDateFromToFilterSectionModel;
        }
    }
}
