/*
 * Builds the default issued invoice filter on top of the liquidation layer, so it also gets the
 * payment, due date and common document sections. It then adds the tax date and invoice type
 * sections, if missing, from factories resolved from the MvvmCross container, which must be
 * registered first.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using MvvmCross;
using Pohoda.Core.Filters.SectionModelFactories;

namespace Pohoda.Core.Filters.Providers;

public class IssuedInvoiceAgendaFilterProvider : DocumentWithLiquidationAgendaFilterProvider<IssuedInvoiceAgendaFilterModel>
{
    protected override IssuedInvoiceAgendaFilterModel CreateDefaultFilter(
        IssuedInvoiceAgendaFilterModel filter,
        FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
    {
        // Through the liquidation and document layers, this call fills the payment, due date and
        // common document sections before the two added below.
        IssuedInvoiceAgendaFilterModel defaultFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);

        if (defaultFilter.TaxDateFromToFilterSectionModel == null)
        {
            defaultFilter.TaxDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<TaxDateFromToFilterSectionModel>>().CreateDefault();
        }

        if (defaultFilter.IssuedInvoiceTypeFilterSectionModel == null)
        {
            // The invoice type defaults come entirely from the registered factory; this provider
            // sets none of them itself.
            defaultFilter.IssuedInvoiceTypeFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<IssuedInvoiceTypeFilterSectionModel>>().CreateDefault();
        }

        return defaultFilter;
    }
}
