/*
 * Sets up the issued-invoice filter screen on top of the shared filter base for documents with
 * liquidation. Initialization first runs the base setup, then adds a tax-date range section and a
 * document-type section, each bound to its own part of FilterModel. CreateFilters appends the
 * sections in a fixed order and lists the tax-date section only for VAT-paying companies.
 * Validation, rebinding after the filter model changes, and the summary totals each run the base
 * behaviour and add the invoice-specific part before or after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Interfaces;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class IssuedInvoiceAgendaFilterViewModel : DocumentWithLiquidationAgendaFilterViewModel<IssuedInvoiceAgendaFilterModel, IssuedInvoice>
    {
        /// <summary>
        /// Bound to FilterModel.TaxDateFromToFilterSectionModel, but listed in CreateFilters only
        /// when the session company is a VAT payer.
        /// </summary>
        public DateFromToFilterSectionViewModel TaxDateFromToFilterViewModel { get; set; }
        public IIssuedInvoiceTypeFilterSectionViewModel IssuedInvoiceTypeFilterSectionViewModel { get; set; }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            TaxDateFromToFilterViewModel = new DateFromToFilterSectionViewModel { FilterTitle = SharedStrings.TaxDate, Filter = FilterModel.TaxDateFromToFilterSectionModel };
            // Taken from the IoC container rather than constructed, so the registration decides
            // the concrete type; its title and filter are set right after.
            IssuedInvoiceTypeFilterSectionViewModel = MvvmCross.Mvx.IoCProvider.Resolve<IIssuedInvoiceTypeFilterSectionViewModel>();
            IssuedInvoiceTypeFilterSectionViewModel.FilterTitle = SharedStrings.FilterDocumentType;
            IssuedInvoiceTypeFilterSectionViewModel.Filter = FilterModel.IssuedInvoiceTypeFilterSectionModel;
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            // Each Add appends after the base sections, so the order of these calls is the order
            // of sections in the returned list.
            var result = base.CreateFilters();

            result.Add(IssuedDateFromToFilterSectionViewModel);
            result.Add(DueDateFromToFilterViewModel);

            // For a non-VAT payer the tax-date section is still created and rebound, but it is
            // left out of the list.
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                result.Add(TaxDateFromToFilterViewModel);
            }

            result.Add(AmountFromToFilterSectionViewModel);
            result.Add(PaymentFilterViewModel);
            result.Add(IssuedInvoiceTypeFilterSectionViewModel);
            result.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            result.Add(TextFromToFilterSectionViewModel);
            result.Add(DocumentCenterAndActivityFilterSectionViewModel);
            result.Add(SynchronizationStatusFilterSectionViewModel);
            result.Add(DocumentFilterSummaryViewModel);

            return result;
        }

        protected override CommonOperationResult CheckFilter(IssuedInvoiceAgendaFilterModel filterModel)
        {
            // The document-type check runs before the base checks, so an empty type selection
            // returns its own message and base validation is skipped.
            if (!filterModel.IssuedInvoiceTypeFilterSectionModel.CheckFilter())
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneDocumentType);
            }

            return base.CheckFilter(filterModel);
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // Points both invoice sections at the section models of the current FilterModel, so
            // they stop editing the previous ones.
            TaxDateFromToFilterViewModel.Filter = FilterModel.TaxDateFromToFilterSectionModel;
            IssuedInvoiceTypeFilterSectionViewModel.Filter = FilterModel.IssuedInvoiceTypeFilterSectionModel;
        }

        protected override void SetHomeCurrencyPropertiesToSummary(IReadOnlyCollection<SectionSqlGenerators.Data.SummaryResultModel> summaryResultModel)
        {
            base.SetHomeCurrencyPropertiesToSummary(summaryResultModel);

            // Adds advance-invoice deductions to the total the base already set. For example, rows
            // with deductions 100 + 50 and 0 + 20 raise TotalToBePaid by 170, and an empty
            // collection adds 0.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalToBePaid += summaryResultModel.Sum(x => x.NonTaxAdvanceInvoiceDeductionPrice + x.TaxAdvanceInvoiceDeductionPrice);
        }

        protected override void SetForeignCurrencyPropertiesToSummary(IReadOnlyCollection<SectionSqlGenerators.Data.SummaryResultModel> summaryResultModel)
        {
            base.SetForeignCurrencyPropertiesToSummary(summaryResultModel);

            // The same adjustment for the foreign-currency total, using the foreign-currency
            // deduction fields of each row.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalToBePaid += summaryResultModel.Sum(x => x.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency + x.TaxAdvanceInvoiceDeductionPriceInForeignCurrency);
        }
    }
}
