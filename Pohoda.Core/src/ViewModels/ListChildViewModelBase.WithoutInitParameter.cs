/*
 * Keeps an observable list of a parent's child items in step with parent changes and messages. A
 * parent change or a reload message cancels any running load and starts LoadListAsync with a fresh
 * token. Item-changed messages for owned items update the list in place by Guid. Each change or
 * delete then runs AfterItemChanged under a token that the next one cancels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// Child list shown inside a parent entity screen; messages are subscribed in the constructor
    /// and released only in OnDisposed.
    /// </summary>
    public abstract class ListChildViewModelBase<T, TDataMember, TItem> : ChildViewModelBase<T>, ILoadMoreListViewModel
        where T : EntityViewModelBase<TDataMember, NavigationParentItemDetail>
        where TDataMember : DataMemberWithGuid, new()
        where TItem : IGuidSupport, new()
    {
        protected readonly SyncManager SyncManager;

        /// <summary>
        /// Source of the latest list load. Whenever a new load starts, the old one is cancelled and
        /// this is replaced, so an earlier load sees its token cancelled.
        /// </summary>
        protected CancellationTokenSource LoadListCancellationToken = null;
        /// <summary>
        /// Source for the follow-up of the latest item change or delete, replaced in the same way.
        /// </summary>
        protected CancellationTokenSource AfterItemChangedCancellationToken = null;
        protected MvxSubscriptionToken onItemChangedMessageSubscriptionToken = null;
        protected MvxSubscriptionToken onReloadItemsMessageSubscriptionToken = null;

        protected ListChildViewModelBase(T parent) : base(parent)
        {
            SyncManager = SyncManager.GetInstance();

            onItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<TItem>>(OnItemChangedMessage);
            onReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage); 
        }

        /// <summary>
        /// Defaults to true because this base loads no further pages.
        /// </summary>
        public bool IsListFullyLoaded { get; set; } = true;

        public virtual Task LoadNextAsync() => Task.CompletedTask;

        protected override void OnDisposed()
        {
            // Each token is disposed once and set to null, so a later call finds nothing left to
            // release.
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

        private bool _isListEmpty;

        public bool IsListEmpty
        {
            get => _isListEmpty;
            set
            {
                if (_isListEmpty == value)
                {
                    return;
                }

                _isListEmpty = value;
                RaisePropertyChanged(nameof(IsListEmpty));
                // IsListEmptyNegative is derived from this field, so its change is raised here
                // too.
                RaisePropertyChanged(nameof(IsListEmptyNegative));
            }
        }

        public bool IsListEmptyNegative => !IsListEmpty;

        public override void HandleParentChange(Pohoda.Core.ViewModels.Messaging.AppMessages.ParentDataObjectChanged message)
        {
            // Any earlier load is cancelled so only the list for the current parent data remains.
            LoadListCancellationToken?.Cancel();
            // The fresh source is stored before LoadList starts, so the next parent change can
            // cancel this load.
            LoadListCancellationToken = new CancellationTokenSource();
            LoadList(LoadListCancellationToken.Token);
        }

        private ObservableCollection<TItem> _items;

        public ObservableCollection<TItem> Items
        {
            get
            {
                // Created on first read and hooked to OnItemsChanged, so Items never returns null.
                if (_items == null)
                {
                    _items = new ObservableCollection<TItem>();
                    _items.CollectionChanged += OnItemsChanged;
                }

                return _items;
            }
            set
            {
                // The old collection is unhooked first, so its later changes no longer reach this
                // view model.
                if (_items != null)
                {
                    _items.CollectionChanged -= OnItemsChanged;
                }

                _items = value;

                if (_items != null)
                {
                    _items.CollectionChanged += OnItemsChanged;
                }

                // Swapping the collection raises no CollectionChanged, so a Reset is sent by hand.
                // Setting null leaves _items null only until EnsureNoNullValueInItems reads Items,
                // which creates a new empty collection.
                OnItemsChanged(_items, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                RaisePropertyChanged(nameof(Items));
            }
        }

        protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            EnsureNoNullValueInItems();
        }

        private void EnsureNoNullValueInItems()
        {
            // With items A, null, B, an error is logged and Items is replaced through its setter
            // by a collection built with WhereNotNull. That setter's Reset runs this check again
            // on the new list.
            if (Items != null && Items.Any(x => x == null))
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Null item occurred in list", $"ChildListViewModel.EnsureNoNullValueInItems()"));
                Items = new ObservableCollection<TItem>(Items.WhereNotNull());
            }
        }

        /// <summary>
        /// Handles every ReloadItemsMessage, with no check of which parent or list it was meant
        /// for.
        /// </summary>
        private void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            LoadListCancellationToken?.Cancel();
            LoadListCancellationToken = new CancellationTokenSource();
            LoadList(LoadListCancellationToken.Token);
        }

        private void OnItemChangedMessage(ItemChangedMessage<TItem> message)
        {
            // Messages arriving before the parent has data are dropped.
            if (((EntityViewModelBase<TDataMember, NavigationParentItemDetail>)Parent).Data == null) return;

            // Null items and items that another parent owns are ignored before the action is
            // looked at.
            if (message.Item == null) return;
            //changed item doesnt belong to parentItem
            if (!CheckItemOwnership(message.Item))
                return;

            // Actions other than CHANGE and DELETE fall through and leave the list as it is.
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

        /// <summary>
        /// Runs after each change or delete. Its token is cancelled when the next one arrives, so
        /// long work here can stop early by checking it.
        /// </summary>
        protected virtual void AfterItemChanged(CancellationToken token) { }

        /// <summary>
        /// A matching Guid replaces the item in place; otherwise the item goes in at index 0 and
        /// Resort places it. For Guids A, B, a message for B replaces index 1, while one for C
        /// gives C, A, B.
        /// </summary>
        protected virtual void ChangeItemInternal(TItem item)
        {
            if (Items == null) return;
            bool itemFound = false;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Guid == item.Guid)
                {
                    TItem localItem = Items[i];
                    // Both branches store the new item; only a change affecting order triggers a
                    // resort.
                    if (CheckItemOrderChange(localItem, item))
                    {
                        Items[i] = item;
                        Resort();
                    }
                    else
                        Items[i] = item;

                    itemFound = true;
                    break;
                }
            }
            if (!itemFound)
            {
                // After this insert Count is at least 1, so the check below always sets
                // IsListEmpty to false.
                Items.Insert(0, item);
                Resort();
                // The empty state is updated only on insert; deletes here leave IsListEmpty
                // unchanged.
                IsListEmpty = Items.Count == 0;
            }

            // Cancels the follow-up work of the previous change so only the newest one completes.
            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        /// <summary>
        /// Returns true when replacing oldItem with newItem may move it in the sort order, which
        /// decides whether Resort runs.
        /// </summary>
        protected abstract bool CheckItemOrderChange(TItem oldItem, TItem newItem);

        /// <summary>
        /// Returns true when the item belongs to the current parent; false drops the message.
        /// </summary>
        protected abstract bool CheckItemOwnership(TItem item);

        protected virtual void DeleteItemInternal(TItem item)
        {
            // Removes only the first item with the matching Guid.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Guid == item.Guid)
                {
                    Items.RemoveAt(i);
                    break;
                }
            }

            // The follow-up runs with a fresh token even when no item matched the Guid.
            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        private TItem _selectedItem;

        public TItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        protected abstract void Resort();

        public abstract void SearchFilter(string keyword);

        public abstract List<string> GetActionList(TItem item);

        /// <summary>
        /// Cancellation from a superseded load is swallowed; other exceptions escape this async
        /// void method.
        /// </summary>
        protected async void LoadList(CancellationToken token)
        {
            try
            {
                // Awaited inside try, so a cancellation thrown by LoadListAsync is caught here
                // rather than raised from async void.
                await LoadListAsync(token);
            }
            catch (TaskCanceledException) { }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Receives the token of this load, which is cancelled once a newer load starts; LoadList
        /// swallows that cancellation.
        /// </summary>
        protected abstract Task LoadListAsync(CancellationToken token);

        public IMvxAsyncCommand<TItem> ItemSelected => new MvxAsyncCommand<TItem>(ItemSelectedAction);

        protected abstract Task ItemSelectedAction(TItem item);

        public abstract Task DeleteItem(TItem item, CancellationToken token);

        /// <summary>
        /// Combining compiles both expressions into a delegate call, so the result can no longer be
        /// translated as an expression tree by a query provider.
        /// </summary>
        protected void AddFilter(ref Expression<Func<T, bool>> filter, Expression<Func<T, bool>> filterToAdd)
        {
            if (filter == null)
            {
                filter = filterToAdd;
            }
            else
            {
                var compiledFilter = filter.Compile();
                var compiledFilterToAdd = filterToAdd.Compile();

                // With filter x => x.A and filterToAdd x => x.B, the result calls both compiled
                // delegates as A && B, so B is evaluated only when A holds.
                filter = (x) => compiledFilter.Invoke(x) && compiledFilterToAdd.Invoke(x);
            }
        }

        public int GetCount()
        {
            return Items.Count;
        }
    }
}
