/*
 * Filters the advance-invoice agenda. It adds advance-payment and tax-document sections to the
 * liquidation document filter and appends both to the inherited checks, so either one alone can
 * make the filter non-empty or non-default.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class AdvanceInvoiceAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        public AdvancePaymentFilterSectionModel AdvancePaymentFilterSectionModel { get; set; }

        public AdvanceInvoiceTaxDocumentsFilterSectionModel AdvanceInvoiceTaxDocumentsFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && AdvancePaymentFilterSectionModel.IsDefault()
                && AdvanceInvoiceTaxDocumentsFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && AdvancePaymentFilterSectionModel.IsEmpty()
                && AdvanceInvoiceTaxDocumentsFilterSectionModel.IsEmpty();
        }
    }
}
