using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public abstract class SyncableRecordListViewModelBase<TEntity, TInitParametr> : ListWithMenuViewModelBase<TEntity, TInitParametr>
        where TEntity : SyncableEntityBase, new()
        where TInitParametr : NavigationParentItemDetail, new()
    {
        protected SyncableRecordListViewModelBase()
        {
            // Hides any snackbar left by the previous screen when the list is created.
            Mvx.IoCProvider.Resolve<IUserInteractionService>().HideSnackBar();
        }
    }
}
