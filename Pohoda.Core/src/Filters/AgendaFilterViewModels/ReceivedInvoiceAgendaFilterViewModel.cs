/*
 * Sets up the received-invoice filter screen on the shared base for documents with liquidation.
 * After base initialization it adds a deduction-or-delivery-date section and retitles two
 * inherited sections for received documents. CreateFilters lists that date section only for
 * VAT-paying companies, and rebinding keeps it tied to the current FilterModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Interfaces;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class ReceivedInvoiceAgendaFilterViewModel : DocumentWithLiquidationAgendaFilterViewModel<ReceivedInvoiceAgendaFilterModel, ReceivedInvoice>
    {
        public DateFromToFilterSectionViewModel DeductionOrDeliveryDateFilterSectionViewModel { get; set; }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            // Created after the base call because the two following lines retitle inherited
            // sections and rely on the base having built them.
            DeductionOrDeliveryDateFilterSectionViewModel = new DateFromToFilterSectionViewModel { FilterTitle = SharedStrings.ReceivedInvoiceFilterDeductionOrDeliveryDate, Filter = FilterModel.DeductionOrDeliveryDateFilterSectionModel };
            IssuedDateFromToFilterSectionViewModel.FilterTitle = SharedStrings.DateOfRegistrationTitle;
            BusinessPartnerSearchedTextFilterSectionViewModel.FilterTitle = SharedStrings.BPIsSupplier;
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var result = base.CreateFilters();

            result.Add(IssuedDateFromToFilterSectionViewModel);
            result.Add(DueDateFromToFilterViewModel);

            // For a non-VAT payer, the deduction-or-delivery-date section still exists but is not
            // listed.
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                result.Add(DeductionOrDeliveryDateFilterSectionViewModel);
            }

            result.Add(AmountFromToFilterSectionViewModel);
            result.Add(PaymentFilterViewModel);
            result.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            result.Add(TextFromToFilterSectionViewModel);
            result.Add(DocumentCenterAndActivityFilterSectionViewModel);
            result.Add(SynchronizationStatusFilterSectionViewModel);
            result.Add(DocumentFilterSummaryViewModel);

            return result;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // Rebinds the received-invoice date section to the current FilterModel after the base
            // rebinds the shared sections.
            DeductionOrDeliveryDateFilterSectionViewModel.Filter = FilterModel.DeductionOrDeliveryDateFilterSectionModel;
        }
    }
}
