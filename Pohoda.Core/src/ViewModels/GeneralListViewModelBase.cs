/*
 * Base for paged list view models. Items holds the loaded rows, Skip counts pages of Take rows,
 * and LoadListAsync() passes Skip and a fresh cancellation token to the subclass's
 * LoadListAsync(int, CancellationToken), which, as in the filterable subclass, ends by calling
 * UpdateRecordListWithLoadedRecords. Initialization, refresh, search and reload messages set Skip
 * to 0 and load the first page, while LoadNextAsync moves on one page until a short page marks the
 * list fully loaded. Item-changed messages update or remove single rows, and updates are
 * serialized by a shared semaphore. The empty flag is recomputed after each completed load or
 * change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Logging;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.DebouncingDelay;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
	public abstract class GeneralListViewModelBase<TItem, TInitParameter> : ViewModelBase<TInitParameter>, ILoadMoreListViewModel, IEmptyListViewModel,
		ISearchableViewModel
		where TItem : IGuidSupport
		where TInitParameter : NavigationParentItemDetail, new()
	{
		private const int SearchTimeout = 350;

		public int Take = 100;

		protected MvxSubscriptionToken OnItemChangedMessageSubscriptionToken;
		protected MvxSubscriptionToken OnReloadItemsMessageSubscriptionToken;

		private static readonly SemaphoreSlim updateItemInternalSemaphoreSlim = new SemaphoreSlim(1, 1);

		private IDebouncingDelayService gridSearchLogDebouncingDelayService;
		private MvxObservableCollection<TItem> items;
		private string keyword;
		private bool isListEmpty = true;

		protected CancellationTokenSource LoadListCancellationTokenSource;
		
		private bool isListRefreshing;

		public Action<ScrollListMessageEventArgs> ScrollToPositionAction;

		public abstract ICommand ItemSelected { get; }

		protected abstract Task LoadListAsync(int skip, CancellationToken cancelToken);
		protected abstract bool CheckItemOrderChange(TItem oldItem, TItem newItem);

		public int Skip { get; set; }

		protected IDebouncingDelayService GridSearchLogDebouncingDelayService
			=> gridSearchLogDebouncingDelayService ?? (gridSearchLogDebouncingDelayService = Mvx.IoCProvider.Resolve<IDebouncingDelayService>());

		public Action DeactivateSearchAction { get; set; }

		public bool IsLoadListInProgress { get; set; }

		public bool IsListFullyLoaded { get; set; }

		public MvxObservableCollection<TItem> Items
		{
			get
			{
				// The collection is created lazily and subscribed at once, so the null check runs
				// on every change.
				if(items == null)
				{
					items = new MvxObservableCollection<TItem>();
					items.CollectionChanged += OnItemsChanged;
				}

				return items;
			}

			set
			{
				// The handler is detached from the discarded collection so its later changes no
				// longer reach this view model.
				if(items != null)
				{
					items.CollectionChanged -= OnItemsChanged;
				}

				items = value;

				if(items != null)
				{
					items.CollectionChanged += OnItemsChanged;
				}

				// Replacing the collection raises no CollectionChanged of its own, so a Reset is
				// passed in by hand to run the null check on the new contents.
				OnItemsChanged(items, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				RaisePropertyChanged(() => Items);
			}
		}

		public string Keyword
		{
			get { return keyword; }

			set
			{
				if(keyword == value)
				{
					return;
				}

				keyword = value;
				RaisePropertyChanged(() => Keyword);
				// The delayed search reads Keyword when it fires, not the value captured here, so
				// it uses the latest text.
				DebouncingDelayService.DoWithDelay(SearchTimeout, () => { return SearchFilterAsync(Keyword); });
			}
		}

		protected string NormalizedKeyword { get; set; }

		public string SearchKeyword => NormalizedKeyword;

		public bool IsListEmpty
		{
			get { return isListEmpty; }
			set
			{
				if(isListEmpty == value)
				{
					return;
				}

				isListEmpty = value;
				RaisePropertyChanged(() => IsListEmpty);
				RaisePropertyChanged(() => IsListEmptyNegative);
			}
		}

		public bool IsListEmptyNegative => !IsListEmpty;

		public virtual string GridIsEmptyText => SharedStrings.ListNoItems;

		public bool IsListRefreshing
		{
			get { return isListRefreshing; }
			set
			{
				if(isListRefreshing == value)
				{
					return;
				}

				isListRefreshing = value;
				RaisePropertyChanged(() => IsListRefreshing);
			}
		}

		public IMvxCommand RefreshListCommand => new MvxAsyncCommand(RefreshListAsync);

		public override void Prepare(TInitParameter parameters)
		{
			base.Prepare(parameters);
			// The backing field is set directly, so no property change and no search are
			// triggered.
			keyword = string.Empty;
		}

		public void ScrollToPosition(int position)
		{
			// Negative positions, such as the -1 that IndexOf returns, are ignored.
			if(position < 0)
			{
				return;
			}

			ScrollToPositionAction?.Invoke(new ScrollListMessageEventArgs(position));
		}

		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();
			Skip = 0;
			await LoadListAsync();
		}

		public async Task LoadNextAsync()
		{
			if(IsListFullyLoaded)
			{
				return;
			}

			// Skip counts pages, not rows.
			Skip++;
			await LoadListAsync();
		}

		public async Task LoadListWithBusyActionAsync()
		{
			Skip = 0;
			await LoadListAsync();
		}

		protected async void LoadList()
		{
			await LoadListAsync();
		}

		private async Task RefreshListAsync()
		{
			try
			{
				Skip = 0;
				IsListRefreshing = true;
				await LoadListAsync();
			}
			finally
			{
				IsListRefreshing = false;
			}
		}

		protected async Task LoadListAsync()
		{
			LoadingText = SharedStrings.LoadingDataText;
			IsLoadListInProgress = true;
			// The busy indicator is shown only for a first-page load into an empty list with no
			// search keyword and no pull-to-refresh. It also needs InitParameters to be a
			// DetailViewModelInitParameterBase with IsDataRestoreRequested false, because any
			// other parameter type yields true through ?? and skips it.
			if(Skip == 0 && IsListEmpty && NormalizedKeyword.IsNullOrWhiteSpace() && !IsListRefreshing && !((this.InitParameters as DetailViewModelInitParameterBase)?.IsDataRestoreRequested ?? true))
			{
				BusyActionActivatorService.StartBusyActionWithDelay();
			}

			var cancellationTokenSource = new CancellationTokenSource();
			try
			{
				// The previous load is cancelled before this one takes ownership, so its late
				// results can be told apart in finally.
				LoadListCancellationTokenSource?.Cancel();
				LoadListCancellationTokenSource = cancellationTokenSource;
				// Cancellation of this load is swallowed silently, while any other failure is
				// logged and shown to the user as an alert.
				await LoadListAsync(Skip, cancellationTokenSource.Token);
			}
			catch(OperationCanceledException) when(cancellationTokenSource.IsCancellationRequested)
			{
			}
			catch(Exception e)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create(e, GetType().Name + ".LoadList"));
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingData);
			}
			finally
			{
				// A superseded load leaves the flags alone, because the newer load will set them
				// when it finishes.
				if(LoadListCancellationTokenSource == cancellationTokenSource)
				{
					IsLoadListInProgress = false;
					BusyActionActivatorService.FinishBusyAction();

					// This is set after every load that was not superseded, including failed ones,
					// so the empty state matches whatever is left in Items.
					IsListEmpty = Items.Count == 0;
				}
			}
		}

		protected void UpdateRecordListWithLoadedRecords(int skip, ICollection<TItem> loadedRecords)
		{
			// Page 0 replaces the whole collection through the setter, which resubscribes and
			// checks for nulls, while later pages are appended.
			if(skip == 0)
			{
				Items = new MvxObservableCollection<TItem>(SortItems(loadedRecords));
			}
			else
			{
				Items.AddRange(SortItems(loadedRecords));
			}

			// With Take 100, a page of 100 rows leaves more to load, and a page of 37 or 0 rows
			// marks the list fully loaded.
			IsListFullyLoaded = loadedRecords.Count == 0 || loadedRecords.Count < Take;
		}

		protected virtual IEnumerable<TItem> SortItems(IEnumerable<TItem> itemsToSort)
		{
			return itemsToSort;
		}

		protected virtual Task ResortAsync()
		{
			return Task.CompletedTask;
		}

		protected virtual async Task SearchFilterAsync(string searchedKeyword)
		{
			// The normalized text is what loads read as the search term, and it is also exposed
			// through SearchKeyword.
			NormalizedKeyword = searchedKeyword.NormalizeForSearch();
			Skip = 0;
			// Usage logging is debounced on its own service with GridSearchDelay, separately from
			// the keyword debounce.
			GridSearchLogDebouncingDelayService.DoWithDelay(DelayConstants.GridSearchDelay, LogGridSearchUsed);
			await LoadListAsync();
		}

		private void LogGridSearchUsed()
		{
			LogProvider.EventLog.LogEvent(LoggedEvent
				.CreateWithIdentification("GridFilterUsed_Search")
				.WithEventProperty("AgendaType", typeof(TItem).Name));
		}

		protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			EnsureNoNullValueInItems();
		}

		private void EnsureNoNullValueInItems()
		{
			var list = Items;
			// A null triggers a filtered copy through the setter. The setter's Reset runs this
			// check again, which then finds no null and stops.
			if(list?.Any(x => x == null) ?? false)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create("Null item occurred in list", base.GetType().Name + ".EnsureNoNullValueInItems"));
				Items = new MvxObservableCollection<TItem>(Items.WhereNotNull());
			}
		}

		protected void OnReloadItemsMessage(ReloadItemsMessage message)
		{
			Skip = 0;
			LoadList();
		}

		protected async void OnItemChangedMessage(ItemChangedMessage<TItem> message)
		{
			try
			{
				// Actions other than CHANGE and DELETE are ignored. The method is async void, so
				// exceptions are caught and logged here rather than escaping.
				switch(message.Action)
				{
					case ItemActionEnum.CHANGE:
						await UpdateItemInList(message.Item);
						break;
					case ItemActionEnum.DELETE:
						DeleteItemInternal(message.Item);
						break;
				}
			}
			catch(Exception e)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name} - {typeof(TItem).Name} - {nameof(OnItemChangedMessage)} - " +
				                                                    $"{message.Action}"));
			}
		}

		protected virtual async Task UpdateItemInternal(TItem item)
		{
			if(item == null)
			{
				return;
			}

			// Extra grid data is loaded before the item is placed in the list.
			LoadAdditionalDataForGrid(new List<TItem> { item });
			var posChanged = false;
			var itemFromList = Items.FirstOrDefault(x => x.Guid == item.Guid);
			if(itemFromList != null)
			{
				var updatedItemIndex = Items.IndexOf(itemFromList);
				// The old and new versions are compared before the replacement so the subclass can
				// decide whether the sort position may change.
				posChanged = CheckItemOrderChange(Items[updatedItemIndex], item);
				Items[updatedItemIndex] = item;
			}
			else
			{
				// An item not yet in the list is inserted at the top and always counts as a
				// position change.
				Items.Insert(0, item);
				posChanged = true;
			}

			if(posChanged)
			{
				Skip = 0;
				await ResortAsync();
			}

			// The index is looked up again because resorting may have moved the item. The captured
			// index is then scrolled to once the view has appeared.
			var newItem = Items.FirstOrDefault(x => x.Guid == item.Guid);
			var newItemIndex = Items.IndexOf(newItem);
			if(newItemIndex >= 0)
			{
				await RegisterEventForProcessingAfterViewAppeared(() =>
				{
					ScrollToPosition(newItemIndex);
				});
			}

			IsListEmpty = Items.Count == 0;
		}

		protected virtual void LoadAdditionalDataForGrid(List<TItem> itemList)
		{

		}

		protected async void DeleteItemInternal(TItem item)
		{
			var foundItem = Items.FirstOrDefault(x => x.Guid == item?.Guid);
			if(foundItem != null)
			{
				await RegisterEventForProcessingAfterViewAppeared(() =>
				{
					Items.Remove(foundItem);
				});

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

			// Token null checks keep repeated subscribe calls from creating duplicate
			// subscriptions.
			if(OnReloadItemsMessageSubscriptionToken == null)
			{
				OnReloadItemsMessageSubscriptionToken =
					Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);
			}
		}

		protected virtual void SubscribeItemChangedMessage()
		{
			if(OnItemChangedMessageSubscriptionToken == null)
			{
				OnItemChangedMessageSubscriptionToken =
					Messenger.Subscribe<ItemChangedMessage<TItem>>(OnItemChangedMessage);
			}
		}

		protected override void UnsubscribeMessageHandlers()
		{
			// Disposing a token ends its subscription, and nulling it lets
			// SubscribeMessageHandlers subscribe again later.
			if(OnItemChangedMessageSubscriptionToken != null)
			{
				OnItemChangedMessageSubscriptionToken.Dispose();
				OnItemChangedMessageSubscriptionToken = null;
			}

			if(OnReloadItemsMessageSubscriptionToken != null)
			{
				OnReloadItemsMessageSubscriptionToken.Dispose();
				OnReloadItemsMessageSubscriptionToken = null;
			}
		}

		private async Task UpdateItemInList(TItem item)
		{
			// Concurrent change messages are applied one at a time. The release in finally keeps a
			// failing update from blocking later ones.
			await updateItemInternalSemaphoreSlim.WaitAsync();

			try
			{
				await UpdateItemInternal(item);
			}
			finally
			{
				updateItemInternalSemaphoreSlim.Release();
			}
		}
	}
}
