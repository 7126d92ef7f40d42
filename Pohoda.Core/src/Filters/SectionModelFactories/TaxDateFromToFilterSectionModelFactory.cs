/*
 * Creates the default tax date section: inactive, with a new date range component from the
 * resolved component factory. It matches the payment date factory apart from the section type.
 */
using MvvmCross;
using Pohoda.Core.Filters.SectionModelFactories.ComponentFactories;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    public class TaxDateFromToFilterSectionModelFactory :
        FilterSectionModelFactoryBase<TaxDateFromToFilterSectionModel>
    {
        public override TaxDateFromToFilterSectionModel CreateDefault()
        {
            return new TaxDateFromToFilterSectionModel()
            {
                IsActive = false,
                DateFromToFilter = Mvx.IoCProvider.Resolve<IComponentFactory<DateFromToFilterComponentModel>>().CreateDefault()
            };
        }
    }
}
