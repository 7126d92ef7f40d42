/*
 * Drives a picker grid where the user chooses item templates and quantities to transfer into a
 * document, then publishes an ItemTemplateMessage carrying the chosen rows and the parent Guid and
 * closes itself. Prepare takes the document's already transferred quantities from
 * NavigationStaticCache, and InitializeAsync indexes them by item template before the base
 * initialization runs. GetGridData loads rows, attaches child relations to complete or suite
 * templates and builds a shared per-template map of available quantity. Remaining quantity for a
 * row is worked out from that map, minus what other selected rows already take. Templates tracked
 * by registration number open a separate transfer screen, whose result returns as a
 * RegistrationNumberTransferMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Providers;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Warehouse;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    /// <summary>
    /// Grid view model whose rows wrap ItemTemplate entities; the base type supplies Items,
    /// SelectedItemMap, filtering, ordering and automatic selection, which the overrides below
    /// adapt to item templates.
    /// </summary>
    public class ItemTemplatePickerViewModel :
        ItemTransferViewModelBase<ItemTemplate, ItemTemplateTransferGridRowViewModel, ItemTemplateTransferAgendaFilterModel>
    {
        /// <summary>
        /// Quantities the document already holds per item template, filled once in InitializeAsync
        /// from transferData and keyed by TransferredItemTemplateInfo.Id; it is read only by
        /// AdjustAvailableQuantityByQuantityTransferredInConcept, which looks it up by the
        /// available-quantity Guid.
        /// </summary>
        private readonly Dictionary<Guid, TransferredItemTemplateInfo> transferredItemTemplateQuantityDifferenceMap =
            new Dictionary<Guid, TransferredItemTemplateInfo>();

        /// <summary>
        /// Available quantity per item template Guid, shared by all rows and by the children of
        /// complete or suite rows; every entry has already been reduced by
        /// AdjustAvailableQuantityByQuantityTransferredInConcept when it is stored.
        /// </summary>
        private readonly Dictionary<Guid, ItemTemplateAvailableQuantityInfo> itemTemplateAvailableQuantityMap =
            new Dictionary<Guid, ItemTemplateAvailableQuantityInfo>();

        /// <summary>
        /// Row index recorded by AfterNewItemTemplateAdded; ViewAppearedAsync scrolls to it once
        /// and then clears it, so a null means nothing is pending.
        /// </summary>
        private int? positionToScrollWhenViewAppeared;

        /// <summary>
        /// Set only when Prepare finds this type in NavigationStaticCache; otherwise it stays null
        /// and no concept differences are applied.
        /// </summary>
        private ItemTemplateTransferTransferData transferData;

        /// <summary>
        /// A null value means the registration number handler is not subscribed;
        /// SubscribeMessageHandlers and UnsubscribeMessageHandlers rely on this to avoid double
        /// subscription.
        /// </summary>
        private MvxSubscriptionToken onRegistrationNumberTransferredMvxSubscriptionToken;

        private IDocumentService documentService;

        public Guid ParentGuid { get; set; }

        private SyncManager SyncManager => SyncManager.Instance;

        protected override Func<ItemTemplateTransferGridRowViewModel, string> ItemDescriptionFunc => vm => vm.Data.Name;

        public bool IsItemTemplateQuantityCheckEnabled { get; set; }

        protected override Type WarehouseFilterViewModelType => typeof(ItemTemplateTransferWarehouseFilterViewModel);

        /// <summary>
        /// Resolved on first access and cached, so later changes to DocumentType do not pick a
        /// different service.
        /// </summary>
        public IDocumentService DocumentService
        {
            get
            {
                if (documentService != null)
                {
                    return documentService;
                }

                // Builds the closed generic IDocumentService<T> for the current DocumentType at
                // run time, because the document type is only known from the navigation
                // parameters.
                Type documentServiceType = typeof(IDocumentService<>).MakeGenericType(DocumentType);
                documentService = (IDocumentService) Mvx.IoCProvider.Resolve(documentServiceType);

                return documentService;
            }
        }

        /// <summary>
        /// With nothing selected the plain title is shown; with 3 selected rows the count format
        /// string receives 3. ItemSelectedAction and ViewAppearedAsync raise a change for this
        /// property because it depends on SelectedItemMap.
        /// </summary>
        public override string Title => SelectedItemMap.Count == 0
            ? SharedStrings.ItemTemplatePickerTitle
            : string.Format(SharedStrings.ItemTemplatePickerCount, SelectedItemMap.Count);

        /// <summary>
        /// A new command instance is created on every read of the property. Confirmation is refused
        /// while any row in Items carries an error message.
        /// </summary>
        public override ICommand ConfirmCommand => new MvxAsyncCommand(async () =>
        {
            List<ItemTemplateTransferGridRowViewModel> rowsWithError = Items.Where(row => row.ErrorMessage != null).ToList();
            ItemTemplateTransferGridRowViewModel itemWithError = rowsWithError.FirstOrDefault();

            if (itemWithError != null)
            {
                string message = SharedStrings.ItemTemplateTransferCannotBeCompletedDueToInsufficientStockQuantity;

                // The list is refreshed before the alert, so the index taken afterwards refers to
                // the refreshed Items order.
                RefreshListSearchOrderingAndGrouping();
                await UserInteractionService.ShowAlertAsync(message);
                ScrollToPosition(Items.IndexOf(itemWithError));

                return;
            }

            foreach (ItemTemplateTransferGridRowViewModel row in Items.Where(x => x.IsSelected))
            {
                // Quantities are cut to four decimal places before they are published, for example
                // 1.23456 becomes 1.2346.
                row.TransferredQuantity = Math.Round(row.TransferredQuantity, 4);
            }

            // The published list is built from SelectedItemMap, so each selected row contributes
            // its entity, its quantity and its registration number map.
            List<TransferredItemTemplateInfo> transferredItemTemplateInfoList = SelectedItemMap.Values
                .Select(row => new TransferredItemTemplateInfo(row.Data, row.TransferredQuantity,
                    row.TransferredRegistrationNumberQuantityMap)).ToList();

            // ParentGuid from the navigation parameters travels with the message so the receiver
            // can tell which parent the items belong to; the picker closes right after publishing.
            Messenger.Publish(new ItemTemplateMessage(this, transferredItemTemplateInfoList, ParentGuid));
            CloseSelf();
        });

        /// <summary>
        /// The rights check runs inside the scope returned by DoWithViewModel, which is disposed
        /// before the sync check. CanAddNewEntity is asked about one new entity.
        /// </summary>
        public IMvxAsyncCommand CreateNewCommand => new MvxAsyncCommand(async () =>
        {
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
            {
                if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<ItemTemplate>(1))
                {
                    return;
                }
            }

            // Opening the editor is blocked while SyncManager reports it is busy; the user gets a
            // message and nothing else happens.
            if (SyncManager.IsBusy)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                return;
            }

            // The detail is opened with an empty Guid in its parameters.
            NavigateTo<ItemTemplateViewModel>(new NavigationParentItemDetail { Guid = Guid.Empty });
        });

        /// <summary>
        /// Handles a tap or an automatic selection. Templates whose registration number type is
        /// supported by both the app, the document service and the company take the registration
        /// number path; every other template is selected, toggled or has its quantity raised here.
        /// </summary>
        protected override async Task ItemSelectedAction(ItemTemplateTransferGridRowViewModel item,
            bool isFromAutomaticSelection = false)
        {
            if (AppFeatureDetection.AreRegistrationNumbersSupported
                && item.Data.RegistrationNumberType.HasRegistrationNumber()
                && item.Data.RegistrationNumberType.In(DocumentService.SupportedRegistrationNumberTypes)
                && item.Data.RegistrationNumberType.In(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
            {
                // In the registration number path the row is always marked selected, even when the
                // transfer screen is not opened below.
                item.IsSelected = true;

                // The transfer screen opens only for a row without error, or for one that already
                // holds registration numbers so they can be edited.
                if (item.IsWithError == false || item.TransferredRegistrationNumberQuantityMap.Count > 0)
                {
                    // The scanner is closed and the warehouse-change subscription dropped before
                    // leaving this grid for the registration number screen.
                    CameraScannerService.CloseScanner();
                    UnsubscribeWarehouseChangedSubscriptionToken();

                    RegistrationNumberTransferAgendaFilterModel filterModel = GetRegistrationNumberTransferAgendaFilterModel();
                    // Prepares the registration number filter for this template, passing the
                    // numbers already chosen and the stocked-number and selling-price settings
                    // taken from the cached registration number filter.
                    await Mvx.IoCProvider.Resolve<RegistrationNumberTransferAgendaFilterProvider>()
                        .CreateDefaultFilterWithItemTemplate(
                            item.Data,
                            item.TransferredRegistrationNumberQuantityMap.Keys,
                            DocumentService.SupportedRegistrationNumberTypes,
                            true,
                            GetRegistrationNumberTransferAgendaType(),
                            filterModel.StockedRegistrationNumberFilterSectionModel.ShowStockedRegistrationNumber,
                            filterModel.AmountForRegistrationNumberFilterSectionModel.SellingPriceId);

                    // The current registration number map is handed to the next screen through the
                    // static cache rather than through navigation parameters.
                    NavigationStaticCache.CachedObject = item.TransferredRegistrationNumberQuantityMap;
                    LogProvider.EventLog.LogEvent(LoggedEvent
                        .CreateWithIdentification("RegistrationNumberTransferGridOpened")
                        .WithEventProperty("AgendaType", DocumentType.Name)
                        .WithEventProperty("Source", "FromItemTemplateInTransferGrid")
                    );

                    // ParentGuid is set to this row's Guid; OnRegistrationNumberTransferred reads
                    // it back from the returned message to find the row that opened the screen.
                    await NavigationService.Navigate<ItemTemplateRegistrationNumberTransferViewModel,
                        NavigationParentItemDetail>(
                        new NavigationParentItemDetail
                        {
                            ParentGuid = item.Guid,
                            IsItemTemplateQuantityCheckEnabled = IsItemTemplateQuantityCheckEnabled,
                            DocumentTypeAssemblyQualifiedName = InitParameters.DocumentTypeAssemblyQualifiedName
                        });
                }
            }
            else
            {
                // Automatic selection never deselects: an already selected row gets more quantity,
                // an unselected one is selected. A manual tap toggles the selection.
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
            }

            await RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Copies the parent Guid and the quantity-check flag from the navigation parameters.
        /// </summary>
        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            ParentGuid = parameters.ParentGuid;
            IsItemTemplateQuantityCheckEnabled = parameters.IsItemTemplateQuantityCheckEnabled;

            // The cached object is consumed and cleared only when it is transfer data, so a cached
            // object of another type is left in place.
            if (NavigationStaticCache.CachedObject is ItemTemplateTransferTransferData transferData)
            {
                this.transferData = transferData;
                NavigationStaticCache.CachedObject = null;
            }
        }

        /// <summary>
        /// Warehouse navigation is initialized first, and the concept differences are indexed
        /// before the base initialization runs.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await WarehouseNavigation.Initialize();

            if (transferData?.TransferredItemTemplateQuantityDifferences != null)
            {
                // If two entries share an Id, the later one replaces the earlier in the map.
                foreach (TransferredItemTemplateInfo item in transferData.TransferredItemTemplateQuantityDifferences)
                {
                    transferredItemTemplateQuantityDifferenceMap[item.Id] = item;
                }
            }

            await base.InitializeAsync();
        }

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            // Only set after a new template was added, so the title is refreshed and the list
            // scrolled just once when the view reappears.
            if (positionToScrollWhenViewAppeared.HasValue)
            {
                await RaisePropertyChanged(nameof(Title));

                ScrollToPosition(positionToScrollWhenViewAppeared.Value);
                positionToScrollWhenViewAppeared = null;
            }
        }

        /// <summary>
        /// Runs the grid query and builds the rows. Each row gets the quantity calculation holder
        /// and price service selected for the current DocumentType.
        /// </summary>
        protected override async Task<List<ItemTemplateTransferGridRowViewModel>> GetGridData(CancellationToken token)
        {
            // The filter's agenda type is derived from the document type on every load, before the
            // query runs.
            FilterModel.FilterAgendaType = GetAgendaType();

            if (DocumentType.In(Mvx.IoCProvider.Resolve<EntityTypeProvider>().GetDocumentTypesAddingItemTemplateQuantity()))
            {
                // in these documents itemTemplates w/ IsProduct = false are used with quantity > 0
                FilterModel.ItemTemplateTypeFilterSectionModel.IsProduct = false;
            }

            List<ItemTemplate> loadedItems = await Mvx
                .IoCProvider
                .Resolve<ItemTemplateTransferService>()
                .LoadGridDataAsync(FilterModel, token);

            List<ItemTemplateTransferGridRowViewModel> loadedItemRows = loadedItems.Select(
                i => new ItemTemplateTransferGridRowViewModel(
                    i,
                    this,
                    ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType),
                    ItemTemplatePriceForDocumentResolver.GetItemTemplatePriceServiceByDocumentType(DocumentType)
                )).ToList();
            
            // Child relations must be attached before available quantities are loaded, because
            // that step reads ChildRelationInfoList of complete or suite rows.
            await FillChildRelationsForRowsWithCompleteOrSuite(loadedItemRows);

            await LoadAvailableQuantityOfItemTemplates(loadedItemRows);
            
            return loadedItemRows;
        }

        /// <summary>
        /// On close the cached filter for this agenda type is passed to the reset service, and the
        /// result is stored through the filter service.
        /// </summary>
        public override void OnClosed()
        {
            base.OnClosed();

            FilterAgendaTypeEnum filterAgendaType = GetAgendaType();

            ItemTemplateTransferAgendaFilterModel existingDocumentFilter = Mvx.IoCProvider
                .Resolve<IAgendaFilterCache>()
                .GetAgendaFilterByAgendaType<ItemTemplateTransferAgendaFilterModel>(filterAgendaType);
            ItemTemplateTransferAgendaFilterModel agendaFilterModel = Mvx.IoCProvider
                .Resolve<FilterViewModelService>()
                .ResetItemTemplateTransferAgendaFilter(filterAgendaType, existingDocumentFilter);

            Mvx.IoCProvider
                .Resolve<IAgendaFilterService<ItemTemplateTransferAgendaFilterModel>>()
                .InsertOrUpdateAgendaFilter(agendaFilterModel, filterAgendaType);
        }

        /// <summary>
        /// Loads child relations for all complete or suite rows in one call, groups them by parent
        /// Guid and assigns each row its group. Rows without relations get an empty list, so later
        /// loops over ChildRelationInfoList never meet null.
        /// </summary>
        private async Task FillChildRelationsForRowsWithCompleteOrSuite(IEnumerable<ItemTemplateTransferGridRowViewModel> loadedItemRows)
        {
            var loadedCompleteOrSuiteRows = loadedItemRows.Where(r => r.Data.IsCompleteOrSuite()).ToList();
            var rowGuids = loadedCompleteOrSuiteRows.Select(r => r.Data.Guid).ToList();
                
            var itemTemplateToItemTemplateChildRelationList =
                await Mvx
                    .IoCProvider
                    .Resolve<ItemTemplateToItemTemplateChildService>()
                    .GetItemTemplateChildRelationInfoListAsync(rowGuids);

            var childRelationInfoListMapByParentGuid = itemTemplateToItemTemplateChildRelationList
                .GroupBy(r => r.ParentGuid)
                .ToDictionary(g => g.Key, g => g.ToList());
                
            foreach (var row in loadedCompleteOrSuiteRows)
            {
                row.ChildRelationInfoList = 
                    childRelationInfoListMapByParentGuid.GetValueOrDefault(row.Data.Guid) ??
                    new List<ItemTemplateChildRelationInfo>();
            }
        }
        
        /// <summary>
        /// Fills the available-quantity map in three steps, then refreshes every row. Simple rows
        /// take their figures from their own entity, once per Guid. Complete or suite rows have
        /// their own quantity cleared and collect child Guids missing from the map. Those children
        /// are then loaded in one batch.
        /// </summary>
        private async Task LoadAvailableQuantityOfItemTemplates(List<ItemTemplateTransferGridRowViewModel> loadedItemRows)
        {
            foreach (var itemTemplateTransferGridRowViewModel in loadedItemRows.Where(r => !r.Data.IsCompleteOrSuite()))
            {
                if (!itemTemplateAvailableQuantityMap.ContainsKey(itemTemplateTransferGridRowViewModel.Data.Guid))
                {
                    var itemTemplateAvailableQuantityInfo =
                        ItemTemplateAvailableQuantityInfo.CreateFromItemTemplate(itemTemplateTransferGridRowViewModel.Data);

                    AdjustAvailableQuantityByQuantityTransferredInConcept(itemTemplateAvailableQuantityInfo);

                    itemTemplateAvailableQuantityMap[itemTemplateTransferGridRowViewModel.Data.Guid] = itemTemplateAvailableQuantityInfo;
                }
            }

            var itemTemplateGuidsWithoutAvailableQuantityInfo = new HashSet<Guid>();
            foreach (var itemTemplateTransferGridRowViewModel in loadedItemRows.Where(r => r.Data.IsCompleteOrSuite()))
            {
                // A complete or suite row has no stock of its own; its availability is derived
                // from its children in ComputeItemTemplateCurrentlyRemainingAvailableQuantity.
                itemTemplateTransferGridRowViewModel.Data.AvailableQuantityOnDevice = null;

                foreach (var childRelationInfo in itemTemplateTransferGridRowViewModel.ChildRelationInfoList)
                {
                    if (!itemTemplateAvailableQuantityMap.ContainsKey(childRelationInfo.ChildGuid))
                    {
                        itemTemplateGuidsWithoutAvailableQuantityInfo.Add(childRelationInfo.ChildGuid);
                    }
                }
            }

            var itemTemplateAvailableQuantityListLoadedFromDb =
                await Mvx
                    .IoCProvider
                    .Resolve<ItemTemplateService>()
                    .GetItemTemplateAvailableQuantityInfoListAsync(itemTemplateGuidsWithoutAvailableQuantityInfo);

            // Entries loaded here are adjusted the same way as entries built from rows, then
            // stored, replacing any entry with the same Guid.
            foreach (var itemTemplateAvailableQuantityInfo in itemTemplateAvailableQuantityListLoadedFromDb)
            {
                AdjustAvailableQuantityByQuantityTransferredInConcept(itemTemplateAvailableQuantityInfo);

                itemTemplateAvailableQuantityMap[itemTemplateAvailableQuantityInfo.Guid] = itemTemplateAvailableQuantityInfo;
            }

            // Every row is refreshed only after the map is complete, since composite rows depend
            // on child entries loaded in the previous step.
            foreach (var itemTemplateTransferGridRowViewModel in loadedItemRows)
            {
                itemTemplateTransferGridRowViewModel.RefreshCurrentlyRemainingAvailableQuantity();
            }
        }

        /// <summary>
        /// Vypocet dostupneho mnozstvi musi zohlednit prevod do stejne skladoveho kontextu (na stejnem zarizeni a ve stejnem skladu)
        /// 
        /// Pokud mame na pobocce A dostupne mnozstvi 100ks a prevedeme 50ks na stejnou pobocku A, tak na UI se muze aktualizovat
        /// dostupne mnozstvi na nulu
        /// </summary>
        private void AdjustAvailableQuantityByQuantityTransferredInConcept(ItemTemplateAvailableQuantityInfo availableQuantityInfo)
        {
            // With the quantity check off, cached availability is left as loaded. Otherwise, for
            // example, 30 available with 12 already in the document and a coefficient of 1 becomes
            // 18.
            if (!IsItemTemplateQuantityCheckEnabled)
            {
                return;
            }

            if (transferredItemTemplateQuantityDifferenceMap.TryGetValue(availableQuantityInfo.Guid,
                out var transferredItemTemplateInDocumentInfo))
            {
                // The document's quantity is scaled by the document type's
                // TransferQuantityCoefficient, cast from its stored type to decimal, before it is
                // subtracted.
                availableQuantityInfo.AvailableQuantityOnDevice -=
                    (transferredItemTemplateInDocumentInfo.TransferredQuantity * (decimal) ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType).TransferQuantityCoefficient);
            }
        }

        /// <summary>
        /// Re-sorting reruns the search with the current keyword, so ordering always comes through
        /// the filtered reload.
        /// </summary>
        protected override async Task ResortAsync()
        {
            await SearchFilterAsync(Keyword);
        }

        /// <summary>
        /// The keyword is written into the filter model in normalized form and the text section is
        /// switched on, before the base search runs.
        /// </summary>
        protected sealed override Task SearchFilterAsync(string searchedKeyword)
        {
            FilterModel.SearchedTextFilterSectionModel.IsActive = true;
            FilterModel.SearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();
            return base.SearchFilterAsync(searchedKeyword);
        }

        /// <summary>
        /// Two row versions count as matching when their normalized names are equal, which is the
        /// same field family SortItems orders by.
        /// </summary>
        protected override bool CheckItemOrderChange(ItemTemplateTransferGridRowViewModel oldItem, ItemTemplateTransferGridRowViewModel newItem)
        {
            return oldItem.Data.NameNormalized.Equals(newItem.Data.NameNormalized);
        }

        /// <summary>
        /// Subscribes only when no token is held, so repeated calls leave a single subscription.
        /// </summary>
        protected override void SubscribeItemChangedMessage()
        {
            if (OnItemChangedMessageSubscriptionToken is null)
            {
                OnItemChangedMessageSubscriptionToken =
                    Messenger.Subscribe<ItemChangedMessage<ItemTemplate>>(OnItemChangedMessage);
            }
        }

        /// <summary>
        /// Adds the registration number handler on top of the base handlers, guarded by the null
        /// token so it is registered once.
        /// </summary>
        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            if (onRegistrationNumberTransferredMvxSubscriptionToken is null)
            {
                onRegistrationNumberTransferredMvxSubscriptionToken = Messenger
                    .Subscribe<RegistrationNumberTransferMessage>(
                        async message => await OnRegistrationNumberTransferred(message)
                    );
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            // The token is nulled after disposal so a later SubscribeMessageHandlers subscribes
            // again.
            onRegistrationNumberTransferredMvxSubscriptionToken?.Dispose();
            onRegistrationNumberTransferredMvxSubscriptionToken = null;
        }

        /// <summary>
        /// Applies the result of the registration number screen. Numbers are grouped by the item
        /// template of their entity, since one scan session can return numbers of other templates
        /// than the row that opened it. Each group replaces that template row's numbers and
        /// quantity. For example, numbers with quantities 1 and 2 give the row a quantity of 3.
        /// </summary>
        private async Task OnRegistrationNumberTransferred(RegistrationNumberTransferMessage message)
        {
            Guid itemTemplateGuid = message.ParentGuid;
            ItemTemplateTransferGridRowViewModel messageRow = await FindOrLoadItemTemplateTransferGridRowViewModel(itemTemplateGuid);

            List<IGrouping<Guid?, TransferredRegistrationNumberInfo>> transferredRegistrationNumberInfoGrouped =
                message.Items
                    .GroupBy(x => x.Entity?.ItemTemplateGuid)
                    .ToList();

            // Nothing returned and nothing chosen before means the selection is cancelled and
            // processing stops.
            if (transferredRegistrationNumberInfoGrouped.Count == 0 && messageRow.TransferredRegistrationNumberQuantityMap.Count == 0)
            {
                messageRow.CancelRegistrationNumberSelectionCommand.Execute();
                return;
            }

            // When no returned number belongs to the opening row and it had none before, that row
            // is cancelled, but numbers for other templates are still applied.
            if (transferredRegistrationNumberInfoGrouped.All(x => x.Key != message.ParentGuid) &&
                messageRow.TransferredRegistrationNumberQuantityMap.Count == 0)
            {
                messageRow.CancelRegistrationNumberSelectionCommand.Execute();
            }

            foreach (IGrouping<Guid?, TransferredRegistrationNumberInfo> transferredRegistrationNumberInfos in transferredRegistrationNumberInfoGrouped)
            {
                // Numbers whose entity is null form a null-keyed group, which maps to an empty
                // Guid and is skipped.
                itemTemplateGuid = transferredRegistrationNumberInfos.Key ?? Guid.Empty;

                if (!itemTemplateGuid.IsEmpty())
                {
                    messageRow = await FindOrLoadItemTemplateTransferGridRowViewModel(itemTemplateGuid);

                    if (transferredRegistrationNumberInfos.Any())
                    {
                        messageRow.IsSelected = true;

                        // The map is rebuilt keyed by each number's Id, replacing earlier numbers
                        // for that template.
                        messageRow.TransferredRegistrationNumberQuantityMap = transferredRegistrationNumberInfos
                            .ToDictionary(x => x.Id);

                        messageRow.TransferredQuantity = transferredRegistrationNumberInfos
                            .Sum(x => x.TransferredQuantity);
                    }
                    else if (messageRow.TransferredRegistrationNumberQuantityMap.Count == 0)
                    {
                        messageRow.CancelRegistrationNumberSelectionCommand.Execute();
                    }
                }
            }

            // When numbers for other templates arrived, the template of the first number by
            // template name becomes the automatically selected item and the list is reordered.
            if (transferredRegistrationNumberInfoGrouped.Any(x => x.Key != message.ParentGuid))
            {
                AutomaticallySelectedItemGuid = message.Items
                    .OrderBy(x => x.Entity?.ItemTemplateName)
                    .FirstOrDefault()
                    ?.Entity?.ItemTemplateGuid;

                UpdateListOrderingAndGrouping();
            }
        }

        /// <summary>
        /// Looks in SelectedItemMap first, then in Items. A template in neither is loaded from the
        /// database, wrapped in a new row, appended to Items and added as selected.
        /// </summary>
        private async Task<ItemTemplateTransferGridRowViewModel> FindOrLoadItemTemplateTransferGridRowViewModel(Guid itemTemplateId)
        {
            ItemTemplateTransferGridRowViewModel messageRow =
                SelectedItemMap.GetValueOrDefault(itemTemplateId) ??
                Items.FirstOrDefault(x => x.Guid == itemTemplateId);

            if (messageRow is null)
            {
                ItemTemplateService itemTemplateService = Mvx.IoCProvider.Resolve<ItemTemplateService>();
                ItemTemplate itemTemplate = await itemTemplateService.GetEntityAsync(itemTemplateId);

                ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder =
                    ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType);
                
                var itemTemplatePriceService = ItemTemplatePriceForDocumentResolver.GetItemTemplatePriceServiceByDocumentType(DocumentType);

                messageRow = new ItemTemplateTransferGridRowViewModel(itemTemplate, this, itemTemplateCalculationQuantityHolder, itemTemplatePriceService);
                Items.Add(messageRow);
                AddSelectedItem(messageRow);
            }

            return messageRow;
        }

        protected override void UpdateItemPriceBySellingPrice(
            ItemTemplateTransferGridRowViewModel row,
            Currency currency,
            List<ItemTemplateSellingPrice> itemTemplateSellingPriceList)
        {
            // A null currency falls back to the home currency shortcut.
            row.SelectedCurrencyCode = currency?.GetSymbolOrCode() ?? SharedStrings.HomeCurrencyShortcut;

            ItemTemplate itemTemplate = row.Data;
            // Only templates with a PhSyncDate take a price from the selling price list; if no
            // entry matches, UnitPrice stays unchanged.
            if (itemTemplate.PhSyncDate.HasValue)
            {
                ItemTemplateSellingPrice itemTemplateAmountsForSellingPrice =
                    itemTemplateSellingPriceList.Find(x => x.ItemTemplateGuid == itemTemplate.Guid);

                if (itemTemplateAmountsForSellingPrice != null)
                {
                    itemTemplate.UnitPrice = itemTemplateAmountsForSellingPrice.Amount;
                }
            }
        }

        /// <summary>
        /// With the quantity check off, automatic transfer is always allowed. Otherwise the
        /// decision uses the row's quantity and the remaining quantity computed without this row,
        /// in transfer-check mode.
        /// </summary>
        protected override bool CanTransferAutomaticallySelectedItem(ItemTemplateTransferGridRowViewModel item)
        {
            return !IsItemTemplateQuantityCheckEnabled ||
                   Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>().CanTransferItemTemplate(item.Data,
                       new ItemTemplateTransferredQuantityHolder(item.TransferredQuantity,
                            Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>()
                                .GetItemTemplateCalculationQuantityHolder(DocumentType)),
                       ComputeItemTemplateCurrentlyRemainingAvailableQuantity(item, true, true));
        }

        /// <summary>
        /// Matches only exact equality of the search keyword with the normalized code, name or EAN,
        /// or with the PLU text.
        /// </summary>
        protected override bool ShouldSelectItemBySpecifiedCondition(ItemTemplateTransferGridRowViewModel item)
        {
            return item.Data.CodeNormalized == SearchKeyword ||
                   item.Data.NameNormalized == SearchKeyword ||
                   item.Data.EanNormalized == SearchKeyword ||
                   item.Data.PLUAsString == SearchKeyword;
        }

        /// <summary>
        /// A new row is built from the message entity. CHANGE goes to AfterNewItemTemplateAdded,
        /// DELETE removes the row, and any other action is ignored.
        /// </summary>
        private void OnItemChangedMessage(ItemChangedMessage<ItemTemplate> message)
        {
            var itemRowViewModel = new ItemTemplateTransferGridRowViewModel(message.Item, this,
                ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType),
                ItemTemplatePriceForDocumentResolver.GetItemTemplatePriceServiceByDocumentType(DocumentType));

            switch (message.Action)
            {
                case ItemActionEnum.CHANGE:
                    AfterNewItemTemplateAdded(itemRowViewModel);
                    break;

                case ItemActionEnum.DELETE:
                    DeleteItemInternal(itemRowViewModel);
                    break;
            }
        }

        private void AfterNewItemTemplateAdded(ItemTemplateTransferGridRowViewModel itemRowViewModel)
        {
            // The selection flag of the freshly built row is inverted before the list is
            // refreshed.
            itemRowViewModel.IsSelected = !itemRowViewModel.IsSelected;
            // The search is cleared so the new template is visible, and the list is rebuilt before
            // its position is looked up.
            Keyword = string.Empty;
            DeactivateSearchAction?.Invoke();
            RefreshListSearchOrderingAndGrouping();

            ItemTemplateTransferGridRowViewModel row = Items.FirstOrDefault(x => x.Guid == itemRowViewModel.Guid);
            // The scroll is deferred to ViewAppearedAsync, since the editor screen is still on top
            // when this runs.
            positionToScrollWhenViewAppeared = Items.IndexOf(row);
        }

        /// <summary>
        /// Returns the quantity still available for a row. With isRowExcluded the row's own
        /// selected quantity is not subtracted. isCheckingQuantityForTransfer picks which template
        /// types count in ComputeSingleItemTemplateTotalAvailableQuantity and is passed through for
        /// composites.
        /// </summary>
        public ItemTemplateAvailableQuantityResult ComputeItemTemplateCurrentlyRemainingAvailableQuantity(
            ItemTemplateTransferGridRowViewModel row,
            bool isRowExcluded,
            bool isCheckingQuantityForTransfer)
        {
            ItemTemplateTransferGridRowViewModel rowToExclude = null;
            if (isRowExcluded)
            {
                rowToExclude = row;
            }

            if (!row.Data.IsCompleteOrSuite())
            {
                decimal? totalAvailableQuantity =
                    ComputeSingleItemTemplateTotalAvailableQuantity(row, isCheckingQuantityForTransfer);

                // Untracked templates, or types that do not qualify, give a null quantity in the
                // result.
                if (totalAvailableQuantity is null)
                {
                    return new ItemTemplateAvailableQuantityResult(null, null, true);
                }

                if (IsItemTemplateQuantityCheckEnabled)
                {
                    // For example, 10 available, 3 taken by other selected rows and a coefficient
                    // of 1 leaves 7.
                    totalAvailableQuantity -=
                        (decimal) ItemTemplateTransferQuantityCalculationProvider
                            .GetItemTemplateCalculationQuantityHolder(DocumentType).TransferQuantityCoefficient *
                        ComputeCurrentlyTransferredItemTemplateQuantity(row.Data.Guid, rowToExclude);
                }

                return new ItemTemplateAvailableQuantityResult(totalAvailableQuantity, null, true);
            }

            // For a complete or suite row, each child's availability is reduced by what selected
            // rows take, then the service derives the composite's quantity from these per-child
            // figures.
            Dictionary<Guid, ItemTemplateAvailableQuantityInfo> menuItemAvailableQuantityMap = new();
            foreach (ItemTemplateChildRelationInfo childRelationInfo in row.ChildRelationInfoList)
            {
                // Children with no map entry are left out of the per-child map.
                if (!itemTemplateAvailableQuantityMap.TryGetValue(childRelationInfo.ChildGuid, out ItemTemplateAvailableQuantityInfo menuItemAvailableQuantityInfo))
                {
                    continue;
                }

                // The subtraction is applied to the value returned by Clone, not to the entry in
                // the shared map.
                menuItemAvailableQuantityInfo = menuItemAvailableQuantityInfo.Clone();
                
                if (IsItemTemplateQuantityCheckEnabled)
                {
                    menuItemAvailableQuantityInfo.AvailableQuantityOnDevice -= ComputeCurrentlyTransferredItemTemplateQuantity(menuItemAvailableQuantityInfo.Guid, rowToExclude) * (decimal) ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(DocumentType).TransferQuantityCoefficient;
                }

                menuItemAvailableQuantityMap[menuItemAvailableQuantityInfo.Guid] = menuItemAvailableQuantityInfo;
            }

            ItemTemplateAvailableQuantityResult computeAvailableQuantityResult = Mvx
                .IoCProvider
                .Resolve<ItemTemplateService>()
                .ComputeAvailableQuantityForCompleteOrSuite(row.Data.Guid, row.ChildRelationInfoList, menuItemAvailableQuantityMap, isCheckingQuantityForTransfer);

            return computeAvailableQuantityResult;
        }

        /// <summary>
        /// Returns null when the template has no map entry, or when its type does not qualify for
        /// the current mode. Transfer checks use IsItemTemplateTypeWithQuantityCheck, and display
        /// uses IsItemTemplateTypeWithComputedQuantity.
        /// </summary>
        private decimal? ComputeSingleItemTemplateTotalAvailableQuantity(
            ItemTemplateTransferGridRowViewModel row,
            bool isCheckingQuantityForTransfer)
        {
            if (!itemTemplateAvailableQuantityMap.TryGetValue(
                row.Data.Guid, out ItemTemplateAvailableQuantityInfo itemTemplateAvailableQuantityInfo))
            {
                return null;
            }

            IItemTemplateCalculationService itemTemplateCalculationService =
                Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>();
            if (isCheckingQuantityForTransfer)
            {
                if (!itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(
                    itemTemplateAvailableQuantityInfo.Type))
                {
                    return null;
                }
            }
            else
            {
                if (!itemTemplateCalculationService.IsItemTemplateTypeWithComputedQuantity(
                    itemTemplateAvailableQuantityInfo.Type))
                {
                    return null;
                }
            }

            // The figure returned is AvailableQuantityOnDeviceForUse, not the
            // AvailableQuantityOnDevice field that the concept adjustment changes.
            return itemTemplateAvailableQuantityInfo.AvailableQuantityOnDeviceForUse;
        }

        /// <summary>
        /// Sums, over selected rows, how much of the given template each row currently takes, so a
        /// template can be counted through its own row and through composites that contain it. With
        /// no selected rows the sum is 0.
        /// </summary>
        private decimal ComputeCurrentlyTransferredItemTemplateQuantity(Guid itemTemplateGuid, ItemTemplateTransferGridRowViewModel rowToExclude)
        {
            IEnumerable<ItemTemplateTransferGridRowViewModel> rows = SelectedItemMap.Values;
            if (rowToExclude != null)
            {
                rows = rows.Where(r => r != rowToExclude);
            }

            return rows
                .Select(row => row.GetItemTemplateCurrentlyTransferredQuantity(itemTemplateGuid))
                .Sum();
        }

        /// <summary>
        /// After one row's quantity changes, every other row that shares any template in its
        /// transferred map is refreshed, so remaining quantities stay consistent across rows.
        /// </summary>
        public void RecomputeAvailableQuantitiesOfOtherAffectedRows(ItemTemplateTransferGridRowViewModel changedRow)
        {
            var affectedItemTemplates = System.Linq.Enumerable.ToHashSet(changedRow.TransferredItemTemplateQuantityMap
                .Select(kv => kv.Value.Id));

            var affectedRows = Items
                .Where(r => r != changedRow && r.IsAffectedByItemTemplateChange(affectedItemTemplates))
                .ToList();
            
            foreach (var row in affectedRows)
            {
                row.RefreshCurrentlyRemainingAvailableQuantityWhenAnotherRowChanged();
            }
        }

        /// <summary>
        /// Rows are ordered by template name.
        /// </summary>
        protected override IEnumerable<ItemTemplateTransferGridRowViewModel> SortItems(IEnumerable<ItemTemplateTransferGridRowViewModel> itemsToSort)
        {
            return itemsToSort.OrderBy(x => x.Data.Name);
        }

        /// <summary>
        /// Reads the cached registration number filter for the agenda type derived from the
        /// document type.
        /// </summary>
        private RegistrationNumberTransferAgendaFilterModel GetRegistrationNumberTransferAgendaFilterModel()
        {
            FilterAgendaTypeEnum registrationNumberTransferAgendaType = GetRegistrationNumberTransferAgendaType();

            return Mvx
                .IoCProvider
                .Resolve<IAgendaFilterCache>()
                .GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(registrationNumberTransferAgendaType);
        }

        /// <summary>
        /// The agenda type comes from the document type named in the init parameters; Type.GetType
        /// returns null for a name it cannot resolve, and that null is passed on to the resolver.
        /// </summary>
        private FilterAgendaTypeEnum GetAgendaType()
        {
            return Mvx.IoCProvider
                .Resolve<IFilterAgendaTypeResolver>()
                .GetItemTemplateTransferAgendaTypeByDocumentType(Type.GetType(InitParameters.DocumentTypeAssemblyQualifiedName));
        }

        /// <summary>
        /// Same derivation as GetAgendaType, but for the registration number transfer agenda.
        /// </summary>
        private FilterAgendaTypeEnum GetRegistrationNumberTransferAgendaType()
        {
            return Mvx.IoCProvider
                .Resolve<IFilterAgendaTypeResolver>()
                .GetRegistrationNumberTransferAgendaTypeByDocumentType(Type.GetType(InitParameters.DocumentTypeAssemblyQualifiedName));
        }
    }
}
