/*
 * Drives a picker that lists registration numbers of item templates so they can be transferred
 * into a parent document. Grid rows come from RegistrationNumberTransferService. When a parent
 * item template is given, a synthetic row with an empty Guid stands for its stock without a
 * registration number. Earlier selections are restored from NavigationStaticCache. Available
 * quantities are lowered by a cache of quantities already transferred and raised by the quantity
 * of the item being edited. Confirm validates and rounds the selection, then publishes a
 * RegistrationNumberTransferMessage for ParentGuid. Close publishes the same message with an empty
 * list. The empty row's availability is recomputed after every load and every selection change.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Warehouse;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    /// <summary>
    /// Uses RegistrationNumberTransferGridRow data, row view models wrapping it, and a
    /// RegistrationNumberTransferAgendaFilterModel for filtering.
    /// </summary>
    public class ItemTemplateRegistrationNumberTransferViewModel : ItemTransferViewModelBase<RegistrationNumberTransferGridRow, ItemTemplateRegistrationNumberTransferGridRowViewModel, RegistrationNumberTransferAgendaFilterModel>
    {
        #region Members

        /// <summary>
        /// Backing field for the lazily resolved RegistrationNumberCalculationService property;
        /// null until that property is first read.
        /// </summary>
        private RegistrationNumberCalculationService registrationNumberCalculationService;
        /// <summary>
        /// Selections handed over through NavigationStaticCache in Prepare, keyed by row Guid;
        /// applied once by HandleTransferredData and then set back to null.
        /// </summary>
        private Dictionary<Guid, TransferredRegistrationNumberInfo> transferData;
        /// <summary>
        /// Synthetic row with Guid.Empty for the parent item template; created only when ParentGuid
        /// is not empty, and kept across reloads.
        /// </summary>
        private ItemTemplateRegistrationNumberTransferGridRowViewModel emptyRegistrationNumber;
        /// <summary>
        /// Starts as the item template's AvailableQuantityOnDeviceForUse (0 when null). It is
        /// lowered by cached transferred quantities, raised by the original item quantity, and is
        /// the base for the empty row's availability.
        /// </summary>
        private decimal itemTemplateAvailableQuantity;

        #endregion Members

        #region Properties

        protected override Func<ItemTemplateRegistrationNumberTransferGridRowViewModel, string> ItemDescriptionFunc => vm => vm.Data.Name;

        protected override Type WarehouseFilterViewModelType => typeof(ItemTemplateRegistrationNumberTransferWarehouseFilterViewModel);

        public RegistrationNumberCalculationService RegistrationNumberCalculationService
            => registrationNumberCalculationService ?? (registrationNumberCalculationService = MvvmCross.Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>());

        /// <summary>
        /// With three rows selected, this shows the ItemTemplatePickerCount format filled with 3;
        /// with none, it shows the plain transfer title.
        /// </summary>
        public override string Title
        {
            get
            {
                if (SelectedItemMap.Count != 0)
                {
                    return string.Format(SharedStrings.ItemTemplatePickerCount, SelectedItemMap.Count);
                }
                else
                {
                    return SharedStrings.RegistrationNumberTransferTitle;
                }
            }
        }

        /// <summary>
        /// A new command instance is built on each read.
        /// </summary>
        public override ICommand ConfirmCommand
        {
            get => new MvxAsyncCommand(async () =>
            {
                // In single selection mode exactly one row must be selected, but an empty list
                // lets the confirm go through.
                if (InitParameters.SingleItemSelectionMode && SelectedItemMap.Count != 1 && Items.Count > 0)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SelectOneItem);
                    return;
                }

                var itemsWithError = Items.Where(row => row.ErrorMessage != null).ToList();
                var itemWithError = itemsWithError.FirstOrDefault();

                if (itemWithError != null)
                {
                    // The list is refreshed before IndexOf, so the scroll position matches the
                    // order the user sees.
                    RefreshListSearchOrderingAndGrouping();

                    await UserInteractionService.ShowAlertAsync(SharedStrings.ItemTemplateTransferCannotBeCompletedDueToInsufficientStockQuantity);

                    ScrollToPosition(Items.IndexOf(itemWithError));
                    return;
                }

                foreach ((_, var row) in SelectedItemMap)
                {
                    // Rounds to four decimals, e.g. 1.23456 becomes 1.2346, before the quantities
                    // leave this view model.
                    row.TransferredQuantity = Math.Round(row.TransferredQuantity, 4);
                }

                var data = SelectedItemMap.Values.Select(row => new TransferredRegistrationNumberInfo(row.Data, row.TransferredQuantity)).ToList();
                Messenger.Publish(new RegistrationNumberTransferMessage(this, data, InitParameters.ParentGuid));

                // Undoes the visibility restriction that Prepare applies in single selection mode.
                SellingPricePicker.WithCanBeVisible(true);
                CloseSelf();
            });
        }

        public IMvxCommand CloseCommand
        {
            get => new MvxCommand(() =>
            {
                // Cancelling still publishes a message for ParentGuid; only the empty list tells
                // it apart from a confirm.
                Messenger.Publish(new RegistrationNumberTransferMessage(this, new List<TransferredRegistrationNumberInfo>(), InitParameters.ParentGuid));

                SellingPricePicker.WithCanBeVisible(true);
                CloseSelf();
            });
        }

        /// <summary>
        /// True when the filter has no item template id, so rows of every item template are loaded.
        /// </summary>
        public bool IsLoadingAllRegistrationNumbers => FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.ItemTemplateId.IsNullOrEmpty();

        #endregion Properties

        #region Public Methods

        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);

            // The selling price picker stays hidden while single selection mode is on.
            SellingPricePicker.WithCanBeVisible(!InitParameters.SingleItemSelectionMode);

            // The cached object is taken only if it is the expected dictionary, and cleared so a
            // later navigation cannot pick it up again.
            if (NavigationStaticCache.CachedObject is Dictionary<Guid, TransferredRegistrationNumberInfo> cachedData)
            {
                transferData = cachedData;
                NavigationStaticCache.CachedObject = null;
            }
        }

        /// <summary>
        /// Automatic selection never unselects: it raises the quantity of an already selected row
        /// or selects a new one. Manual selection toggles the row.
        /// </summary>
        protected override async Task ItemSelectedAction(ItemTemplateRegistrationNumberTransferGridRowViewModel item, bool isFromAutomaticSelection = false)
        {
            if (InitParameters.SingleItemSelectionMode)
            {
                // In single selection mode every listed row is cleared first. If the item is among
                // them, an automatic selection therefore always takes the select branch.
                Items.ForEach(x => x.IsSelected = false);
            }

            if (isFromAutomaticSelection)
            {
                if (item.IsSelected)
                {
                    item.IncreaseTransferredQuantityWhenItemPicked();
                }
                else
                {
                    item.IsSelected = true;
                }
            }
            else
            {
                item.IsSelected = !item.IsSelected;
            }

            // Selection changed, so the empty row's availability and the count in the title are
            // refreshed.
            HandleEmptyRegistrationNumberAvailableQuantity();
            await RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Computes available minus (sum of transferred quantities of selected non-empty rows times
        /// the document type's coefficient). Example: 10 available, selected rows at 2 and 3,
        /// coefficient 1 gives 10 − 5 = 5. The empty row itself is excluded by its empty Guid.
        /// Nothing is done unless the empty row exists and quantity checking is on.
        /// </summary>
        public void HandleEmptyRegistrationNumberAvailableQuantity()
        {
            if (emptyRegistrationNumber != null && InitParameters.IsItemTemplateQuantityCheckEnabled)
            {
                emptyRegistrationNumber.Data.AvailableQuantity = itemTemplateAvailableQuantity - SelectedItemMap
                    .Values
                    .Where(x => !x.Guid.IsEmpty())
                    .Sum(x => x.TransferredQuantity) * (decimal)ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType).TransferQuantityCoefficient;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        protected override async Task InitializeAsync()
        {
            await WarehouseNavigation.Initialize();

            // The null check keeps the item template lookup to a single time, even if
            // initialization runs again.
            if (!InitParameters.ParentGuid.IsEmpty() && emptyRegistrationNumber == null)
            {
                emptyRegistrationNumber = await CreateEmptyRegistrationNumberGridRowViewModel();
            }

            // The empty row and warehouse navigation are ready before the base initialization
            // runs.
            await base.InitializeAsync();
        }

        protected override async Task<List<ItemTemplateRegistrationNumberTransferGridRowViewModel>> GetGridData(CancellationToken token)
        {
            var gridData = await MvvmCross.Mvx.IoCProvider
                .Resolve<RegistrationNumberTransferService>()
                .LoadRegistrationNumberTransferGridRowAsync(FilterModel, token);

            // Each row gets the quantity holder and price service chosen for the current
            // DocumentType.
            var gridRowViewModels = gridData
                .Select(x => new ItemTemplateRegistrationNumberTransferGridRowViewModel(x, this, ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType), ItemTemplatePriceForDocumentResolver.GetItemTemplatePriceServiceByDocumentType(DocumentType)))
                .ToList();

            // Order matters: selections are restored first and the cache and original quantity
            // adjust availability next. The empty row is recomputed last because it reads the
            // adjusted itemTemplateAvailableQuantity and the selected quantities.
            InsertEmptyRegistrationNumberAndHandleTransferredData(gridRowViewModels);
            HandleRegistrationNumberQuantitiesFromStaticCache(gridRowViewModels);
            HandleOriginalItemQuantity(gridRowViewModels);
            HandleEmptyRegistrationNumberAvailableQuantity();

            return gridRowViewModels;
        }

        /// <summary>
        /// Finds the agenda type that belongs to the top parent view model's type. It reads that
        /// agenda's cached filter model and stores it through the agenda filter service.
        /// </summary>
        public override void OnClosed()
        {
            base.OnClosed();

            var parentViewModelType = MvvmCross.Mvx.IoCProvider.Resolve<IParentViewModelProvider>()
                .GetTopParentViewModel()
                .GetType();

            var agendaFilterType = MvvmCross.Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>()
                .GetRegistrationNumberTransferAgendaTypeByParentViewModelType(parentViewModelType);

            var registrationNumberTransferAgendaFilterModel = MvvmCross.Mvx.IoCProvider
                .Resolve<IAgendaFilterCache>()
                .GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(agendaFilterType);

            MvvmCross.Mvx.IoCProvider.Resolve<IAgendaFilterService<RegistrationNumberTransferAgendaFilterModel>>().InsertOrUpdateAgendaFilter(registrationNumberTransferAgendaFilterModel, agendaFilterType);
        }

        #endregion Protected Methods

        #region Private Methods

        private async Task<ItemTemplateRegistrationNumberTransferGridRowViewModel> CreateEmptyRegistrationNumberGridRowViewModel()
        {
            var itemTemplate = await MvvmCross.Mvx.IoCProvider.Resolve<ItemTemplateService>().GetEntityAsync(InitParameters.ParentGuid);
            // A template without a root warehouse division looks up Guid.Empty; WarehouseName then
            // becomes null if no division is found.
            var itemTemplateGuid = itemTemplate.RootWarehouseDivisionGuid ?? Guid.Empty;
            var warehouseDivision = await MvvmCross.Mvx.IoCProvider.Resolve<StorageService>().GetEntityAsync(itemTemplateGuid);

            itemTemplateAvailableQuantity = itemTemplate.AvailableQuantityOnDeviceForUse ?? 0;

            var registrationNumber = new RegistrationNumberTransferGridRow
            {
                Guid = Guid.Empty,
                Name = SharedStrings.EmptyRegistrationNumber,
                ItemTemplateGuid = InitParameters.ParentGuid,
                AvailableQuantity = itemTemplateAvailableQuantity,
                Unit = itemTemplate.Unit,
                Price = itemTemplate.UnitPrice ?? itemTemplate.Price,
                PurchasePrice = itemTemplate.PurchasePrice,
                RegistrationNumberType = itemTemplate.RegistrationNumberType,
                ItemTemplateCode = itemTemplate.Code,
                ItemTemplateName = itemTemplate.Name,
                ComplaintQuantity = itemTemplate.ComplaintQuantity,
                Quantity = itemTemplate.Quantity ?? 0,
                WarehouseDivisionRootId = itemTemplateGuid,
                WarehouseName = warehouseDivision?.Code,
                SingleSelectionMode = InitParameters.SingleItemSelectionMode
            };

            return new ItemTemplateRegistrationNumberTransferGridRowViewModel(registrationNumber, this, ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType), ItemTemplatePriceForDocumentResolver.GetItemTemplatePriceServiceByDocumentType(DocumentType));
        }

        private void InsertEmptyRegistrationNumberAndHandleTransferredData(List<ItemTemplateRegistrationNumberTransferGridRowViewModel> gridRowViewModels)
        {
            // Only the first page (Skip of 0) gets the empty row and the restored selections.
            if (Skip != 0)
            {
                return;
            }

            // The empty row is not inserted while it is already in the selection or while a search
            // keyword is typed.
            if (emptyRegistrationNumber != null && !SelectedItemMap.ContainsKey(emptyRegistrationNumber.Guid) && SearchKeyword.IsNullOrWhiteSpace())
            {
                gridRowViewModels.Insert(0, emptyRegistrationNumber);
            }

            HandleTransferredData(gridRowViewModels);
        }

        /// <summary>
        /// Restored rows are marked selected with their quantities while messages are suppressed.
        /// Entries with no matching row are dropped, because transferData is cleared anyway.
        /// </summary>
        private void HandleTransferredData(IReadOnlyCollection<ItemTemplateRegistrationNumberTransferGridRowViewModel> gridRowViewModels)
        {
            if (transferData == null)
            {
                return;
            }

            foreach ((var key, var value) in transferData)
            {
                var rowViewModel = gridRowViewModels.FirstOrDefault(x => x.Guid == key);

                if (rowViewModel != null)
                {
                    using (rowViewModel.DoWithMessagesSuppressed(true))
                    {
                        rowViewModel.IsSelected = true;
                        rowViewModel.TransferredQuantity = value.TransferredQuantity;
                    }
                }
            }

            transferData = null;
        }

        /// <summary>
        /// The cache maps item template id to (row Guid → quantity). An item template counts only
        /// if one of its rows is listed. Then each listed row named in its entries loses that
        /// quantity, and so does itemTemplateAvailableQuantity. Example: {T: {A: 2, B: 1}} with
        /// rows A and B lowers them by 2 and 1, and the template total by 3.
        /// </summary>
        private void HandleRegistrationNumberQuantitiesFromStaticCache(IReadOnlyCollection<ItemTemplateRegistrationNumberTransferGridRowViewModel> gridRowViewModels)
        {
            var quantityCacheData = MvvmCross.Mvx.IoCProvider.Resolve<Caches.RegistrationNumberTransferredItemQuantityCache>().Cache;

            // Nothing changes when the cache is null or quantity checking is off.
            if (quantityCacheData == null || !InitParameters.IsItemTemplateQuantityCheckEnabled)
            {
                return;
            }

            foreach ((var itemTemplateId, var dataForItemTemplate) in quantityCacheData)
            {
                var rowViewModel = gridRowViewModels.FirstOrDefault(x => x.Data.ItemTemplateGuid == itemTemplateId);

                if (rowViewModel != null)
                {
                    foreach ((var key, var quantity) in dataForItemTemplate)
                    {
                        rowViewModel = gridRowViewModels.FirstOrDefault(x => x.Guid == key);

                        if (rowViewModel != null)
                        {
                            rowViewModel.Data.AvailableQuantity -= quantity;
                            itemTemplateAvailableQuantity -= quantity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only in single selection mode with quantity checking. The quantity of the item being
        /// edited is added back to its own row and to the template total, e.g. 5 available and an
        /// original 2 gives 7.
        /// </summary>
        private void HandleOriginalItemQuantity(IEnumerable<ItemTemplateRegistrationNumberTransferGridRowViewModel> gridRowViewModels)
        {
            if (!InitParameters.SingleItemSelectionMode || !InitParameters.IsItemTemplateQuantityCheckEnabled)
            {
                return;
            }

            var rowViewModel = gridRowViewModels.FirstOrDefault(x => x.Guid == InitParameters.OriginalItemId);

            if (rowViewModel != null)
            {
                rowViewModel.Data.AvailableQuantity += InitParameters.OriginalItemQuantity;
                itemTemplateAvailableQuantity += InitParameters.OriginalItemQuantity;
            }
        }

        protected override bool CheckItemOrderChange(ItemTemplateRegistrationNumberTransferGridRowViewModel oldItem, ItemTemplateRegistrationNumberTransferGridRowViewModel newItem)
        {
            // A row counts as moved when its name differs.
            return !oldItem.Data.Name.Equals(newItem.Data.Name);
        }

        /// <summary>
        /// The normalized keyword is stored in the search filter section and the section is turned
        /// on before the base search runs.
        /// </summary>
        protected sealed override Task SearchFilterAsync(string searchedKeyword)
        {
            FilterModel.RegistrationNumberSearchedTextFilterSectionModel.IsActive = true;
            FilterModel.RegistrationNumberSearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();

            return base.SearchFilterAsync(searchedKeyword);
        }

        protected override void UpdateItemPriceBySellingPrice(ItemTemplateRegistrationNumberTransferGridRowViewModel row, Currency currency, List<ItemTemplateSellingPrice> itemTemplateSellingPriceList)
        {
            // Uses the currency's symbol or code, or the home currency shortcut when no currency
            // is given.
            row.SelectedCurrencyCode = currency != null ? currency.GetSymbolOrCode() : SharedStrings.HomeCurrencyShortcut;

            var registrationNumber = row.Data;
            // The first selling price whose item template matches replaces the row price; without
            // a match the price is left as it is.
            var itemTemplateSellingPrice = itemTemplateSellingPriceList.Find(x => x.ItemTemplateGuid == registrationNumber.ItemTemplateGuid);

            if (itemTemplateSellingPrice != null)
            {
                registrationNumber.Price = itemTemplateSellingPrice.Amount;
            }
        }

        protected override bool CanTransferAutomaticallySelectedItem(ItemTemplateRegistrationNumberTransferGridRowViewModel item)
        {
            // With quantity checking off, any item can be transferred. Otherwise the desired
            // quantity is validated against complaint quantity, availability and the warehouse
            // root.
            return !InitParameters.IsItemTemplateQuantityCheckEnabled || RegistrationNumberCalculationService.DetermineIfDesiredQuantityIsValid(
                item.Data.ComplaintQuantity,
                item.Data.AvailableQuantity,
                new ItemTemplateTransferredQuantityHolder(item.TransferredQuantity, MvvmCross.Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>().GetItemTemplateCalculationQuantityHolder(DocumentType)),
                item.Data.WarehouseDivisionRootId);
        }

        protected override bool ShouldSelectItemBySpecifiedCondition(ItemTemplateRegistrationNumberTransferGridRowViewModel item)
        {
            // Compares the normalized name with SearchKeyword exactly as it was typed.
            return item.Data.NameNormalized == SearchKeyword;
        }

        protected override IEnumerable<ItemTemplateRegistrationNumberTransferGridRowViewModel> SortItems(IEnumerable<ItemTemplateRegistrationNumberTransferGridRowViewModel> itemsToSort)
        {
            // Sorting on a bool descending puts the empty row first. Next come item template name,
            // case-insensitive, and rows with an expiration date before rows without one. Earlier
            // dates come first, then the row name breaks ties.
            return itemsToSort
                .OrderByDescending(x => x.Guid.IsEmpty())
                .ThenBy(x => x.Data.ItemTemplateName, StringComparer.CurrentCultureIgnoreCase)
                .ThenByDescending(x => x.Data.ExpirationDate.HasValue)
                .ThenBy(x => x.Data.ExpirationDate)
                .ThenBy(x => x.Data.Name, StringComparer.CurrentCultureIgnoreCase);
        }

        #endregion Private Methods
    }
}
