/*
 * Base for menu-enabled lists of syncable records. Its constructor's only work is hiding any
 * snackbar through the user interaction service, so creating such a list clears it.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public abstract class SyncableRecordListViewModelBase<TEntity, TInitParameter> : ListWithMenuViewModelBase<TEntity, TInitParameter>
        where TEntity : SyncableEntityBase, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        protected SyncableRecordListViewModelBase()
        {
            Mvx.IoCProvider.Resolve<IUserInteractionService>().HideSnackBar();
        }
    }
}
