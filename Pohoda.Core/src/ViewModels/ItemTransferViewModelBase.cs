/*
 * Drives a paged, searchable list of rows that the user picks to transfer into a document, and
 * keeps the picked rows apart from the loaded search results. `LoadListAsync` clears the caches
 * when it loads the first page, writes the paging values into `FilterModel` and asks the subclass
 * for rows through `GetGridData`. If a search returns exactly one row, that row may be picked
 * automatically; otherwise the rows are cached and `Items` is rebuilt by merging `SelectedItemMap`
 * with the cached results. The state shared across these steps is the selected-item map, the
 * searched-item caches and a flag that marks the section-info cache as stale. Messenger
 * subscriptions reload the list when the warehouse changes and reprice the rows when the selling
 * price changes.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Attributes;
using Pohoda.Core.Components.SellingPrices;
using Pohoda.Core.Components.Warehouses;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.CameraScanner;
using Pohoda.Core.Services.ItemTemplatePriceServices;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// Rows are keyed by their `Guid` throughout: in the selected map, the searched-id set,
    /// deduplication and scroll lookup.
    /// </summary>
    public abstract class ItemTransferViewModelBase<TEntity, TGridRowViewModel, TFilterModel>
        : GeneralListViewModelBase<TGridRowViewModel, NavigationParentItemDetail>, IItemTransferViewModel<TGridRowViewModel>
        where TEntity : IGuidSupport
        where TGridRowViewModel : class, ITransferGridRowViewModel<TEntity>
        where TFilterModel : class, IWarehouseNavigationSupportAgendaFilterModel
    {
        #region Field

        /// <summary>
        /// Holds every row loaded since the last first-page load, across pages, so the same Guid
        /// can appear more than once until `UpdateListOrderingAndGrouping` deduplicates it.
        /// </summary>
        private readonly List<TGridRowViewModel> currentSearchedItems = new List<TGridRowViewModel>();

        //do not update the SelectedItemMap inside the loop, it will cause System.InvalidOperationException collection modified exception
        protected readonly Dictionary<Guid, TGridRowViewModel> SelectedItemMap = new Dictionary<Guid, TGridRowViewModel>();
        /// <summary>
        /// Guids of all rows loaded since the last first-page load, read by
        /// `IsItemInSelectedItemGroup`.
        /// </summary>
        private readonly HashSet<Guid> currentSearchedItemIds = new HashSet<Guid>();

        /// <summary>
        /// Orders the selected rows that are shown ahead of the search results when no keyword is
        /// set.
        /// </summary>
        private readonly IComparer<TGridRowViewModel> selectedRowComparer = new SelectedRowComparer<TGridRowViewModel, TEntity>();

        /// <summary>
        /// A null token means not subscribed; the subscribe methods test for null to avoid
        /// subscribing twice.
        /// </summary>
        private MvxSubscriptionToken onSellingPriceChangedMvxSubscriptionToken;
        private MvxSubscriptionToken onWarehouseChangedMvxSubscriptionToken;

        /// <summary>
        /// `IsPurchasePriceVisible` is true only for these document types.
        /// </summary>
        private readonly HashSet<Type> documentTypesForAddingStorageQuantity = new()
        {
            typeof(ExpenseCashTransaction),
            typeof(ReceivedInvoice),
        };

        /// <summary>
        /// Set when the selection changes or a first page starts loading; the next load clears the
        /// section-info cache and resets it.
        /// </summary>
        private bool shouldClearListSectionInfoCacheWhenLoadingList;

        /// <summary>
        /// Set after an automatic selection so that the next list rebuild scrolls to that row, then
        /// cleared.
        /// </summary>
        protected Guid? AutomaticallySelectedItemGuid;

        #endregion Field

        #region Protected property

        protected abstract Type WarehouseFilterViewModelType { get; }

        protected abstract Func<TGridRowViewModel, string> ItemDescriptionFunc { get; }

        /// <summary>
        /// `LoadListAsync` sets the disable flag after every load, and only a load with skip 0
        /// clears it, so only the first page of a keyword search can pick a row automatically.
        /// </summary>
        protected bool CanAutomaticallySelectSearchedItem => !Keyword.IsNullOrWhiteSpace() && !IsSearchedItemAutomaticSelectionDisabled;

        protected bool IsSearchedItemAutomaticSelectionDisabled { get; set; }

        #endregion Protected property

        #region Public property

        private IWarehouseNavigation<TFilterModel> warehouseNavigation;
        /// <summary>
        /// Resolved from the IoC container on first access and reused afterwards; the other lazily
        /// resolved services below follow the same pattern.
        /// </summary>
        public IWarehouseNavigation<TFilterModel> WarehouseNavigation => warehouseNavigation ??= Mvx.IoCProvider.Resolve<IWarehouseNavigation<TFilterModel>>();

        //IPickerViewModel
        private ISellingPricePicker sellingPricePicker;
        public ISellingPricePicker SellingPricePicker => sellingPricePicker ??= Mvx.IoCProvider.Resolve<ISellingPricePicker>();

        private TFilterModel filterModel;
        /// <summary>
        /// `ClearCurrentFilterModel` resets the field, so the next access fetches the model again
        /// from `FilterViewModelService`.
        /// </summary>
        public TFilterModel FilterModel => filterModel ??= Mvx.IoCProvider.Resolve<FilterViewModelService>().GetAgendaFilterModelByAgendaType<TFilterModel>();

        //ICameraScannerSupportViewModel
        public bool IsShowCameraScannerButtonVisible => App.Session.DeviceSettings.IsCameraScannerAllowed;

        private ICameraScannerService cameraScannerService;
        public ICameraScannerService CameraScannerService => cameraScannerService ??= Mvx.IoCProvider.Resolve<ICameraScannerService>();

        private ItemTemplateTransferQuantityCalculationProvider itemTemplateTransferQuantityCalculationProvider;
        protected ItemTemplateTransferQuantityCalculationProvider ItemTemplateTransferQuantityCalculationProvider => itemTemplateTransferQuantityCalculationProvider ??= Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>();

        private ItemTemplatePriceForDocumentResolver itemTemplatePriceForDocumentResolver;
        protected ItemTemplatePriceForDocumentResolver ItemTemplatePriceForDocumentResolver => itemTemplatePriceForDocumentResolver ??= Mvx.IoCProvider.Resolve<ItemTemplatePriceForDocumentResolver>();

        public bool IsPurchasePriceVisible => documentTypesForAddingStorageQuantity.Contains(DocumentType);

        private Type documentType;
        /// <summary>
        /// Built from the type name passed in the init parameters; `IsPurchasePriceVisible`
        /// compares it against `documentTypesForAddingStorageQuantity`.
        /// </summary>
        protected Type DocumentType => documentType ??= Type.GetType(InitParameters.DocumentTypeAssemblyQualifiedName);

        /// <summary>
        /// A new command instance is created on every read of this property.
        /// </summary>
        public IMvxAsyncCommand ShowCameraScannerCommand => new MvxAsyncCommand(async () => await CameraScannerService.ShowCameraScanner(this));

        private ITransferListSectionInfoProvider<TGridRowViewModel> listSectionInfoProvider;
        /// <summary>
        /// The resolved provider is bound to this view model before it is cached.
        /// </summary>
        public ITransferListSectionInfoProvider<TGridRowViewModel> ListSectionInfoProvider => listSectionInfoProvider ??= Mvx.IoCProvider.Resolve<ITransferListSectionInfoProvider<TGridRowViewModel>>().WithViewModel(this);

        #endregion Public property

        #region ListViewBehaviourBase
        /// <summary>
        /// Sealed so that every manual tap reaches `ItemSelectedAction` with
        /// `isFromAutomaticSelection` left false.
        /// </summary>
        public sealed override ICommand ItemSelected => new MvxAsyncCommand<TGridRowViewModel>(async item => await ItemSelectedAction(item));

        protected abstract Task ItemSelectedAction(TGridRowViewModel item, bool isFromAutomaticSelection = false);

        #endregion ListViewBehaviourBase

        #region Public abstract command

        public abstract ICommand ConfirmCommand { get; }

        #endregion Public abstract command

        #region Command

        /// <summary>
        /// The warehouse subscription is dropped while the filter screen is open, so a
        /// warehouse-changed message in that time cannot start its own reload. Only an OK result
        /// reloads, and the subscription is restored afterwards in every case.
        /// </summary>
        public async void NavigateToWarehouseFilter()
        {
            UnsubscribeWarehouseChangedSubscriptionToken();

            var result = await NavigationService.Navigate<CommonOperationResult>(WarehouseFilterViewModelType);

            if (result?.IsOk == true)
                await Reload();

            SubscribeWarehouseChangedSubscriptionToken();
        }
        #endregion Command

        #region Abstract function

        protected abstract Task<List<TGridRowViewModel>> GetGridData(CancellationToken token);

        protected abstract bool ShouldSelectItemBySpecifiedCondition(TGridRowViewModel item);
        protected abstract bool CanTransferAutomaticallySelectedItem(TGridRowViewModel item);

        protected abstract void UpdateItemPriceBySellingPrice(TGridRowViewModel row, Currency currency, List<ItemTemplateSellingPrice> itemTemplateSellingPriceList);

        #endregion Abstract function

        #region Private function

        /// <summary>
        /// Resetting `Skip` to 0 makes the load take the first-page path, which clears the
        /// searched-item caches.
        /// </summary>
        private async Task Reload()
        {
            ClearCurrentFilterModel();
            Skip = 0;
            await LoadListAsync().ConfigureAwait(true);
        }

        public void ClearCurrentFilterModel() => filterModel = null;

        /// <summary>
        /// When a row is picked automatically, the keyword is cleared and the loaded rows are
        /// neither cached nor shown. The `finally` block disables automatic selection even when
        /// loading throws, so later pages never pick a row automatically.
        /// </summary>
        protected sealed override async Task LoadListAsync(int skip, CancellationToken cancelToken)
        {
            try
            {
                // Runs before the subclass query, so results from an earlier search are not merged
                // with the new first page.
                ClearCachedValuesIfSkipSetToZero(skip);

                SetPagingInfoToFilterModel(skip);
                List<TGridRowViewModel> gridRowViewModels = await GetGridData(cancelToken).ConfigureAwait(true);

                if (await WasItemAutomaticallySelected(gridRowViewModels).ConfigureAwait(true))
                {
                    Keyword = string.Empty;
                    return;
                }

                CacheLoadedItems(gridRowViewModels);
                await UpdateItems(skip, gridRowViewModels).ConfigureAwait(true);
            }
            finally
            {
                IsSearchedItemAutomaticSelectionDisabled = true;
            }
        }

        /// <summary>
        /// With skip 0 this starts a fresh search state and re-enables automatic selection. The
        /// section cache is also cleared on later pages if the selection changed since the last
        /// load.
        /// </summary>
        protected void ClearCachedValuesIfSkipSetToZero(int skip)
        {
            if (skip == 0)
            {
                currentSearchedItemIds.Clear();
                currentSearchedItems.Clear();

                shouldClearListSectionInfoCacheWhenLoadingList = true;
                IsSearchedItemAutomaticSelectionDisabled = false;
            }

            if (shouldClearListSectionInfoCacheWhenLoadingList)
            {
                ClearListSectionInfoCache();
            }
        }

        private void ClearListSectionInfoCache()
        {
            ListSectionInfoProvider.ClearCache();
            shouldClearListSectionInfoCacheWhenLoadingList = false;
        }

        private void SetPagingInfoToFilterModel(int skip)
        {
            // Here `skip` is a page index, not a row count: skip 2 with `Take` 20 gives
            // `SkipCount` 40 and `TakeCount` 20.
            FilterModel.PagingInfo.SkipCount = skip * Take;
            FilterModel.PagingInfo.TakeCount = Take;
        }

        private async Task<bool> WasItemAutomaticallySelected(ICollection<TGridRowViewModel> items)
        {
            var wasItemAutomaticallySelected = false;

            if (CanAutomaticallySelectSearchedItem)
                wasItemAutomaticallySelected = await SelectItemWhenOnlyOneInSearchResults(items).ConfigureAwait(true);

            return wasItemAutomaticallySelected;
        }

        /// <summary>
        /// Acts only on exactly one result; zero or several results just notify the camera service
        /// and return false. Prices are applied before selecting, so the row carries its selling
        /// price when it is selected. Returns true only when the subclass condition lets the row be
        /// selected.
        /// </summary>
        protected async Task<bool> SelectItemWhenOnlyOneInSearchResults(ICollection<TGridRowViewModel> searchedItems)
        {
            int searchedRowCount = searchedItems.Count;
            // Read before any selection runs; it decides whether the toast texts include the item
            // name.
            bool isCameraCurrentlyShown = CameraScannerService.IsCameraCurrentlyShown;

            if (searchedRowCount == 0)
            {
                CameraScannerService.HandleCameraScannerWhenNoItemFound(this);

                return false;
            }

            if (searchedRowCount > 1)
            {
                CameraScannerService.HandleCameraScannerWhenMultipleItemsFound();

                return false;
            }

            await UpdateItemPriceBySellingPrice(SellingPricePicker.SelectedSellingPrice?.Guid, searchedItems).ConfigureAwait(true);

            TGridRowViewModel searchedRow = searchedItems.First();
            if (ShouldSelectItemBySpecifiedCondition(searchedRow))
            {
                // An already selected row is updated through the instance stored in the map, not
                // the freshly loaded copy, so its existing quantity is kept.
                if (SelectedItemMap.TryGetValue(searchedRow.Guid, out TGridRowViewModel selectedRow))
                    await ItemAlreadySelectedAddQuantity(selectedRow, isCameraCurrentlyShown);
                else
                    await SelectItem(searchedRow, isCameraCurrentlyShown);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Detects an increment by comparing the transferred quantity before and after
        /// `ItemSelectedAction`. For example, 2 becoming 3 gives 1, which is greater than 0, so the
        /// incremented toast is shown; 2 staying 2 shows the not-incremented toast. The same flag
        /// is passed to the scanner feedback.
        /// </summary>
        private async Task ItemAlreadySelectedAddQuantity(TGridRowViewModel row, bool isCameraCurrentlyShown)
        {
            decimal originalTransferredQuantity = row.TransferredQuantity;
            await ItemSelectedAction(row, true);

            decimal quantityIncremented = row.TransferredQuantity - originalTransferredQuantity;
            string toastMessageWhenQuantityNotIncremented = isCameraCurrentlyShown
                ? string.Format(SharedStrings.ItemAlreadySelectedQuantityWithoutIncrementedWithName, ItemDescriptionFunc.Invoke(row))
                : SharedStrings.ItemAlreadySelectedQuantityWithoutIncremented;

            string toastMessageWhenQuantityIncremented = isCameraCurrentlyShown
                ? string.Format(SharedStrings.ItemAlreadySelectedQuantityIncrementedWithName, ItemDescriptionFunc.Invoke(row))
                : SharedStrings.ItemAlreadySelectedQuantityIncremented;

            bool didQuantityIncrement = quantityIncremented > 0;
            string toastMessage = didQuantityIncrement
                ? toastMessageWhenQuantityIncremented
                : toastMessageWhenQuantityNotIncremented;

            UserInteractionService.ShowToast(toastMessage);
            CameraScannerService.PlayBeepOrErrorWhenCameraScannerShown(didQuantityIncrement);

            AutomaticallySelectedItemGuid = row.Guid;
        }

        /// <summary>
        /// After selecting, the subclass reports whether enough quantity can be transferred. That
        /// result picks the toast, sets or clears the row's error message and drives the scanner
        /// feedback.
        /// </summary>
        private async Task SelectItem(TGridRowViewModel item, bool isCameraCurrentlyShown)
        {
            await ItemSelectedAction(item, true);

            bool hasEnoughTransferableQuantity = CanTransferAutomaticallySelectedItem(item);

            string toastMessageWhenCanTransfer = isCameraCurrentlyShown
                ? string.Format(SharedStrings.ItemTemplateAutomaticallySelectedWithName, ItemDescriptionFunc.Invoke(item))
                : SharedStrings.ItemAutomaticallySelected;

            string toastMessageWhenCannotTransfer = isCameraCurrentlyShown
                ? string.Format(SharedStrings.ItemTemplateTransferInsufficientStockQuantityWithName, ItemDescriptionFunc.Invoke(item))
                : SharedStrings.ItemTemplateTransferInsufficientStockQuantity;

            UserInteractionService.ShowToast(hasEnoughTransferableQuantity ? toastMessageWhenCanTransfer : toastMessageWhenCannotTransfer);

            item.ErrorMessage = hasEnoughTransferableQuantity ? null : SharedStrings.ItemTemplateTransferInsufficientStockQuantity;
            CameraScannerService.PlayBeepOrErrorWhenCameraScannerShown(hasEnoughTransferableQuantity);

            // `Title` is raised because the selection has just changed.
            await RaisePropertyChanged(nameof(Title)).ConfigureAwait(true);
            AutomaticallySelectedItemGuid = item.Guid;
        }

        /// <summary>
        /// Not called when a row was picked automatically, so that search result is not added to
        /// the caches.
        /// </summary>
        private void CacheLoadedItems(IReadOnlyCollection<TGridRowViewModel> items)
        {
            currentSearchedItemIds.UnionWith(items.Select(x => x.Guid));
            currentSearchedItems.AddRange(items);
        }

        /// <summary>
        /// The list is rebuilt before pricing, and only the newly loaded rows are repriced here.
        /// </summary>
        private async Task UpdateItems(int skip, ICollection<TGridRowViewModel> items)
        {
            UpdateRecordListWithLoadedRecords(skip, items);

            UpdateListOrderingAndGrouping();

            await UpdateItemPriceBySellingPrice(SellingPricePicker.SelectedSellingPrice?.Guid, items).ConfigureAwait(true);
        }

        /// <summary>
        /// With a keyword set, this only clears the keyword and deactivates search. Without one, it
        /// also clears the section cache and rebuilds the list directly.
        /// </summary>
        protected void RefreshListSearchOrderingAndGrouping()
        {
            if (!Keyword.IsNullOrEmpty())
            {
                Keyword = string.Empty;
                DeactivateSearchAction?.Invoke();
            }
            else
            {
                DeactivateSearchAction?.Invoke();
                ClearListSectionInfoCache();
                UpdateListOrderingAndGrouping();
            }
        }

        /// <summary>
        /// Without a keyword, the selected rows come first in comparer order, followed by the
        /// sorted search results. With a keyword, the search order is kept, each result that is
        /// also selected is swapped for its selected instance, and the other selected rows are
        /// appended. Both branches then drop repeated Guids.
        /// </summary>
        protected void UpdateListOrderingAndGrouping()
        {
            IEnumerable<TGridRowViewModel> orderedRecordList;

            //AVOID DUPLICATION WHEN USER DELETES SELECTED ITEMS WHICH DIDN'T PASS THE FILTER
            var searchList = SortItems(currentSearchedItems)
                                     .Distinct(x => x.Guid)
                                     .ToDictionary(x => x.Guid);

            if (NormalizedKeyword.IsNullOrWhiteSpace())
                orderedRecordList = SelectedItemMap.OrderBy(i => i.Value, selectedRowComparer).Concat(searchList)
                                                   .Distinct(i => i.Value.Guid)
                                                   .Select(x => x.Value);
            else
            {
                // Example: with A and C selected and results B and C, the sequence B, C (the
                // selected instance), A, C is built before the repeated C is removed.
                var searchListWithoutSelectedItems = searchList.Select(x => x.Value).ToList();
                for (int i = 0; i < searchListWithoutSelectedItems.Count; i++)
                {
                    var searchedItem = searchListWithoutSelectedItems[i];
                    var selectedItem = SelectedItemMap.GetValueOrDefault(searchedItem.Guid);

                    if (selectedItem != null)
                    {
                        searchListWithoutSelectedItems[i] = selectedItem;
                    }
                }

                orderedRecordList = searchListWithoutSelectedItems.Concat(SelectedItemMap.Values)
                                                                  .Distinct(i => i.Guid);
            }

            // Replaces the whole collection rather than editing it in place.
            Items = new MvxObservableCollection<TGridRowViewModel>(orderedRecordList);

            // The target is cleared after scrolling, so later rebuilds do not scroll again.
            if (!AutomaticallySelectedItemGuid.HasValue)
                return;

            //find newly added item in the new order and scroll to it
            var item = Items.FirstOrDefault(x => x.Guid == AutomaticallySelectedItemGuid);
            int index = Items.IndexOf(item);

            ScrollToPosition(index);
            AutomaticallySelectedItemGuid = null;
        }

        /// <summary>
        /// Defaults to the current `Items`. It does nothing without a selling price id, without
        /// rows, or when the picker offers no prices. It loads the price entries for that selling
        /// price once and passes the same list to the subclass for each row.
        /// </summary>
        protected async Task UpdateItemPriceBySellingPrice(Guid? id, ICollection<TGridRowViewModel> items = null)
        {
            items ??= Items;

            if (id == null || items.Count == 0 || SellingPricePicker.SellingPrices.Count == 0)
                return;
            
            List<ItemTemplateSellingPrice> itemTemplateSellingPriceList = await Mvx.IoCProvider.Resolve<ItemTemplateSellingPriceService>()
                                                                                                .GetItemTemplateSellingPricesBySellingPriceGuidAsync((Guid)id).ConfigureAwait(true);

            // Stays null when the selected price has no currency or the session has no matching
            // currency.
            Currency selectedCurrency = null;

            if (SellingPricePicker.SelectedSellingPrice?.CurrencyGuid != null)
                selectedCurrency = App.Session.Currencies.Find(x => x.Guid == SellingPricePicker.SelectedSellingPrice.CurrencyGuid);

            foreach (var item in items)
                UpdateItemPriceBySellingPrice(item, selectedCurrency, itemTemplateSellingPriceList);
        }

        /// <summary>
        /// Writing by Guid means that selecting the same item again replaces the earlier instance
        /// instead of adding a second one.
        /// </summary>
        public void AddSelectedItem(TGridRowViewModel item)
        {
            SelectedItemMap[item.Guid] = item;

            // Selection changes alter the grouping, so the next load must rebuild the section
            // info.
            shouldClearListSectionInfoCacheWhenLoadingList = true;
            RaisePropertyChanged(nameof(Title));
        }

        public void RemoveSelectedItem(TGridRowViewModel item)
        {
            SelectedItemMap.Remove(item.Guid);

            shouldClearListSectionInfoCacheWhenLoadingList = true;
            RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// True for a selected row when no keyword is set, since all selected rows lead the list
        /// then. With a keyword, it is true only for selected rows missing from the loaded results,
        /// because those are the ones appended after the results.
        /// </summary>
        public bool IsItemInSelectedItemGroup(TGridRowViewModel item) => SelectedItemMap.ContainsKey(item.Guid)
                                                                         && (NormalizedKeyword.IsNullOrWhiteSpace()
                                                                            || !currentSearchedItemIds.Contains(item.Guid));
        #endregion Private function

        #region Messenger
        /// <summary>
        /// The null check makes repeated calls harmless; `NavigateToWarehouseFilter` and
        /// `SubscribeMessageHandlers` both call this.
        /// </summary>
        private void SubscribeWarehouseChangedSubscriptionToken()
        {
            onWarehouseChangedMvxSubscriptionToken ??= Messenger
                .Subscribe<WarehouseChangedMessage>
                (async _ => await Reload().ConfigureAwait(true));
        }

        /// <summary>
        /// The token is reset to null so that a later subscribe call creates a new subscription.
        /// </summary>
        protected void UnsubscribeWarehouseChangedSubscriptionToken()
        {
            onWarehouseChangedMvxSubscriptionToken?.Dispose();
            onWarehouseChangedMvxSubscriptionToken = null;
        }

        /// <summary>
        /// The warehouse subscription is restored on every call, while the selling-price
        /// subscription is created only if its token is null.
        /// </summary>
        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            SubscribeWarehouseChangedSubscriptionToken();

            bool messageHandlersAlreadySubscribed = onSellingPriceChangedMvxSubscriptionToken != null;
            if (messageHandlersAlreadySubscribed)
                return;

            onSellingPriceChangedMvxSubscriptionToken = Messenger.Subscribe<SellingPriceChangedMessage>
            (async message => await UpdateItemPriceBySellingPrice(message.SelectedSellingPrice.Guid).ConfigureAwait(true));
        }

        /// <summary>
        /// Both tokens are disposed and reset to null, so a later `SubscribeMessageHandlers` call
        /// subscribes again.
        /// </summary>
        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            UnsubscribeWarehouseChangedSubscriptionToken();

            onSellingPriceChangedMvxSubscriptionToken?.Dispose();
            onSellingPriceChangedMvxSubscriptionToken = null;
        }
        #endregion Messenger
    }
}
