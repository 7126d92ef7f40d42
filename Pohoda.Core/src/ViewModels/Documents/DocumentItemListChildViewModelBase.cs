/*
 * Backs the items tab of a document editor by wrapping each item of the parent document in a grid
 * row and keeping those rows ordered by each item's Order value. Edits come back through
 * ChangeDocumentItems, ChangeDocumentItem and ChangeDocumentItemFromCache, and deletions through
 * DeleteItem, which also updates Parent.Data.Items and the recapitulation. Selecting a row either
 * opens the item detail, passing the item through NavigationStaticCache together with its row
 * position, or offers related invoices. A lazily resolved selling price picker is synchronised
 * with the document's selling price type and with the agenda filters through messenger
 * subscriptions, which SubscribeMessageHandlers and UnsubscribeMessageHandlers create and release
 * in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Components.SellingPrices;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents;

/// <summary>
/// The generic parameters bind one document type to its item type, view models, numbering series
/// and factory, so that rows wrap TDocumentItem and navigation opens TDocumentItemViewModel.
/// </summary>
public abstract class DocumentItemListChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
    ListChildViewModelBase<TDocumentViewModel, TDocument, DocumentItemGridRowViewModel<TDocumentItem>,
        NavigationParentItemDetail>
    where TDocument : Document<TDocumentItem>, new()
    where TDocumentItem : DocumentItem, new()
    where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
    where TNumericalSeries : NumericalSeriesBase, new()
    where TDocumentFactory : DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
    where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
{
    public const int TabIndex = 2;
    /// <summary>
    /// Both tokens stay null until SubscribeMessageHandlers runs, and UnsubscribeMessageHandlers
    /// resets them to null so a later subscribe call can create fresh subscriptions.
    /// </summary>
    private MvxSubscriptionToken clearSellingPriceListToken;
    private MvxSubscriptionToken onSellingPriceChangedMvxSubscriptionToken;
    /// <summary>
    /// Resolved from the IoC container on the first read of SellingPricePicker, then reused for the
    /// lifetime of this view model.
    /// </summary>
    private ISellingPricePicker sellingPricePicker;
    /// <summary>
    /// Invoked by OpenMenu when a list load finds no items; nothing happens if no handler has been
    /// assigned.
    /// </summary>
    public Action OpenMenuAction;
    private bool isDocumentItemsHeaderExpanded;

    public ISellingPricePicker SellingPricePicker =>
        sellingPricePicker ??= Mvx.IoCProvider.Resolve<ISellingPricePicker>();

    /// <summary>
    /// Subclasses override these flags. The header setter raises change notifications for the last
    /// two, so overrides may derive them from IsDocumentItemsHeaderExpanded.
    /// </summary>
    public virtual bool IsSellingPriceVisible => true;

    public virtual bool IsAdvanceInvoiceDeductionVisible => false;

    public virtual bool IsDocumentRestToPayVisible => false;

    /// <summary>
    /// Refreshed when the parent object changes and when a CurrencySymbol data change arrives.
    /// </summary>
    public string DocumentTotalPriceTitle => SharedStrings.TotalIn + Parent.Data.CurrencySymbol;

    private void OpenMenu()
    {
        OpenMenuAction?.Invoke();
    }

    /// <summary>
    /// The "C" format uses the current culture's currency pattern, not the document's
    /// CurrencySymbol.
    /// </summary>
    public string TotalPrice => Parent.Data.TotalPriceWithVAT.ToString("C");

    public virtual bool IsDocumentItemsHeaderExpandable => false;

    public bool IsDocumentItemsHeaderExpanded
    {
        get => isDocumentItemsHeaderExpanded;
        set
        {
            // Setting the current value again returns here without raising any notification.
            if (isDocumentItemsHeaderExpanded == value)
                return;

            isDocumentItemsHeaderExpanded = value;
            RaisePropertyChanged(nameof(IsDocumentItemsHeaderExpanded));
            RaisePropertyChanged(nameof(IsDocumentRestToPayVisible));
            RaisePropertyChanged(nameof(IsAdvanceInvoiceDeductionVisible));
        }
    }

    /// <summary>
    /// A new command is created on every read. Toggling does nothing unless a subclass makes the
    /// header expandable.
    /// </summary>
    public IMvxCommand DocumentItemsHeaderClickCommand =>
        new MvxCommand(() =>
        {
            if (!IsDocumentItemsHeaderExpandable)
                return;

            IsDocumentItemsHeaderExpanded = !IsDocumentItemsHeaderExpanded;
        });

    /// <summary>
    /// An async void wrapper, so the synchronous HandleDataChange can start a re-initialization
    /// without awaiting it.
    /// </summary>
    private async void InitSellingPrice()
    {
        await InitSellingPriceAsync();
    }

    /// <summary>
    /// Runs only for documents that implement ISellingPriceSupport. The selling price type falls
    /// back to the session's basic selling price code, and the date falls back to today from
    /// IDateTimeService. The casts to Document&lt;TDocumentItem&gt; hold because of the TDocument
    /// constraint.
    /// </summary>
    public async Task InitSellingPriceAsync()
    {
        if (Parent?.Data is ISellingPriceSupport sellingPriceSupport)
            await SellingPricePicker
                .WithSellingPriceType(sellingPriceSupport.SellingPriceType ??
                                      App.Session.BasicSellingPrice?.Code)
                .WithBusinessPartnerId(((Document<TDocumentItem>)Parent.Data)?.BusinessPartnerGuid)
                .WithConcept(Parent.IsConcept)
                .WithDate(((Document<TDocumentItem>)Parent.Data)?.Date ??
                          Mvx.IoCProvider.Resolve<IDateTimeService>().Today)
                .WithIsEditable(Parent.CanEditDocumentItemSignificantData)
                .Initialize();
    }

    /// <summary>
    /// Returns early while the picker has no prices loaded. Otherwise it picks the price whose Code
    /// equals the partner's type, then the user's default price by Guid. If neither is found, the
    /// current selection stays. Example: type "B" with no price coded "B" falls through to the
    /// default Guid.
    /// </summary>
    public void OnBusinessPartnerChanged(string sellingPriceType)
    {
        if (SellingPricePicker.SellingPrices.Count == 0)
            return;

        SellingPrice selectedSellingPrice = null;

        if (!sellingPriceType.IsNullOrWhiteSpace())
            selectedSellingPrice = SellingPricePicker.SellingPrices.FirstOrDefault(x => x.Code == sellingPriceType);

        if (selectedSellingPrice == null)
            if (App.Session.UserInfo.DefaultSellingPriceGuid != null)
                selectedSellingPrice =
                    SellingPricePicker.SellingPrices.FirstOrDefault(x =>
                        x.Guid == App.Session.UserInfo.DefaultSellingPriceGuid);

        if (selectedSellingPrice != null)
            SellingPricePicker.SelectedSellingPrice = selectedSellingPrice;
    }

    /// <summary>
    /// With no partner there is no partner type, so only the user's default price is considered. A
    /// missing default leaves the selection unchanged.
    /// </summary>
    public void OnBusinessPartnerCleared()
    {
        var selectedSellingPrice = App.Session.UserInfo.DefaultSellingPriceGuid != null
            ? SellingPricePicker.SellingPrices.FirstOrDefault(x =>
                x.Guid == App.Session.UserInfo.DefaultSellingPriceGuid)
            : null;

        if (selectedSellingPrice != null)
            SellingPricePicker.SelectedSellingPrice = selectedSellingPrice;
    }

    /// <summary>
    /// Replaces every row from a copy of the given list, so later changes to the caller's list do
    /// not alter the grid. The item objects themselves are shared. Parent.Data.Items is left
    /// untouched.
    /// </summary>
    public virtual void ChangeDocumentItems(List<TDocumentItem> items)
    {
        Parent.WasChanged = true;

        var clonedItems = items.ToList();

        var itemRowsResult = GetGridRows(clonedItems);
        Items = new MvxObservableCollection<DocumentItemGridRowViewModel<TDocumentItem>>(itemRowsResult);

        IsListEmpty = Items.Count == 0;
        Resort();
    }

    public void ChangeDocumentItem(TDocumentItem item)
    {
        Parent.WasChanged = true;

        var isNewDocumentItem = false;
        // Rows are matched by Guid. An empty Guid is always treated as a new item, even if a row
        // with an empty Guid exists.
        var itemIndex = Items.ToList().FindIndex(x => x.Guid == item.Guid);
        if (item.Guid != Guid.Empty && itemIndex > -1)
        {
            Items[itemIndex] = GetGridRow(item);
        }
        else
        {
            isNewDocumentItem = true;
            
            // A new item is ordered after the current maximum. Rows with Orders 1, 3 and 7 give
            // the new item Order 8, and an empty list gives it Order 1.
            var orderCounter = 0;
            if (this.Items != null && this.Items.Count > 0)
                orderCounter = this.Items.Max(x => x.Data.Order);
            item.Order = ++orderCounter;
            Items.Add(item: GetGridRow(item));
        }

        IsListEmpty = Items.Count == 0;
        // A replaced row keeps its index, so only an appended item needs a resort.
        if (isNewDocumentItem)
            Resort();

        // Cancels the token of any earlier AfterItemChanged run before starting one for this
        // change, so rapid edits each supersede the previous follow-up.
        AfterItemChangedCancellationToken?.Cancel();
        AfterItemChangedCancellationToken = new CancellationTokenSource();
        AfterItemChanged(AfterItemChangedCancellationToken.Token);
    }

    /// <summary>
    /// check ordering, so cached object is set in collection on corresponding position
    /// </summary>
    /// <param name="item"></param>
    /// <param name="position"></param>
    public void ChangeDocumentItemFromCache(TDocumentItem item, int position)
    {
        Parent.WasChanged = true;

        // The position is the ItemPosition that NavigateToItemDetailAsync sent with the cached
        // item. It must still index the same row; an index outside Items throws.
        var firstItem = Items[position];
        var secondItem = GetGridRow(item);

        var orderDifference = CheckItemOrderChange(firstItem, secondItem);

        Items[position] = secondItem;

        // A resort happens only when CheckItemOrderChange reports a text difference, even though
        // Resort itself sorts by Order.
        if (orderDifference)
            Resort();
        
        AfterItemChangedCancellationToken?.Cancel();
        AfterItemChangedCancellationToken = new CancellationTokenSource();
        AfterItemChanged(AfterItemChangedCancellationToken.Token);
    }

    public override async Task DeleteItem(DocumentItemGridRowViewModel<TDocumentItem> item, CancellationToken token)
    {
        // The document is flagged as changed before the deletability check, so a refused delete
        // still marks it.
        Parent.WasChanged = true;

        if (!item.Data.IsDeleteable)
            return;

        // Complet and suite items own child rows through ParentItemGuid. The
        // user chooses between deleting the children too and detaching them.
        if (item.Data.ItemTemplateType.In(
                (int)ItemTemplateTypeEnum.Complet,
                (int)ItemTemplateTypeEnum.Suite))
        {
            var childItems = Items.Where(i => i.Data.ParentItemGuid == item.Guid).ToList();
            if (childItems.Any())
            {
                var result =
                    await UserInteractionService.ShowYesNoDialogAsync(
                        "",
                        SharedStrings.DoYouWantToDeleteChildDocumentItems);

                // Yes removes the children from both the grid and the document. No keeps them but
                // clears ParentItemGuid and sets NoRelation, so they become standalone items.
                if (result)
                    foreach (var childItem in childItems)
                    {
                        Items.Remove(childItem);
                        Parent.Data.Items.Remove(childItem.Data);
                    }
                else
                    foreach (var childItem in childItems)
                    {
                        childItem.Data.ParentItemGuid = null;
                        childItem.Data.RelationType = (int)DocumentItemRelationType.NoRelation;
                    }
            }
        }

        Items.Remove(item);
        Parent.Data.Items.Remove(item.Data);

        // The recapitulation is recalculated only after the item has left Parent.Data.Items, so
        // the deleted amount is excluded. The parent's deletion hook runs last.
        Parent.RecalculateDocumentRecapitulationWithAdditionalData();

        IsListEmpty = Items.Count == 0;

        await Parent.OnDocumentItemDeleted(item.Data);
    }

    /// <summary>
    /// Arguments that are not item rows are ignored. The confirmation names the item's text when it
    /// has any.
    /// </summary>
    public virtual ICommand DeleteClick => new MvxAsyncCommand<ListItemMenuClickEventArgs>(async args =>
    {
        if (!(args.Item is DocumentItemGridRowViewModel<TDocumentItem> item))
            return;

        var msg = item.Data.Text.IsNullOrWhiteSpace()
            ? SharedStrings.DialogItemDeleteWithoutText
            : string.Format(SharedStrings.DialogItemDelete, item.Data.Text);

        var result = await UserInteractionService.ShowYesNoDialogAsync(title: SharedStrings.DialogDeleteTitle,
            message: msg);

        if (result)
            await DeleteItem(item, CancellationToken.None);
    });

    public override void SearchFilter(string keyword)
    {
        // Matches any part of the item text, ignoring case. An empty keyword shows all items.
        if (Parent?.Data?.Items != null)
            Items = new MvxObservableCollection<DocumentItemGridRowViewModel<TDocumentItem>>(
                Parent.Data.Items.Where(x => string.IsNullOrEmpty(keyword) ||
                                             (x.Text?.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0)
                    .Select(x => new DocumentItemGridRowViewModel<TDocumentItem>(Parent.DocumentService.SupportedRegistrationNumberTypes, x)));

        // This reflects the filtered result, so a keyword with no matches reports an empty list.
        IsListEmpty = Items.Count == 0;
    }

    /// <summary>
    /// Set after each load to whether the list came out empty.
    /// </summary>
    public bool OpenItemsMenu { get; set; }

    protected override Task LoadListAsync(CancellationToken token)
    {
        // When the parent or its item list is null, the previous Items collection is kept.
        if (Parent?.Data?.Items != null)
        {
            var gridRowsResult = GetGridRows(Parent.Data.Items);
            Items = new MvxObservableCollection<DocumentItemGridRowViewModel<TDocumentItem>>(
                gridRowsResult.OrderBy(x => x.Data.Order));
        }

        IsListEmpty = Items.Count == 0;

        // An empty document opens the menu through OpenMenuAction.
        if (IsListEmpty)
            OpenMenu();

        OpenItemsMenu = IsListEmpty;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The projection is materialized into a List, so each row is constructed once and not again
    /// per enumeration.
    /// </summary>
    private IEnumerable<DocumentItemGridRowViewModel<TDocumentItem>> GetGridRows(IEnumerable<TDocumentItem> documentItems)
    {
        return new List<DocumentItemGridRowViewModel<TDocumentItem>>(documentItems.Select(x =>
            new DocumentItemGridRowViewModel<TDocumentItem>(Parent.DocumentService.SupportedRegistrationNumberTypes, x)));
    }

    private DocumentItemGridRowViewModel<TDocumentItem> GetGridRow(TDocumentItem documentItem)
    {
        return new DocumentItemGridRowViewModel<TDocumentItem>(Parent.DocumentService.SupportedRegistrationNumberTypes, documentItem);
    }

    public override async Task LoadAdditionalData()
    {
        await base.LoadAdditionalData();

        // Each item is given the document's currency symbol after the base load finishes.
        if (Items?.Any() == true)
            foreach (var item in Items)
                item.Data.CurrencySymbol = Parent.Data.CurrencySymbol;
    }

    /// <summary>
    /// Rows offer no per-item actions here.
    /// </summary>
    public override List<string> GetActionList(DocumentItemGridRowViewModel<TDocumentItem> item)
    {
        return new List<string>();
    }

    public override void HandleParentChange(ParentDataObjectChanged message)
    {
        base.HandleParentChange(message);
        
        // A new parent object can carry a different total and currency, so both bound texts are
        // refreshed.
        RaisePropertyChanged(nameof(TotalPrice));
        RaisePropertyChanged(nameof(DocumentTotalPriceTitle));
    }
    
    public override void HandleDataChange(ParentDataChanged message)
    {
        if (message.Property.Equals(nameof(Document<TDocumentItem>.TotalPriceWithVAT)))
            RaisePropertyChanged(nameof(TotalPrice));
        
        // Only an Items change reloads the whole list. Other properties trigger narrower
        // refreshes.
        if (message.Property.Equals(nameof(Document<TDocumentItem>.Items)))
            LoadList(CancellationToken.None);

        // The picker is initialized with the document date, so a date change re-initializes it.
        if (message.Property == nameof(Document<TDocumentItem>.Date))
            InitSellingPrice();

        // Clearing the document's selling price type selects the basic price in the picker; it is
        // null if the picker has none.
        if (Parent.Data is ISellingPriceSupport sellingPriceSupportModel &&
            message.Property.Equals(nameof(ISellingPriceSupport.SellingPriceType)))
            if (string.IsNullOrEmpty(sellingPriceSupportModel.SellingPriceType))
                SellingPricePicker.SelectedSellingPrice =
                    SellingPricePicker.SellingPrices.FirstOrDefault(x => x.Type == SellingPriceTypeEnum.BasicPrice);
      
        if (message.Property.Equals(nameof(Document<TDocumentItem>.CurrencySymbol)))
        {
            RaisePropertyChanged(nameof(DocumentTotalPriceTitle));
        }
    }

    /// <summary>
    /// Builds a new collection ordered by Order. OrderBy is stable, so rows with equal Order keep
    /// their relative positions.
    /// </summary>
    protected override void Resort()
    {
        Items = new MvxObservableCollection<DocumentItemGridRowViewModel<TDocumentItem>>(
            Items.OrderBy(x => x.Data.Order));
    }

    /// <summary>
    /// Returns true if either row is null or if the text appeared, disappeared or changed.
    /// Blank-to-blank counts as no change. The comparison is ordinal and case-sensitive, so "Bolt"
    /// to "bolt" returns true, while null to "  " returns false.
    /// </summary>
    protected override bool CheckItemOrderChange(DocumentItemGridRowViewModel<TDocumentItem> oldItem,
        DocumentItemGridRowViewModel<TDocumentItem> newItem)
    {
        if (oldItem == null || newItem == null)
            return true;

        if (string.IsNullOrWhiteSpace(oldItem.Data.Text) && !string.IsNullOrWhiteSpace(newItem.Data.Text))
            return true;

        if (!string.IsNullOrWhiteSpace(oldItem.Data.Text) && string.IsNullOrWhiteSpace(newItem.Data.Text))
            return true;

        if (string.IsNullOrWhiteSpace(oldItem.Data.Text) && string.IsNullOrWhiteSpace(newItem.Data.Text))
            return false;

        return !oldItem.Data.Text.Equals(newItem.Data.Text);
    }

    protected override bool CheckItemOwnership(DocumentItemGridRowViewModel<TDocumentItem> item)
    {
        // A row belongs to this document when its MasterGuid equals the document's Guid.
        return item.Data.MasterGuid == Parent.Data.Guid;
    }

    protected override async Task ItemSelectedAction(DocumentItemGridRowViewModel<TDocumentItem> item)
    {
        // Invoices are looked up only outside edit mode and for items flagged HasInvoice. Every
        // other case goes straight to the item detail.
        if (Parent.IsInEditMode || !item.Data.HasInvoice)
        {
            await NavigateToItemDetailAsync(item);
            return;
        }
        
        var invoiceList = await GetRelatedInvoicesAsync(item.Guid);
        var itemChoices = new List<ChoiceDialogItem<ItemDetailChoiceEnum>>
        {
            ChoiceDialogItem.Create(SharedStrings.InvoiceToItemDetail, ItemDetailChoiceEnum.ShowItemDetail, async () => await NavigateToItemDetailAsync(item))
        };

        // With no invoices found, the dialog is skipped. A single invoice gets a generic label.
        // Several invoices each get their own entry, ordered by document number, after the detail
        // entry.
        switch (invoiceList.Count)
        {
            case 0:
                await NavigateToItemDetailAsync(item);
                return;
            case 1:
                itemChoices.Add(ChoiceDialogItem.Create(SharedStrings.DocShowFV, ItemDetailChoiceEnum.ShowIssuedInvoice, async () => await ShowInvoiceByGuidAsync(invoiceList[0].Guid)));
                break;
            default:
                if (invoiceList.Count > 1)
                {
                    itemChoices.AddRange(invoiceList.OrderBy(x => x.DocumentNumber).Select(invoice =>
                        ChoiceDialogItem.Create(string.Format(SharedStrings.ShowInvoiceDetail, invoice.DocumentNumber),
                            ItemDetailChoiceEnum.ShowIssuedInvoice, async () => await ShowInvoiceByGuidAsync(invoice.Guid))));
                }
                break;
        }

        var choices = ChoiceDialogArgs.CreateWithTitle(SharedStrings.Display, itemChoices);
        await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choices);
    }
    
    /// <summary>
    /// The base version returns an empty list, so without an override every selection opens the
    /// item detail.
    /// </summary>
    protected virtual Task<List<DataModels.Documents.IssuedInvoice>> GetRelatedInvoicesAsync(Guid itemGuid)
    {
        return Task.FromResult(new List<DataModels.Documents.IssuedInvoice>());
    }
    
    protected async Task NavigateToItemDetailAsync(DocumentItemGridRowViewModel<TDocumentItem> item)
    {
        // The item travels through NavigationStaticCache instead of being reloaded. Its index lets
        // ChangeDocumentItemFromCache write the edited copy back into the same row.
        var itemPosition = Items.IndexOf(item);
        NavigationStaticCache.CachedObject = item.Data;

        // Runs before the init parameters are built and before navigating.
        Parent.ComputeRegistrationNumberQuantityDifferenceAndSetToCache();

        await NavigateToAsync<TDocumentItemViewModel, DocumentItemViewModelInitParam>(
            new DocumentItemViewModelInitParam
            {
                Guid = item.Guid,
                ParentGuid = Parent.Data.Guid,
                IsEditable = Parent.CanEditDocumentItemAnyData,
                CanEditDocumentItemSignificantData = Parent.CanEditDocumentItemSignificantData,
                ItemPosition = itemPosition,
                IsInEditMode = Parent.IsInEditMode,
                IsFromStaticCache = true,
                OriginalTransferredItemTemplateQuantity = Parent.GetOriginalTransferredItemTemplateQuantity(item.Data),
                OriginalTransferredRegistrationNumberQuantity = Parent.GetOriginalTransferredRegistrationNumberQuantity(item.Data),
                CurrencySymbol = Parent.Data.CurrencySymbol,
                ExchangeRate = Parent.PassExchangeRate(),
                VatCalculationMethod = Parent.Data.VatCalculationMethod,
                DocumentDateForDeterminingVatCalculationMethod = Parent.Data.DetermineDocumentDateForVatCalculation(),
                IsDocumentInVatPayerMode = item.Data.IsItemInVatPayerMode(),
                DocumentExported = Parent.Exported,
                DocumentHasLiquidation = Parent.HasLiquidation,
                IsDocumentFinished = Parent.IsDocumentFinished,
                TransferredItemTemplateQuantityFromOtherUnsavedDocumentItems = GetTransferredItemTemplateQuantityFromOtherUnsavedDocumentItems(item.Data),
                TransferredRegistrationNumberQuantityFromOtherUnsavedDocumentItems = GetTransferredRegistrationNumberQuantityOtherDocumentItems(item.Data, GetOtherUnsavedDocumentItems(item.Data)),
                DocumentVatRateValidityDate = Mvx.IoCProvider.Resolve<IDocumentCalculationService<TDocument, TDocumentItem>>().GetDocumentVatRateValidityDate(Parent.Data),
                HasDocumentLiquidation = Parent.HasLiquidation
            });
    }

    /// <summary>
    /// When the invoice is missing or inaccessible, the method returns without navigating.
    /// </summary>
    private async Task ShowInvoiceByGuidAsync(Guid invoiceGuid)
    {
        var service = Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>();
        if (!await service.CheckIfDocumentExistAndUserHasAccess(invoiceGuid))
        {
            return;
        }

        await NavigateToAsync<IssuedInvoiceViewModel, NavigationParentItemDetail>(
            new NavigationParentItemDetail { Guid = invoiceGuid });
    }

    protected override void BackupState(IMvxBundle bundle)
    {
        base.BackupState(bundle);
        // The currency symbol is stored so RestoreState can reapply it to the rows.
        bundle.WriteValue("CurrencySymbol", Parent.Data.CurrencySymbol);
    }

    protected override void RestoreState(IMvxBundle bundle)
    {
        base.RestoreState(bundle);
        // If the bundle lacks the value, the read falls back to the document's current symbol.
        var oldCurrency = bundle.ReadValue("CurrencySymbol", Parent.Data.CurrencySymbol);
        if (Parent?.Data?.Items is null)
        {
            return;
        }

        foreach (var item in Items)
        {
            item.Data.CurrencySymbol = oldCurrency;
        }
    }
    
    protected override void SubscribeMessageHandlers()
    {
        base.SubscribeMessageHandlers();

        // The ??= guard prevents duplicate subscriptions when this runs more than once before an
        // unsubscribe.
        clearSellingPriceListToken ??= Messenger.Subscribe<ClearSellingPriceListMessage>(ClearSellingPriceList);
        onSellingPriceChangedMvxSubscriptionToken ??= Messenger.Subscribe<SellingPriceChangedMessage>(x => UpdateSellingPriceData(x.SelectedSellingPrice));
    }

    protected override void UnsubscribeMessageHandlers()
    {
        base.UnsubscribeMessageHandlers();

        clearSellingPriceListToken?.Dispose();
        clearSellingPriceListToken = null;
        onSellingPriceChangedMvxSubscriptionToken?.Dispose();
        onSellingPriceChangedMvxSubscriptionToken = null;
    }

    /// <summary>
    /// An async void handler, because the messenger callback cannot await. A non-null price whose
    /// Code differs from the document's type is written to the document. Otherwise a null or empty
    /// type is normalized to string.Empty.
    /// </summary>
    private async void UpdateSellingPriceData(SellingPrice sellingPrice)
    {
        if (Parent.Data is not ISellingPriceSupport)
            return;

        var sellingPriceSupportModel = (ISellingPriceSupport)Parent.Data;

        if (sellingPrice != null && sellingPriceSupportModel.SellingPriceType != sellingPrice.Code)
            sellingPriceSupportModel.SellingPriceType = sellingPrice.Code;
        else if (string.IsNullOrEmpty(sellingPriceSupportModel.SellingPriceType))
            sellingPriceSupportModel.SellingPriceType = string.Empty;

        await UpdateAgendaFilterSellingPrice(sellingPrice);
    }

    private async Task UpdateAgendaFilterSellingPrice(SellingPrice? sellingPrice)
    {
        // A null price leaves both agenda filters unchanged.
        if (sellingPrice is null)
        {
            return;
        }
        
        var filterViewModelService = Mvx.IoCProvider.Resolve<FilterViewModelService>();
        await filterViewModelService.UpdateItemTemplateTransferAgendaFilterModelByParentViewModelType(filter =>
        {
            filter.AmountFilterSectionModel.SellingPriceId = sellingPrice.Guid;
        });
        
        // The registration-number transfer filter is updated only when at least one supported
        // registration number type has registration numbers.
        if (Parent.DocumentService.SupportedRegistrationNumberTypes.Any(x => x.HasRegistrationNumber()))
        {
            await filterViewModelService.UpdateRegistrationNumberTransferAgendaFilterModelByParentViewModelType(
                filter =>
                {
                    filter.AmountForRegistrationNumberFilterSectionModel.SellingPriceId = sellingPrice.Guid;
                });
        }
    }
    
    /// <summary>
    /// Clears Selling Price List for required type
    /// </summary>
    /// <remarks>
    /// Using typeof 'TDocument', because message can
    /// be sent by any document with same type as this one.
    /// </remarks>
    /// <param name="message">Message with information of what type should be cleared.</param>
    private void ClearSellingPriceList(ClearSellingPriceListMessage message)
    {
        // IsAssignableFrom also accepts messages whose entity type derives from TDocument.
        if (!typeof(TDocument).IsAssignableFrom(message.EntityType))
            return;

        SellingPricePicker.Clear();
    }

    /// <summary>
    /// Null quantities count as zero. Two other unsaved items for the same template with quantities
    /// 2 and 3 give 5.
    /// </summary>
    private decimal GetTransferredItemTemplateQuantityFromOtherUnsavedDocumentItems(TDocumentItem item)
    {
        return GetOtherUnsavedDocumentItems(item).Sum(x => x.Quantity ?? 0);
    }

    private IEnumerable<TDocumentItem> GetOtherDocumentItems(TDocumentItem item)
    {
        // Selects the other rows that have the same item template and a non-null quantity. The
        // item itself is excluded by Guid.
        return Items.Where(x => x.Guid != item.Guid && x.Data.ItemTemplateGuid == item.ItemTemplateGuid && x.Data.Quantity != null)
            .Select(x => x.Data);
    }
    
    private IEnumerable<TDocumentItem> GetOtherUnsavedDocumentItems(TDocumentItem item)
    {
        // Keeps only items whose MasterGuid is empty, meaning they are not yet tied to a stored
        // document.
        return GetOtherDocumentItems(item).
            Where(x => x.MasterGuid.IsEmpty());
    }
    
    private decimal GetTransferredRegistrationNumberQuantityOtherDocumentItems(TDocumentItem item, IEnumerable<TDocumentItem> filteredItems)
    {
        // Items without registration number support contribute nothing. Otherwise it sums the
        // quantities of the filtered items that share this item's registration number Guid.
        if (item is not IRegistrationNumberSupport registrationNumberSupport)
            return 0;
        
        var result = filteredItems.OfType<IRegistrationNumberSupport>()
            .Where(x => x.RegistrationNumberGuid == registrationNumberSupport.RegistrationNumberGuid)
            .Sum(x => x.Quantity ?? 0);
        return result;
    }
}
