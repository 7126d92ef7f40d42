/*
 * Sales overview section that inherits the date-range clear commands and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public class SalesOverviewFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<SalesOverviewFilterSectionModel>
{
}
