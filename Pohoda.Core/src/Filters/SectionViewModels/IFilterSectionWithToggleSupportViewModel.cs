/*
 * Adds a settable active flag to the filter section view model.
 */
namespace Pohoda.Core.Filters.SectionViewModels
{
    public interface IFilterSectionWithToggleSupportViewModel : IFilterSectionViewModel
    {
        bool IsFilterActive { get; set; }
    }
}
