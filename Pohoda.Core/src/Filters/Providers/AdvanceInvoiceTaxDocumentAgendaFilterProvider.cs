/*
 * Extends the document filter defaults for advance invoice tax documents by adding a tax date
 * range section when the filter lacks one.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModelFactories;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.Providers
{
    public class AdvanceInvoiceTaxDocumentAgendaFilterProvider : DocumentAgendaFilterProvider<AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
        protected override AdvanceInvoiceTaxDocumentAgendaFilterModel CreateDefaultFilter(AdvanceInvoiceTaxDocumentAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter);

            // The factory is resolved from the MvvmCross IoC container on every call. A filter
            // that already has this section keeps it unchanged.
            if (newFilter.TaxDateFromToFilterSectionModel is null)
                newFilter.TaxDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<TaxDateFromToFilterSectionModel>>().CreateDefault();

            return newFilter;
        }
    }
}
