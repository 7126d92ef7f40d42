/*
 * Filter section view model with an untyped filter object and title, read-only visible and
 * editable flags, and a title-row click command.
 */
using System.Windows.Input;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public interface IFilterSectionViewModel
    {
        object Filter { get; set; }
        string FilterTitle { get; set; }
        bool IsFilterVisible { get; }
        bool IsFilterEditable { get; }
        ICommand TitleRowClickCommand { get; }
    }
}
