/*
 * Reports whether a list is empty and gives the text for an empty grid.
 */
namespace Pohoda.Core.ViewModels
{
    public interface IEmptyListViewModel
    {
        bool IsListEmpty { get; }

        string GridIsEmptyText { get; }
    }
}
