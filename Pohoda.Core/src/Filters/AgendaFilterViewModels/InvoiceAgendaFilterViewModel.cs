/*
 * Builds the invoice filter screen. It creates a tax date section bound to the model's tax date
 * section, lists the sections in display order, and rebinds the tax date section whenever filter
 * states are reloaded. The section is added to the list only for a VAT-payer company, but it is
 * created and rebound for every company.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class InvoiceAgendaFilterViewModel: DocumentWithLiquidationAgendaFilterViewModel<InvoiceAgendaFilterModel,Invoice>
    {

        public DateFromToFilterSectionViewModel TaxDateFromToFilterViewModel { get; set; }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            // Created after the awaited base initialisation, and bound to the model's current tax
            // date section.
            this.TaxDateFromToFilterViewModel = new DateFromToFilterSectionViewModel()
            {
                FilterTitle = SharedStrings.TaxDate, Filter = FilterModel.TaxDateFromToFilterSectionModel
            };
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var filters = base.CreateFilters();
            // The order of these additions is the display order, with tax date placed between due
            // date and amount.
            filters.Add(IssuedDateFromToFilterSectionViewModel); 
            filters.Add(DueDateFromToFilterViewModel); 
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                filters.Add(TaxDateFromToFilterViewModel);
            }
            filters.Add(AmountFromToFilterSectionViewModel);
            filters.Add(PaymentFilterViewModel);
            filters.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            filters.Add(TextFromToFilterSectionViewModel);
            filters.Add(CenterAndActivityFilterSectionViewModel);
            filters.Add(SynchronizationStatusFilterSectionViewModel);
            filters.Add(DocumentFilterSummaryViewModel);
            return filters;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();
            // Points the view model at the model's current tax date section again after a reload.
            TaxDateFromToFilterViewModel.Filter = FilterModel.TaxDateFromToFilterSectionModel;
        }
    }
}
