/*
 * Base for paged, searchable lists of Guid-identified items. Every load goes through
 * LoadListAsync(), which cancels the load still running, calls the derived page loader with the
 * current Skip and lets only the latest load clear the busy state and update IsListEmpty.
 * Initialisation, pull-to-refresh, debounced keyword search and ReloadItemsMessage restart at Skip
 * 0, while LoadNextAsync advances Skip by one page. The derived loader is expected to pass each
 * page to UpdateRecordListWithLoadedRecords, which replaces or appends Items and sets
 * IsListFullyLoaded. ItemChangedMessage patches Items in place by Guid, resorting and scrolling
 * when the order may have changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public abstract class GeneralListViewModelBase<TItem> : ViewModelBase<NavigationParentItemDetail>, ILoadMoreListViewModel, ISearchableViewModel
        where TItem : IGuidSupport
    {
        /// <summary>
        /// Delay handed to DebouncingDelayService each time Keyword changes.
        /// </summary>
        private const int SearchTimeout = 350;

        /// <summary>
        /// Page size: a page returning fewer than Take records marks the list fully loaded, e.g.
        /// Take 100 and 37 records stops further paging.
        /// </summary>
        public int Take = 100;

        protected MvxSubscriptionToken OnItemChangedMessageSubscriptionToken = null;
        protected MvxSubscriptionToken OnReloadItemsMessageSubscriptionToken = null;

        /// <summary>
        /// Starts true, so the empty state holds until the first load completes.
        /// </summary>
        private bool isListEmpty=true;
        private MvxObservableCollection<TItem> items;
        private string keyword;
        private bool isListRefreshing;

        public Action<ScrollListMessageEventArgs> ScrollToPositionAction;

        /// <summary>
        /// Source of the most recent load; each new load cancels it and takes its place, and the
        /// finally block in LoadListAsync compares against it to know whether it is still current.
        /// </summary>
        protected CancellationTokenSource LoadListCancellationTokenSource = null;

        protected GeneralListViewModelBase() { }

        /// <summary>
        /// Resets Skip so initialisation always loads the first page.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            
            Skip = 0;
            await LoadListAsync();
        }

        public int Skip { get; set; } = 0;

        public abstract ICommand ItemSelected { get; }

        /// <summary>
        /// Does nothing once the last page has been seen; Skip is incremented before loading, so it
        /// counts pages, not records. The progress flag is cleared in finally even if the load
        /// throws.
        /// </summary>
        public async Task LoadNextAsync()
        {
            if (IsListFullyLoaded) return;

            Skip++;
            IsLoadListInProgress = true;
            try
            {
                await LoadListAsync();
            }
            finally
            {
                IsLoadListInProgress = false;
            }
        }


        /// <summary>
        /// Metoda která volá async LoadList metodu a ignoruje await, používá se abychom mohli volat nativni async metody
        /// a neblokovali také hlavní vlákno
        /// </summary>
        protected async void LoadList()
        {
            await LoadListAsync();
        }

        public Action DeactivateSearchAction { get; set; }

        public bool IsLoadListInProgress { get; set; }
        public bool IsListFullyLoaded { get; set; }


        /// <summary>
        /// Lazily creates the collection and hooks OnItemsChanged so the null check runs on every
        /// change.
        /// </summary>
        public MvxObservableCollection<TItem> Items
        {
            get
            {
                if (items == null)
                {
                    items = new MvxObservableCollection<TItem>();
                    items.CollectionChanged += OnItemsChanged;
                }

                return items;
            }
            set
            {
                // Moves the handler from the old collection to the new one so only the current
                // collection reports changes.
                if (items != null)
                {
                    items.CollectionChanged -= OnItemsChanged;
                }

                items = value;

                if (items != null)
                {
                    items.CollectionChanged += OnItemsChanged;
                }

                // A Reset is sent for the new collection; if value is null, the Items getter used
                // inside the null check creates a fresh empty collection, so Items never stays
                // null.
                OnItemsChanged(items, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                RaisePropertyChanged(nameof(Items));
            }
        }

        public string Keyword
        {
            get { return keyword; }
            set
            {
                if (keyword == value)
                {
                    return;
                }

                keyword = value;
                RaisePropertyChanged(nameof(Keyword));

                // The lambda reads Keyword when it runs, so the search uses the latest typed value
                // rather than the value that scheduled it.
                DebouncingDelayService.DoWithDelay(SearchTimeout, () => SearchFilterAsync(Keyword));
            }
        }

        /// <summary>
        /// Set only by SearchFilterAsync from the normalized Keyword; loading logic checks this
        /// rather than the raw Keyword.
        /// </summary>
        protected string NormalizedKeyword { get; set; }
        public string SearchKeyword => NormalizedKeyword;

        public bool IsListEmpty
        {
            get => isListEmpty;
            set
            {
                if (isListEmpty == value)
                {
                    return;
                }

                isListEmpty = value;
                RaisePropertyChanged(nameof(IsListEmpty));
                // IsListEmptyNegative is derived from this flag, so both are raised together.
                RaisePropertyChanged(nameof(IsListEmptyNegative));
            }
        }

        public bool IsListEmptyNegative => !IsListEmpty;

        public bool IsListRefreshing
        {
            get { return isListRefreshing; }
            set
            {
                if (isListRefreshing == value)
                {
                    return;
                }

                isListRefreshing = value;
                RaisePropertyChanged(nameof(IsListRefreshing));
            }
        }

        /// <summary>
        /// A new command is built on each get.
        /// </summary>
        public IMvxCommand RefreshListCommand => new MvxAsyncCommand(async () => await RefreshListAsync());

        private async Task RefreshListAsync()
        {
            try
            {
                Skip = 0;
                // IsListRefreshing also suppresses the busy indicator in LoadListAsync while
                // pull-to-refresh shows its own.
                IsListRefreshing = true;
                await LoadListAsync();
            }
            finally
            {
                IsListRefreshing = false;
            }
        }

        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            // Writes the field directly, bypassing the setter, so no change is raised and no
            // search is scheduled.
            keyword = string.Empty;
        }

        public void ScrollToPosition(int position)
        {
            // Negative positions are ignored, e.g. an IndexOf result of -1.
            if (position < 0)
                return;

            ScrollToPositionAction?.Invoke(new ScrollListMessageEventArgs(position));
        }

        /// <summary>
        /// Metoda pro default načítání dat do seznamu
        /// </summary>
        protected async Task LoadListAsync()
        {
            LoadingText = SharedStrings.LoadingDataText;
            // The busy indicator shows only for an unfiltered first page outside pull-to-refresh,
            // and only when InitParameters exists with IsDataRestoreRequested false; null
            // InitParameters gives null == false, which is false, so no indicator.
            if (Skip == 0 && NormalizedKeyword.IsNullOrWhiteSpace() && !IsListRefreshing)
            {
                if (InitParameters?.IsDataRestoreRequested == false)
                {
                    StartBusyActionWithDelay();
                }
            }

            // Kept local so the finally block can tell whether this load is still the current one.
            var cancellationTokenSource = new CancellationTokenSource();
            try
            {
                LoadListCancellationTokenSource?.Cancel();
                LoadListCancellationTokenSource = cancellationTokenSource;

                await LoadListAsync(Skip, cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                // A newer load replaced this one; nothing to report.
            }
            catch (Exception ex)
            {
                // Failures are logged and reported to the user; Items keeps whatever it held
                // before.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.LoadList"));

                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingData);
            }
            finally
            {
                // The empty state is refreshed even after a failed load, based on whatever Items
                // holds; a load that a newer one replaced leaves both to the newer load.
                if (LoadListCancellationTokenSource == cancellationTokenSource)
                {
                    FinishBusyAction();

                    IsListEmpty = Items.Count == 0;
                }
            }
        }

        protected abstract Task LoadListAsync(int skip, CancellationToken cancelToken);

        protected void UpdateRecordListWithLoadedRecords(int skip, ICollection<TItem> loadedRecords)
        {
            // Page 0 replaces the whole collection through the setter; later pages append to it.
            if (skip == 0)
            {
                Items = new MvxObservableCollection<TItem>(SortItems(loadedRecords));
            }
            else
            {
                Items.AddRange(SortItems(loadedRecords));
            }

            // E.g. Take 100: 100 records leave paging open for LoadNextAsync, 0 or 99 records
            // close it.
            IsListFullyLoaded = loadedRecords.Count == 0 || loadedRecords.Count < Take;
        }

        /// <summary>
        /// Identity by default; it is applied to each page separately, so an appended page is only
        /// sorted within itself.
        /// </summary>
        protected virtual IEnumerable<TItem> SortItems(IEnumerable<TItem> itemsToSort) => itemsToSort;

        /// <summary>
        /// No-op by default; UpdateItemInternal calls it after resetting Skip when the order may
        /// have changed.
        /// </summary>
        protected virtual Task ResortAsync() => Task.CompletedTask;

        protected virtual async Task SearchFilterAsync(string searchedKeyword)
        {
            // Normalizes the keyword and restarts from the first page.
            NormalizedKeyword = searchedKeyword.NormalizeForSearch();
            Skip = 0;
            await LoadListAsync();
        }


        protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EnsureNoNullValueInItems();
        }

        private void EnsureNoNullValueInItems()
        {
            // Replacing Items through the setter re-runs this check on the filtered collection,
            // which has no nulls, so it ends after one pass.
            if (Items?.Any(x => x == null) ?? false)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Null item occurred in list", $"{GetType().Name}.EnsureNoNullValueInItems"));
                Items = new MvxObservableCollection<TItem>(Items.WhereNotNull());
            }
        }

        protected void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            Skip = 0;
            // Restarts from the first page without awaiting the load.
            LoadList();
        }

        /// <summary>
        /// Nothing awaits this handler, so its exceptions are caught and logged here; actions other
        /// than CHANGE and DELETE are ignored.
        /// </summary>
        protected async void OnItemChangedMessage(ItemChangedMessage<TItem> message)
        {
            try
            {
                switch (message.Action)
                {
                    case ItemActionEnum.CHANGE:
                        await UpdateItemInternal(message.Item);
                        break;
                    case ItemActionEnum.DELETE:
                        DeleteItemInternal(message.Item);
                        break;
                }
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name} - {typeof(TItem).Name} - OnItemChangedMessage - {message.Action}"));
            }
        }

        protected async virtual Task UpdateItemInternal(TItem item)
        {
            // A null item is ignored; an existing item is matched by Guid and replaced at the same
            // index, while an unknown one is inserted at the top and always forces a resort.
            if (item == null) return;
            bool isReorderRequired = false;

            var updatedItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
            if (updatedItem != null)
            {
                var index = Items.IndexOf(updatedItem);
                // The old and new versions are compared before the old one is overwritten.
                isReorderRequired = CheckItemOrderChange(Items[index], item);
                Items[index] = item;
            }
            else
            {
                //add new item at the first position
                Items.Insert(0, item);
                isReorderRequired = true;
            }

            if (isReorderRequired)
            {
                Skip = 0;
                await ResortAsync();
            }

            // The item is looked up again because ResortAsync may have moved it, e.g. from index 5
            // to 0.
            var newItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
            int newItemIndex = Items.IndexOf(newItem);
            if (newItemIndex >= 0)
            {
                // scroll to the position only if the returning view.. it's view to which the change message was received
                await RegisterEventForProcessingAfterViewAppeared(() => { ScrollToPosition(newItemIndex); });
            }

            IsListEmpty = Items.Count == 0;
        }

        protected void DeleteItemInternal(TItem item)
        {
            // Precondition: item must be non-null, since its Guid is read; an unknown Guid changes
            // nothing except refreshing IsListEmpty.
            var deletedItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
            if (deletedItem != null)
            {
                Items.Remove(deletedItem);
            }

            IsListEmpty = Items.Count == 0;
        }

        public int GetCount()
        {
            return Items.Count;
        }

        protected override void SubscribeMessageHandlers()
        {
            SubscribeItemChangedMessage();
            // Token checks keep repeated subscription calls from registering a handler twice.
            if (OnReloadItemsMessageSubscriptionToken == null)
                OnReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);
        }

        protected virtual void SubscribeItemChangedMessage()
        {
            if (OnItemChangedMessageSubscriptionToken == null)
                OnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<TItem>>(OnItemChangedMessage);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            // Disposing and clearing each token lets a later SubscribeMessageHandlers register
            // again.
            if (OnItemChangedMessageSubscriptionToken != null)
            {
                OnItemChangedMessageSubscriptionToken.Dispose();
                OnItemChangedMessageSubscriptionToken = null;
            }

            if (OnReloadItemsMessageSubscriptionToken != null)
            {
                OnReloadItemsMessageSubscriptionToken.Dispose();
                OnReloadItemsMessageSubscriptionToken = null;
            }
        }

        /// <summary>
        /// Returning true makes UpdateItemInternal reset Skip and call ResortAsync.
        /// </summary>
        protected abstract bool CheckItemOrderChange(TItem oldItem, TItem newItem);
    }
}
