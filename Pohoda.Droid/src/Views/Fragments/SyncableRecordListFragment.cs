/*
 * Adds no members of its own. It narrows ListFragment: the entity must be a SyncableEntityBase
 * with a parameterless constructor, and the list view model must be a
 * SyncableRecordListViewModelBase over that entity.
 */
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class SyncableRecordListFragment<TEntity, TListViewModel, TInitParameter> : ListFragment<TEntity, TListViewModel, TInitParameter>
        where TEntity : SyncableEntityBase, new()
        where TListViewModel : SyncableRecordListViewModelBase<TEntity, TInitParameter>
        where TInitParameter : NavigationParentItemDetail, new()
    {
    }
}
