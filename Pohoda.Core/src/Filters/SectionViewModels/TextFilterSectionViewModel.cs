/*
 * Fixes FilterSectionViewModelBase to TextFilterSectionModel and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public class TextFilterSectionViewModel : FilterSectionViewModelBase<TextFilterSectionModel>
{
}
