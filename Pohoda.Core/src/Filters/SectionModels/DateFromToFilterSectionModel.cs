/*
 * An abstract filter section based on the date from/to component held in DateFromToFilter. It is
 * default, and empty, only when neither bound has a value.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public abstract class DateFromToFilterSectionModel : FilterWithDateFromToSectionModelBase
    {
        public override bool IsDefault()
        {
            // A single bound, e.g. DateFrom set with DateTo null, already makes the section
            // non-default.
            return !DateFromToFilter.DateFrom.HasValue && !DateFromToFilter.DateTo.HasValue;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
