/*
 * Creates the default date range component. Both dates are null, full range is off, and the
 * predefined range is WithoutLimits, so a fresh component places no bound on dates.
 */
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories.ComponentFactories
{
    public class DateFromToFilterComponentModelFactory
        : ComponentFactoryBase<DateFromToFilterComponentModel>
    {
        public override DateFromToFilterComponentModel CreateDefault()
        {
            return new DateFromToFilterComponentModel()
            {
                UseFullRange = false,
                DateFrom = null,
                DateTo = null,
                SelectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits
            };
        }
    }
}
