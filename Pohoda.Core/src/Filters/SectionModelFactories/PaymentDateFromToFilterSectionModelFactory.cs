/*
 * Creates the default payment date section: inactive, with its date range taken from the date
 * range component factory resolved through the MvvmCross container.
 */
using MvvmCross;
using Pohoda.Core.Filters.SectionModelFactories.ComponentFactories;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    public class PaymentDateFromToFilterSectionModelFactory :
        FilterSectionModelFactoryBase<PaymentDateFromToFilterSectionModel>
    {
        public override PaymentDateFromToFilterSectionModel CreateDefault()
        {
            return new PaymentDateFromToFilterSectionModel()
            {
                IsActive = false,
                DateFromToFilter = Mvx.IoCProvider.Resolve<IComponentFactory<DateFromToFilterComponentModel>>().CreateDefault()
            };
        }
    }
}
