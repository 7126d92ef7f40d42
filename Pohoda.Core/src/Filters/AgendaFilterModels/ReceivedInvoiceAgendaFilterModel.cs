/*
 * Received-invoice filter that adds a deduction-or-delivery date section to the liquidation
 * document filter. The section is appended to both inherited checks, so that date alone can move
 * the status away from None or Default.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class ReceivedInvoiceAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        public ReceivedInvoiceDeductionOrDeliveryDateFilterSectionModel DeductionOrDeliveryDateFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && DeductionOrDeliveryDateFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && DeductionOrDeliveryDateFilterSectionModel.IsEmpty();
        }
    }
}
