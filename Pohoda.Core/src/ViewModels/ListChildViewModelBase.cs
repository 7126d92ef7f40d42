/*
 * Base view model for a child list tied to a parent entity view model. It keeps an observable
 * Items collection in step with messenger notifications, and reloads it when the parent changes or
 * a reload is broadcast. Loading goes through LoadList, which cancels any earlier load via
 * LoadListCancellationToken and awaits the subclass's LoadListAsync. Item change and delete
 * messages are filtered by parent data and ownership, then patched into Items by Guid. Each patch
 * is followed by an IsListEmpty update and a cancellable AfterItemChanged hook, while subclasses
 * supply ordering, ownership, selection, search, actions and deletion.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public abstract class ListChildViewModelBase<T, TDataMember, TItem, TInitParameter> : ChildViewModelBase<T>, ILoadMoreListViewModel, IEmptyListViewModel
        where T : EntityViewModelBase<TDataMember, TInitParameter>
        where TDataMember : DataMemberWithGuid, new()
        where TItem : IGuidSupport
        where TInitParameter : NavigationParentItemDetail, new()
    {
        /// <summary>
        /// Each new load cancels the source held here before replacing it, so only the most recent
        /// LoadList run keeps a live token.
        /// </summary>
        protected CancellationTokenSource LoadListCancellationToken;
        /// <summary>
        /// Same pattern for the AfterItemChanged hook: a burst of change or delete messages leaves
        /// only the last hook call with an uncancelled token.
        /// </summary>
        protected CancellationTokenSource AfterItemChangedCancellationToken;
        protected readonly SyncManager SyncManager = SyncManager.Instance;
        protected MvxSubscriptionToken onItemChangedMessageSubscriptionToken;
        protected MvxSubscriptionToken onReloadItemsMessageSubscriptionToken;

        /// <summary>
        /// Starts true, matching the default LoadNextAsync, which loads nothing more.
        /// </summary>
        public bool IsListFullyLoaded { get; set; } = true;

        private bool _isListEmpty;

        public bool IsListEmpty
        {
            get => _isListEmpty;
            // Raises notifications only on a real change, and also for IsListEmptyNegative because
            // that property is computed from this one.
            set
            {
                if (_isListEmpty == value)
                {
                    return;
                }

                _isListEmpty = value;
                RaisePropertyChanged(() => IsListEmpty);
                RaisePropertyChanged(() => IsListEmptyNegative);
            }
        }

        public bool IsListEmptyNegative => !IsListEmpty;

        /// <summary>
        /// Subscriptions are made at construction and released in OnDisposed; the tokens are kept
        /// in fields so they can be disposed there.
        /// </summary>
        protected ListChildViewModelBase()
        {
            onItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<TItem>>(OnItemChangedMessage);
            onReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);
        }


        /// <summary>
        /// Cancels any load still running for the previous parent, then starts a fire-and-forget
        /// load for the new one.
        /// </summary>
        public override void HandleParentChange(Messaging.AppMessages.ParentDataObjectChanged message)
        {
            LoadListCancellationToken?.Cancel();
            LoadListCancellationToken = new CancellationTokenSource();
            LoadList(LoadListCancellationToken.Token);
        }

        private MvxObservableCollection<TItem> items;

        public MvxObservableCollection<TItem> Items
        {
            // Created lazily with the null-check handler already attached, so the getter never
            // returns null.
            get
            {
                if (items == null)
                {
                    items = new MvxObservableCollection<TItem>();
                    items.CollectionChanged += OnItemsChanged;
                }

                return items;
            }
            // Moves the CollectionChanged handler from the old collection to the new one, so a
            // replaced collection stops triggering checks; assigning null leaves no handler, and
            // the next get creates a fresh empty collection.
            set
            {
                if (items != null)
                {
                    items.CollectionChanged -= OnItemsChanged;
                }

                items = value;
                if (items != null)
                {
                    items.CollectionChanged += OnItemsChanged;
                }

                RaisePropertyChanged(() => Items);
            }
        }

        protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            EnsureNoNullValueInItems();
        }

        /// <summary>
        /// If any element is null, logs an error and replaces Items with a copy without the nulls;
        /// the setter rehooks the handler and raises Items changed. Example: [a, null, b] becomes a
        /// new collection [a, b].
        /// </summary>
        private void EnsureNoNullValueInItems()
        {
            if (Items != null)
            {
                if (Items.Any(x => x == null))
                {
                    var loggedError = LoggedError.Create(
                        "Null item occurred in list",
                        "ChildListViewModel.EnsureNoNullValueInItems()");

                    LogProvider.ErrorLog.LogError(loggedError);
                    Items = new MvxObservableCollection<TItem>(Items.WhereNotNull());
                }
            }
        }

        private void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            LoadListCancellationToken?.Cancel();
            LoadListCancellationToken = new CancellationTokenSource();
            LoadList(LoadListCancellationToken.Token);
        }

        protected override void OnDisposed()
        {
            if (onItemChangedMessageSubscriptionToken != null)
            {
                onItemChangedMessageSubscriptionToken.Dispose();
                onItemChangedMessageSubscriptionToken = null;
            }

            if (onReloadItemsMessageSubscriptionToken != null)
            {
                onReloadItemsMessageSubscriptionToken.Dispose();
                onReloadItemsMessageSubscriptionToken = null;
            }

            base.OnDisposed();
        }

        /// <summary>
        /// Ignored when the parent has no data, the item is null, or CheckItemOwnership rejects it;
        /// actions other than CHANGE and DELETE fall through the switch and do nothing.
        /// </summary>
        private void OnItemChangedMessage(ItemChangedMessage<TItem> message)
        {
            if (Parent.Data == null)
            {
                return;
            }

            if (message.Item == null)
            {
                return;
            }

            if (!CheckItemOwnership(message.Item))
            {
                return;
            }

            switch (message.Action)
            {
                case ItemActionEnum.CHANGE:
                    ChangeItemInternal(message.Item);
                    break;
                case ItemActionEnum.DELETE:
                    DeleteItemInternal(message.Item);
                    break;
            }
        }

        protected abstract bool CheckItemOwnership(TItem item);

        protected virtual void AfterItemChanged(CancellationToken token)
        {
        }

        protected virtual void ChangeItemInternal(TItem item)
        {
            if (item == null)
            {
                return;
            }

            // Matched by Guid rather than by reference, so an updated instance replaces the old
            // one in place.
            var existItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
            bool resort;

            if (existItem != null)
            {
                var index = Items.IndexOf(existItem);
                // The order check compares the old and new versions before the swap; e.g. if the
                // item at index 3 is replaced and the check returns false, it stays at index 3
                // with no resort.
                resort = CheckItemOrderChange(Items[index], item);
                Items[index] = item;
            }
            else
            {
                Items.Insert(0, item); // new item add to the top
                // An inserted item always triggers a resort, so index 0 is only its starting
                // position.
                resort = true;
            }

            if (resort)
            {
                Resort();
            }

            IsListEmpty = Items.Count == 0;

            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        /// <summary>
        /// Deleting an unknown Guid leaves Items unchanged but still refreshes IsListEmpty and
        /// reruns the AfterItemChanged hook.
        /// </summary>
        protected virtual void DeleteItemInternal(TItem item)
        {
            var deletedItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
            if (deletedItem != null)
            {
                Items.Remove(deletedItem);
            }

            IsListEmpty = Items.Count == 0;

            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        protected abstract void Resort();

        protected abstract bool CheckItemOrderChange(TItem oldItem, TItem newItem);

        private TItem _selectedItem;

        public TItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public abstract System.Threading.Tasks.Task DeleteItem(TItem item, CancellationToken token);

        /// <summary>
        /// Fire-and-forget wrapper around LoadListAsync: cancellations are swallowed silently, and
        /// any other exception is logged under the concrete type name, so no exception leaves this
        /// async void method.
        /// </summary>
        public async void LoadList(CancellationToken token)
        {
            try
            {
                await LoadListAsync(token);
            }
            catch (TaskCanceledException)
            {
                // no logging here
            }
            catch (OperationCanceledException)
            {
                // no logging here
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".LoadList"));
            }
        }

        public virtual System.Threading.Tasks.Task LoadNextAsync()
        {
            return Task.CompletedTask;
        }

        protected abstract System.Threading.Tasks.Task LoadListAsync(CancellationToken token);

        public IMvxAsyncCommand<TItem> ItemSelected => new MvxAsyncCommand<TItem>(ItemSelectedAction);

        protected abstract System.Threading.Tasks.Task ItemSelectedAction(TItem item);

        public abstract void SearchFilter(string keyword);

        public string GridIsEmptyText => SharedStrings.ListNoItems;

        public abstract System.Collections.Generic.List<string> GetActionList(TItem item);

        /// <summary>
        /// Combines filters with logical AND. A null filter is simply replaced; otherwise both are
        /// compiled and wrapped in a new lambda that invokes the compiled delegates, so the result
        /// holds delegate calls rather than the original expression trees.
        /// </summary>
        protected void AddFilter(ref Expression<Func<T, bool>> filter, Expression<Func<T, bool>> filterToAdd)
        {
            if (filter == null)
            {
                filter = filterToAdd;
                return;
            }

            var compiledFilter = filter.Compile();
            var compiledFilterToAdd = filterToAdd.Compile();
            filter = x => compiledFilter.Invoke(x) && compiledFilterToAdd.Invoke(x);
        }

        public int GetCount() => Items.Count;
    }
}
