/*
 * Builds the default invoice filter from the base default and adds an inactive tax date section
 * with no dates and the without-limits range. InvoiceAgendaFilterModel reads this section in
 * IsDefault and IsEmpty, so setting it here keeps it non-null for those checks.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.Providers
{
    public class InvoiceAgendaFilterProvider : DocumentWithLiquidationAgendaFilterProvider<InvoiceAgendaFilterModel>
    {
        protected override InvoiceAgendaFilterModel CreateDefaultFilter(InvoiceAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var invoiceFilter = base.CreateDefaultFilter(filter, agendaType);
            invoiceFilter.TaxDateFromToFilterSectionModel = new TaxDateFromToFilterSectionModel
            {
                IsActive = false,
                DateFromToFilter = new DateFromToFilterComponentModel
                {
                    UseFullRange = false,
                    DateFrom = null,
                    DateTo = null,
                    SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
                }
            };
            return invoiceFilter;
        }
    }
}
