/*
 * Registration-number section that overrides the base so the "without registration number" option
 * is visible.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public class RegistrationNumberFilterSectionViewModel : RegistrationNumberFilterSectionViewModelBase<RegistrationNumberFilterSectionModel>
{
    public override bool IsWithoutRegistrationNumberVisible => true;
}
