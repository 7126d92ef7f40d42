/*
 * Adds a tax date section to the liquidation document filter, so the invoice filter counts as
 * default or empty only when both the base sections and the tax date section do.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class InvoiceAgendaFilterModel: DocumentWithLiquidationAgendaFilterModel
    {
        public TaxDateFromToFilterSectionModel TaxDateFromToFilterSectionModel { get; set; }
        protected override bool IsDefault()
        {
            return base.IsDefault()
                   && TaxDateFromToFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                   && TaxDateFromToFilterSectionModel.IsEmpty();
        }
    }
}
