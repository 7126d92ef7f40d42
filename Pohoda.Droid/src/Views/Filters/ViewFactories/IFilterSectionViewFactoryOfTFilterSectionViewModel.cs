using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// The view factory of one kind of filter section view model; the filter screen resolves it by
    /// the section's type.
    /// </summary>
    public interface IFilterSectionViewFactory<TFilterSectionViewModel> : IFilterSectionViewFactory
        where TFilterSectionViewModel : IFilterSectionViewModel
    {
    }
}
