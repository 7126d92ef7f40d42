/*
 * Composes the picker, filter, camera scanner, search and load-more contracts for picking TEntity
 * items. It adds a check for whether an item is in the selected item group.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.CameraScanner;

namespace Pohoda.Core.ViewModels
{
    public interface IItemTransferViewModel<in TEntity> 
        : IPickerViewModel, IFilterableViewModel, ICameraScannerSupportViewModel, ISearchableViewModel, IViewModel, ILoadMoreListViewModel
        where TEntity : class, IGuidSupport
    {
        bool IsItemInSelectedItemGroup(TEntity item);
    }
}
