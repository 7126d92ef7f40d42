/*
 * Binds the plain date-range section model to the date-from-to section view model base.
 */
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class DateFromToFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<DateFromToFilterSectionModel>
    {
    }
}
