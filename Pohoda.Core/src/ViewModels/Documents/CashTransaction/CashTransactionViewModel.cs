/*
 * Drives the edit and detail screen of a cash transaction document whose items can settle issued
 * invoices and advance invoices, and keeps its EET sale registration state in step with those
 * settled documents. LoadDataAsync reads the document, its numerical series and the EET
 * eligibility derived from its liquidated documents. Editing then runs in a fixed order: turning
 * edit mode on snapshots the liquidated amounts, and PayDocumentCommand snapshots the items and
 * opens the payment picker. The picker's result comes back as an ItemChangedMessage, and
 * MainFabActionAsync validates and saves it. The save goes through the server API when liquidation
 * links change, and otherwise through local storage and background sync. After a save or delete,
 * subscribers of the affected invoices and advance invoices get change messages.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Nito.AsyncEx;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Eet;
using Pohoda.Core.Eet.Calculation.Services;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionViewModel
        : AccountableDocumentViewModelBase<DataModels.Documents.CashTransaction, CashTransactionItem,
            CashTransactionViewModel, CashTransactionNumericalSerie, CashTransactionFactory,
            CashTransactionItemViewModel>, IEetDocumentViewModel
    {
        /// <summary>
        /// Per-document totals of liquidated documents as they stood when edit mode was turned on.
        /// PayDocumentCommand subtracts them from the current totals. The constructor starts it
        /// empty, so before edit mode every current amount counts as a full increase.
        /// </summary>
        private List<LiquidatedDocumentInfo> originalLiquidatedAmounts;
        /// <summary>
        /// Copy of Data.Items taken just before the payment picker opens. OnItemChangedMessage
        /// compares the picker's result against it to find items the picker removed.
        /// </summary>
        private List<CashTransactionItem> originalItems;
        /// <summary>
        /// Cancellation source for the running delete. Each DeleteEntityAsync cancels the previous
        /// one and replaces it.
        /// </summary>
        public CancellationTokenSource DeleteToken;
        /// <summary>
        /// Set when SynchronizeUpdatedEntityToApiOnBackground has already run sale registration and
        /// printing. The update branch of MainFabActionAsync checks it so a document opened from a
        /// liquidation is not processed twice.
        /// </summary>
        private bool wasSentToEetDuringSaving = false;

        #region Properties

        /// <summary>
        /// Currency and exchange rate fields are used as follows: the currency can't be changed
        /// here, while the rate can be edited only in edit mode.
        /// </summary>
        public override bool IsForeignCurrencyEditable => false;
        public override bool IsExchangeRateEditable => IsInEditMode;
        /// <summary>
        /// EET child view model, created in LoadChildrenViewModels. Most EET-related overrides
        /// below forward to it.
        /// </summary>
        public CashTransactionEetChildViewModel EetViewModel { get; protected set; }
        public override string Title => SharedStrings.InvoicePD;
        /// <summary>
        /// Ordinary items can't be added once any item is linked to an invoice or advance invoice.
        /// </summary>
        public bool CanAddItem => !HasLiquidatingItems;

        /// <summary>
        /// Liquidation items can be added only while no ordinary item is present (every item has an
        /// invoice or advance invoice link) and the document is not in foreign currency. An empty
        /// document qualifies. With CanAddItem this keeps a document to one kind of item.
        /// </summary>
        public bool CanAddLiquidationItem => !ItemsViewModel.Items.Any(x => !x.AdvanceInvoiceGuid.HasValue && !x.InvoiceGuid.HasValue)
                                             && !Data.IsDocumentInForeignCurrency;

        /// <summary>
        /// True when at least one item is linked to an issued invoice or an advance invoice.
        /// </summary>
        public bool HasLiquidatingItems { get { return ItemsViewModel.Items.Any(x => x.AdvanceInvoiceGuid.HasValue || x.InvoiceGuid.HasValue); } }

        #endregion

        #region Overrides

        protected override string CurrentApplicationPositionId => "CashTransaction";
        /// <summary>
        /// Index of the EET page among the screen's tabs.
        /// </summary>
        public int EetPageIndex { get { return 3; } }
        #endregion

        public CashTransactionViewModel()
        {
            originalLiquidatedAmounts = new List<LiquidatedDocumentInfo>();
        }

        /// <summary>
        /// Handles the picker's result for this same document. Picker results for other documents
        /// are ignored, and non-SELECTED actions go to the base class.
        /// </summary>
        protected override void OnItemChangedMessage(ItemChangedMessage<DataModels.Documents.CashTransaction> message)
        {
            // No document is loaded yet, so there is nothing to merge into.
            if (Data == null)
            {
                return;
            }

            if (message.Action == ItemActionEnum.SELECTED)
            {
                if (message.Item.Guid == Data.Guid)
                {
                    // Items in the pre-picker snapshot whose Guid is missing from the returned
                    // document were removed in the picker. They are queued for deletion so the
                    // next save removes them and their liquidation records.
                    var deletedItems = originalItems.Where(originalItem => !message.Item.Items.Any(newItem => originalItem.Guid == newItem.Guid));
                    ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete.AddRange(deletedItems);
                    WasChanged = true;
                    FromPicker = true;

                    // Replaces the document with the picker's version, then recalculates totals so
                    // the recapitulation and the item list total match the new items.
                    Data = message.Item;
                    RecalculateDocumentRecapitulation();
                    ItemsViewModel.RaisePropertyChanged(nameof(ItemsViewModel.TotalPrice));

                    // The set of liquidated documents may have changed, so EET eligibility is
                    // re-evaluated. This is a fire-and-forget call that reports its own errors.
                    UpdateEetStatusByLiquidatedDocuments();
                }
            }
            else
            {
                base.OnItemChangedMessage(message);
            }
        }

        /// <summary>
        /// After the base removal, EET eligibility is re-evaluated only when the deleted item was a
        /// liquidation item. Ordinary items don't affect it.
        /// </summary>
        public override async Task OnDocumentItemDeleted(CashTransactionItem item)
        {
            await base.OnDocumentItemDeleted(item);

            if (item.InvoiceGuid.IsNullOrEmpty() && item.AdvanceInvoiceGuid.IsNullOrEmpty())
            {
                return;
            }

            await UpdateEetStatusByLiquidatedDocumentsAsync();
        }

        /// <summary>
        /// Async void wrapper used from synchronous handlers. Any failure is logged with the type
        /// and method name and shown as a data-loading error instead of escaping the event handler.
        /// </summary>
        private async void UpdateEetStatusByLiquidatedDocuments()
        {
            try
            {
                await UpdateEetStatusByLiquidatedDocumentsAsync();
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(UpdateEetStatusByLiquidatedDocuments)}"));
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingData);
            }
        }

        /// <summary>
        /// Decides whether the document may be sent to EET based on the documents it liquidates. If
        /// none are liquidated, or at least one liquidated document was itself sent to EET, the
        /// status becomes Waiting and sending is allowed. If documents are liquidated but none was
        /// sent, the status becomes DoNotSend and sending is blocked. Documents the EET client does
        /// not allow to be marked for sending are left untouched.
        /// </summary>
        private async Task UpdateEetStatusByLiquidatedDocumentsAsync()
        {
            if (!MPohodaEetClient.CanMarkDocumentForSendingToEet(Data))
            {
                return;
            }

            var cashTransactionService = Mvx.IoCProvider.Resolve<CashTransactionService>();
            var liquidatedDocuments = await cashTransactionService.LoadLiquidatedDocumentsAsync(Data, CancellationToken.None);

            // Filters the liquidated documents down to those already registered in EET. The list
            // is materialised because it is tested more than once.
            var liquidationSentToEet = Mvx.IoCProvider
                .Resolve<CashTransactionEetCalculationService>().RetainLiquidatedDocumentsSentToEet(liquidatedDocuments).ToList();
            // While LoadDataAsync is running, only the permission flag is set, using the same rule
            // as below. The status itself is not changed, so a loaded document keeps the status it
            // was stored with.
            if (IsLoadDataAsyncInProgress)
            {
                EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments = !liquidatedDocuments.Any() || liquidationSentToEet.Any();
                return;
            }

            if (liquidatedDocuments.Any())
            {
                if (liquidationSentToEet.Any())
                {
                    EetViewModel.UpdateEetStatusByLiquidatedDocuments(DocumentEetStatusEnum.Waiting, manuallyAllowedToSendToEet: true);
                }
                else
                {
                    EetViewModel.UpdateEetStatusByLiquidatedDocuments(DocumentEetStatusEnum.DoNotSend, manuallyAllowedToSendToEet: false);
                }
            }
            else
            {
                EetViewModel.UpdateEetStatusByLiquidatedDocuments(DocumentEetStatusEnum.Waiting, manuallyAllowedToSendToEet: true);
            }
        }

        /// <summary>
        /// A new document has no liquidated documents yet, so EET sending starts out allowed.
        /// </summary>
        protected override async Task CreateNewEntityAsync()
        {
            await base.CreateNewEntityAsync();
            EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments = true;
        }

        /// <summary>
        /// Loads the document and its numerical series, runs the liquidation check, sets EET
        /// eligibility and child data, and picks the first tab. If the screen is restored from a
        /// bundle, Data is kept as restored and not read again.
        /// </summary>
        protected override async Task LoadDataAsync(CancellationToken token)
        {
            //must be there to allow correct update of invoice numerical series
            FromPicker = true;
            if (!IsRestoredFromBundle)
            {
                Data = await Mvx.IoCProvider.Resolve<CashTransactionService>().GetDocumentWithItemsAsync(GetEntityGuidToLoad(), token);
            }

            // Cancellation is checked once, after the document read. Later awaited calls receive
            // the token themselves.
            if (token.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }

            if (Data != null)
            {
                defaultNumericalSerie = await Mvx.IoCProvider.Resolve<CashTransactionNumericalSeriesService>().FindNumericalSerieAsync(
                    Data.DocumentType, Data.Date, Data.CashRegisterGuid, token);

                // If no matching series exists locally, it is fetched from the API. Meanwhile
                // isNumericalSeriesLoaded is false and IsEditable is re-raised. If the API returns
                // null, the flag stays false.
                if (defaultNumericalSerie == null)
                {
                    try
                    {
                        isNumericalSeriesLoaded = false;
                        RaisePropertyChanged(() => IsEditable);
                        defaultNumericalSerie = await LoadNumericalSerieFromApi(token, Data.CashRegisterGuid);
                        if (defaultNumericalSerie != null)
                        {
                            isNumericalSeriesLoaded = true;
                            RaisePropertyChanged(() => IsEditable);
                        }
                    }
                    catch (Exception) //this fixes the problem when user is awake while this laoding takes places and loses connection. And returned back before his inactivity timer expires
                    {
                        isNumericalSeriesLoaded = true;
                        RaisePropertyChanged(() => IsEditable);
                    }

                }

                // The loaded series and document number become the baseline. MainFabActionAsync
                // compares against this baseline to detect a series change and to decrease the old
                // offline series.
                ActualNumericalSerie = defaultNumericalSerie;
                defaultDocumentNumber = Data.DocumentNumber;
                Exported = Data.Exported();

                // Any liquidation check still running from an earlier load is cancelled before a
                // new one starts, so two checks can't overlap.
                CheckLiquidationTokenSource?.Cancel();
                CheckLiquidationTokenSource = new CancellationTokenSource();
                await CheckLiquidation(CheckLiquidationTokenSource.Token);

                await ItemsViewModel.InitSellingPriceAsync();

                // Runs while IsLoadDataAsyncInProgress is expected to be true, so only the EET
                // permission flag is set here.
                await UpdateEetStatusByLiquidatedDocumentsAsync();

                // load additional data by individual children view models
                await LoadAdditionalChildViewModelData();
                // When opened from a liquidation, tab index 2 is activated and edit mode is
                // switched on at once so the user can save straight away.
                if (InitParameters.IsOpenedFromLiquidation)
                {
                    ActivateTab(2);
                    IsInEditMode = true;
                }
                else
                {
                    // when invoice is not opened from Issued Invoice or Advance Invoice detail activate the summary view
                    HandleInitialTabActivation();
                }
            }

            // The clone and delete flags are applied on the main thread after a 200 ms pause. If
            // Data is null they keep their previous values.
            await Task.Delay(200);

            InvokeOnMainThread(() =>
            {
                if (Data != null)
                {
                    IsCloneAble = Data.IsCloneable;
                    IsDeleteable = Data.IsDeleteable;
                }
            });
        }

        /// <summary>
        /// Per-document change between two sets of liquidated amounts. Documents in the current set
        /// get current minus original, with a missing original counting as 0. Documents that only
        /// appear in the original set get their negated amount. Example: original {A:100, B:50} and
        /// current {A:120, C:30} give A:+20, C:+30, B:-50. ToDictionary requires Guids in
        /// originalAmounts to be unique, which ComputeLiquidatedAmounts ensures by grouping.
        /// </summary>
        private List<LiquidatedDocumentInfo> ComputeLiquidatedAmountDifference(List<LiquidatedDocumentInfo> originalAmounts, List<LiquidatedDocumentInfo> currentAmounts)
        {
            List<LiquidatedDocumentInfo> difference = new List<LiquidatedDocumentInfo>();
            Dictionary<Guid, LiquidatedDocumentInfo> originalAmountsDict = originalAmounts.ToDictionary(a => a.Guid);

            foreach (var current in currentAmounts)
            {
                LiquidatedDocumentInfo original = originalAmountsDict.GetValueOrDefault(current.Guid);
                decimal originalAmount = original?.Amount ?? 0m;

                difference.Add(new LiquidatedDocumentInfo(current.Guid, current.InvoiceType, current.Amount - originalAmount));
            }

            var currentlyLiquidatedDocumentIds = currentAmounts.Select(a => a.Guid).ToHashSet();

            var unliquidatedDocuments = originalAmounts.Where(a => !currentlyLiquidatedDocumentIds.Contains(a.Guid));
            foreach (var unliquidatedDocument in unliquidatedDocuments)
            {
                difference.Add(new LiquidatedDocumentInfo(unliquidatedDocument.Guid, unliquidatedDocument.InvoiceType, -unliquidatedDocument.Amount));
            }

            return difference;
        }

        /// <summary>
        /// Sums price plus VAT of the items linked to each issued invoice and to each advance
        /// invoice, one entry per linked document. Example: two items for invoice X at 100 + 21 and
        /// 50 + 10.5 give one X entry of 181.5. An item is counted under the invoice if it has an
        /// invoice link and under the advance invoice if it has that link. Items with neither link
        /// are ignored.
        /// </summary>
        private List<LiquidatedDocumentInfo> ComputeLiquidatedAmounts()
        {
            List<LiquidatedDocumentInfo> invoiceResult = Data.Items
                .Where(i => i.InvoiceGuid.HasValue)
                .GroupBy(i => i.InvoiceGuid.Value)
                .Select(g => new LiquidatedDocumentInfo(g.Key, InvoiceTypeEnum.IssuedInvoice, g.Sum(i => i.Price + i.PriceVAT)))
                .ToList();

            List<LiquidatedDocumentInfo> advanceInvoiceResult = Data.Items
                .Where(i => i.AdvanceInvoiceGuid.HasValue)
                .GroupBy(i => i.AdvanceInvoiceGuid.Value)
                .Select(g => new LiquidatedDocumentInfo(g.Key, InvoiceTypeEnum.IssuedAdvanceInvoice, g.Sum(i => i.Price + i.PriceVAT)))
                .ToList();

            // Invoice entries come first, then advance invoice entries. The result is empty for a
            // document with no liquidation items.
            var result = invoiceResult.Concat(advanceInvoiceResult).ToList();
            return result;
        }

        /// <summary>
        /// Loads all view models that are used by the view (pages) in this main view model.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new CashTransactionHeaderChildViewModel(this);
            DetailViewModel = new CashTransactionDetailChildViewModel(this);
            EetViewModel = new CashTransactionEetChildViewModel(this);
            NoteViewModel = new CashTransactionNoteChildViewModel(this);
            ItemsViewModel = new CashTransactionItemListChildViewModel(this);
            VatViewModel = new CashTransactionVatChildViewModel(this);
        }

        #region Commands

        /// <summary>
        /// The getter builds a new command on each access. The payment picker needs a connection,
        /// so without one the user gets a message and nothing else happens.
        /// </summary>
        public ICommand PayDocumentCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.PayWithCashTransactionNoInternetConnection);
                        return;
                    }

                    // Current amounts are compared with the snapshot from the start of edit mode.
                    // The picker thus receives both the totals and the net change per liquidated
                    // document.
                    var liquidatedAmounts = ComputeLiquidatedAmounts();
                    var liquidatedAmountsDifferences = ComputeLiquidatedAmountDifference(originalLiquidatedAmounts, liquidatedAmounts);

                    // Snapshot of the items before the picker may change them.
                    // OnItemChangedMessage uses it to find removed items.
                    originalItems = new List<CashTransactionItem>(Data.Items);
                    // The document and both amount lists go through the static navigation cache
                    // rather than as navigation parameters. The picker returns its result through
                    // an ItemChangedMessage with action SELECTED.
                    NavigationStaticCache.CachedObject = new DocumentPaymentPickerTransferData(Data, liquidatedAmounts, liquidatedAmountsDifferences);
                    NavigateTo<DocumentPaymentPickerViewModel>(new NavigationParentItemDetail());
                });
            }
        }

        /// <summary>
        /// Saves the document when it is in edit mode and was changed, is new, or was opened from a
        /// liquidation, and then leaves edit mode. Outside that case, it toggles edit mode unless a
        /// sync is running. A failed validation, cancelled save or any error path returns early,
        /// which skips ToggleEditMode so the screen stays in edit mode.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            if (IsInEditMode && (WasChanged || Data.Guid == Guid.Empty || InitParameters.IsOpenedFromLiquidation))
            {
                Errors.Clear();
                IsCloneAble = Data.IsCloneable;
                IsDeleteable = Data.IsDeleteable;
                List<ValidationResult> errors = new List<ValidationResult>();
                if (await ValidateEntity(errors))
                {
                    // Shows a warning about item templates when needed. If the user does not
                    // confirm, the save is abandoned.
                    if (!await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded<
                        DataModels.Documents.CashTransaction,
                        CashTransactionItem>(Data))
                        return;

                    using (var indicator = DoWithProgressIndicator(SharedStrings.DocumentSaveOnline))
                    {
                        // Any earlier save still in progress is cancelled, and all calls in this
                        // save share the new token.
                        MainFabCommandTokenSource?.Cancel();
                        MainFabCommandTokenSource = new CancellationTokenSource();
                        var token = MainFabCommandTokenSource.Token;

                        // Amounts are checked and corrected before anything is stored or sent, so
                        // rounding differences don't reach the server.
                        DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<DataModels.Documents.CashTransaction, CashTransactionItem>(Data).
                            CheckAndFixDocumentAmounts(Data, "Update entity"); //fix amounts before saving

                        // New, unsaved items linked to an invoice or advance invoice are saved
                        // through the server API. The server has to record the liquidations, so
                        // this path needs a connection.
                        if (Data.Items.Any(x => x.Guid == Guid.Empty && (x.AdvanceInvoiceGuid.HasValue || x.InvoiceGuid.HasValue)))
                        {
                            if (!CrossConnectivity.Current.IsConnected)
                            {
                                await UserInteractionService.ShowMessageAsync(SharedStrings.UpdateCashTransactionNoConnection);
                                return;
                            }

                            var service = new CashTransactionFactory();
                            var newLiquidationItems = Data.Items
                                .Where(x => x.Guid == Guid.Empty && (x.InvoiceGuid.HasValue || x.AdvanceInvoiceGuid.HasValue))
                                .ToList();
                            var isNewlyInserted = false;

                            // A new document is inserted locally first, which takes a number from
                            // its series. It is marked as syncing, and the current series and
                            // number become the baseline.
                            if (Data.Guid == Guid.Empty)
                            {
                                Data.CreatedDate = DateTimeOffset.UtcNow;
                                Data = await service.InsertNewRecord<CashTransactionNumericalSerie>(Data, token);
                                if (Data == null)
                                {
                                    throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                                }
                                Data.IsSyncing = true;
                                isNewlyInserted = true;
                                defaultNumericalSerie = ActualNumericalSerie;
                                defaultDocumentNumber = Data.DocumentNumber;
                            }
                            else if (defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                            {
                                // When the user switched series on an existing document, the new
                                // offline series is advanced locally. Online series are numbered
                                // by the API.
                                if (!ActualNumericalSerie.IsOnline)
                                {
                                    await service.IncreaseNumericalSerie<CashTransactionNumericalSerie>(
                                        Data.DocumentType, Data.Date, Data.CashRegisterGuid, token);
                                }

                                // The old series is decreased only if it was offline and really
                                // differs from the new one.
                                if (defaultNumericalSerie != null && !defaultNumericalSerie.IsOnline
                                    && defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                {
                                    await SyncManager.CheckAndDecreaseNumericalSeries<DataModels.Documents.CashTransaction, CashTransactionItem,
                                        CashTransactionNumericalSerie>(Data, defaultNumericalSerie.ValidFrom, DefaultDocumentNumber, defaultNumericalSerie.CashRegisterGuid);
                                }

                                defaultNumericalSerie = ActualNumericalSerie;
                                defaultDocumentNumber = Data.DocumentNumber;

                                // An offline series' next number is pushed to the API. If that
                                // fails, its message is shown and the save stops.
                                if (!ActualNumericalSerie.IsOnline)
                                {
                                    var nsResult = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<CashTransactionNumericalSerie>>().UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
                                    if (!nsResult.IsSuccess)
                                    {
                                        await UserInteractionService.ShowMessageAsync(nsResult.ErrorMessage);
                                        return;
                                    }
                                }
                            }

                            Data.Changed();
                            var itemsToDelete = ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete;
                            var invoiceGuids = new List<Guid>();
                            var advanceInvoiceGuids = new List<Guid>();

                            // Sends the document and the queued item deletions to the server in
                            // one call. The result carries the stored document or an error code.
                            var updateResult = await DocumentHelper.UpdateCashTransaction(Data, itemsToDelete, token);
                            if (updateResult.Success)
                            {
                                // The server may assign a different number than the one shown, so
                                // the user is told when it changed.
                                if (!Data.DocumentNumber.Equals(updateResult.Item.DocumentNumber))
                                {
                                    await UserInteractionService.ShowMessageAsync(SharedStrings.DocumentNumericalSerieChanged);
                                }

                                Data = updateResult.Item;

                                // Each newly linked document is downloaded again with its
                                // liquidations, so the local copy reflects the payment just
                                // recorded.
                                foreach (var item in newLiquidationItems)
                                {
                                    if (item.InvoiceGuid.HasValue)
                                    {
                                        await HandleDocument<DataModels.Documents.Invoice, InvoiceItem, InvoiceLiquidation>(item.InvoiceGuid.Value);
                                    }
                                    else if (item.AdvanceInvoiceGuid.HasValue)
                                    {
                                        await HandleDocument<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation>(item.AdvanceInvoiceGuid.Value);
                                    }
                                }

                                // Collects each distinct invoice and advance invoice from deleted
                                // items. An item with an invoice link is counted only as an
                                // invoice.
                                foreach (var item in itemsToDelete)
                                {
                                    if (item.InvoiceGuid.HasValue)
                                    {
                                        if (!invoiceGuids.Contains(item.InvoiceGuid.Value))
                                            invoiceGuids.Add(item.InvoiceGuid.Value);
                                    }
                                    else if (item.AdvanceInvoiceGuid.HasValue)
                                    {
                                        if (!advanceInvoiceGuids.Contains(item.AdvanceInvoiceGuid.Value))
                                            advanceInvoiceGuids.Add(item.AdvanceInvoiceGuid.Value);
                                    }
                                }

                                // Fresh copies are loaded and published only when someone
                                // subscribes to that message type. This avoids reads nobody would
                                // use.
                                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                                {
                                    foreach (var guid in invoiceGuids)
                                    {
                                        var invoice = await Mvx.IoCProvider.Resolve<InvoiceService>().GetEntityAsync(guid, token);
                                        if (invoice != null)
                                            Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, invoice));
                                    }
                                }

                                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                                {
                                    foreach (var guid in advanceInvoiceGuids)
                                    {
                                        var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetEntityAsync(guid, token);
                                        if (advanceInvoice != null)
                                            Messenger.Publish(new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                                    }
                                }

                                ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete.Clear();

                                // Sale registration and printing run for a just-inserted document
                                // or one opened from a liquidation. The entity is synced only if
                                // that processing succeeded.
                                if (isNewlyInserted || InitParameters.IsOpenedFromLiquidation)
                                {
                                    var processResult = await ProcessSaleRegistrationAndPrint(Data);
                                    if (processResult.IsOk)
                                    {
                                        await SyncEntity();
                                    }
                                }
                            }
                            else
                            {
                                // A document missing on the server produces a dialog whose OK
                                // button closes the screen.
                                if (updateResult.ErrorCode == ErrorCode.CashTransactionNotFound)
                                {
                                    var okChoice = DialogChoice.CreateOk();
                                    okChoice.ButtonAction = CloseSelf;
                                    await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.Error, SharedStrings.DialogCtNotExits, okChoice, null);
                                }
                                else
                                {
                                    // In other failures the server's copy of the document replaces
                                    // the local one. If it has a Guid, it is marked as in sync.
                                    Data = updateResult.Item;
                                    if (Data.Guid != Guid.Empty)
                                    {
                                        Data.SyncStatus = ItemSyncStatus.OK;
                                    }

                                    // The local insert made earlier in this save is rolled back.
                                    // Change messages stay enabled during the delete, so lists
                                    // showing the document update.
                                    if (isNewlyInserted)
                                    {
                                        var cashTransactionService = Mvx.IoCProvider.Resolve<CashTransactionService>();
                                        using (cashTransactionService.DoWithEntityChangedMessageRaisingEnabled())
                                        {
                                            await cashTransactionService.DeleteEntityAsync(Data.Guid, token);
                                        }
                                    }

                                    // Missing rights end editing: the message is shown and the
                                    // screen closes.
                                    if (updateResult.ErrorCode == ErrorCode.NotEnoughRights)
                                    {
                                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, updateResult.Message);
                                        CloseSelf();
                                        return;
                                    }

                                    if (!string.IsNullOrWhiteSpace(updateResult.Message))
                                    {
                                        await UserInteractionService.ShowMessageAsync(updateResult.Message);
                                    }
                                }

                                ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete.Clear();
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                // This path has no new liquidation items. A new document is saved
                                // online or locally depending on whether its series is online.
                                if (Data.Guid == Guid.Empty) //insert new
                                {
                                    var service = new CashTransactionFactory();
                                    Data.CreatedDate = DateTimeOffset.UtcNow;

                                    if (ActualNumericalSerie.IsOnline)
                                    {
                                        var result = await SaveNewDocumentOnline();
                                        if (result.IsOk == false)
                                        {
                                            await UserInteractionService.ShowAlertAsync(result.Message);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Offline series: the document is inserted locally to take
                                        // the next number and written to the document store. Sale
                                        // registration and printing follow, and the entity syncs
                                        // only when they succeed.
                                        Data = await service.InsertNewRecord<CashTransactionNumericalSerie>(Data, token);
                                        if (Data == null)
                                        {
                                            throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                                        }
                                        await DocumentService.InsertOrUpdateDocumentAsync(Data, token);
                                        var processResult = await ProcessSaleRegistrationAndPrint(Data);
                                        if (processResult.IsOk)
                                        {
                                            await SyncEntity();
                                        }

                                        defaultNumericalSerie = ActualNumericalSerie;
                                        defaultDocumentNumber = Data.DocumentNumber;
                                    }
                                }
                                else //update
                                {
                                    // Cleared before the save so the check at the end of this
                                    // branch sees only what happened during this save.
                                    wasSentToEetDuringSaving = false;
                                    Data.Changed();
                                    var itemsToDelete = ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete;

                                    // Removing a link to an advance invoice has to go through the
                                    // server, with the same series handling as the branch above.
                                    if (itemsToDelete.Any(x => x.AdvanceInvoiceGuid.HasValue))
                                    {
                                        if (!CrossConnectivity.Current.IsConnected)
                                        {
                                            await UserInteractionService.ShowMessageAsync(SharedStrings.UpdateCashTransactionNoConnection);
                                            return;
                                        }

                                        if (defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                        {
                                            //if number of serie has changed, increase the number in model and force saving
                                            if (!ActualNumericalSerie.IsOnline) // if actual numerical serie is online, no need to increase it - API will handle that
                                            {
                                                await new CashTransactionFactory().IncreaseNumericalSerie<CashTransactionNumericalSerie>(
                                                    Data.DocumentType, Data.Date, Data.CashRegisterGuid, token);
                                            }

                                            //if serie changed, but old serie is OFFLINE (if was online no nothing to do - API hendles all)
                                            if (defaultNumericalSerie != null)
                                            {
                                                if (!defaultNumericalSerie.IsOnline)
                                                {
                                                    if (defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                                    {
                                                        await SyncManager.CheckAndDecreaseNumericalSeries<DataModels.Documents.CashTransaction, CashTransactionItem,
                                                            CashTransactionNumericalSerie>(Data, defaultNumericalSerie.ValidFrom, DefaultDocumentNumber, defaultNumericalSerie.CashRegisterGuid);
                                                    }
                                                }
                                            }

                                            defaultNumericalSerie = ActualNumericalSerie;
                                            defaultDocumentNumber = Data.DocumentNumber;

                                            if (!ActualNumericalSerie.IsOnline)
                                            {
                                                var result = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<CashTransactionNumericalSerie>>().UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
                                                if (!result.IsSuccess)
                                                {
                                                    await UserInteractionService.ShowMessageAsync(result.ErrorMessage);
                                                    return;
                                                }
                                            }
                                        }

                                        //sync changes
                                        var invoiceGuids = new List<Guid>();
                                        var advanceInvoiceGuids = new List<Guid>();
                                        // Server update followed by change messages for each
                                        // distinct invoice and advance invoice that lost an item.
                                        // Failures are handled as in the branch above, without
                                        // rolling back an insert.
                                        var updateResult = await DocumentHelper.UpdateCashTransaction(Data, itemsToDelete, token);
                                        if (updateResult.Success)
                                        {
                                            Data = updateResult.Item;

                                            foreach (var item in itemsToDelete)
                                            {
                                                if (item.InvoiceGuid.HasValue)
                                                {
                                                    if (!invoiceGuids.Contains(item.InvoiceGuid.Value))
                                                        invoiceGuids.Add(item.InvoiceGuid.Value);
                                                }
                                                else if (item.AdvanceInvoiceGuid.HasValue)
                                                {
                                                    if (!advanceInvoiceGuids.Contains(item.AdvanceInvoiceGuid.Value))
                                                        advanceInvoiceGuids.Add(item.AdvanceInvoiceGuid.Value);
                                                }
                                            }

                                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                                            {
                                                foreach (var guid in invoiceGuids)
                                                {
                                                    var invoice = await Mvx.IoCProvider.Resolve<InvoiceService>().GetEntityAsync(guid, token);
                                                    if (invoice != null)
                                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, invoice));
                                                }
                                            }

                                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                                            {
                                                foreach (var guid in advanceInvoiceGuids)
                                                {
                                                    var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetEntityAsync(guid, token);
                                                    if (advanceInvoice != null)
                                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                                                }
                                            }

                                            ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete.Clear();
                                        }
                                        else
                                        {
                                            if (updateResult.ErrorCode == ErrorCode.CashTransactionNotFound)
                                            {
                                                var okChoice = DialogChoice.CreateOk();
                                                okChoice.ButtonAction = CloseSelf;
                                                await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.Error, SharedStrings.DialogCtNotExits, okChoice, null);
                                            }
                                            else
                                            {
                                                Data = updateResult.Item;
                                                if (!string.IsNullOrWhiteSpace(updateResult.Message))
                                                {
                                                    await UserInteractionService.ShowMessageAsync(updateResult.Message);
                                                }
                                            }

                                            ((CashTransactionItemListChildViewModel)ItemsViewModel).ItemsToDelete.Clear();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Ordinary update path: the document is saved locally.
                                        // Then the liquidation records of deleted items are
                                        // removed locally.
                                        var saveResult = await SaveUpdatedDocument(token);
                                        if (!saveResult.IsOk)
                                        {
                                            await UserInteractionService.ShowAlertAsync(saveResult.Message);
                                            return;
                                        }

                                        await Mvx.IoCProvider.Resolve<CashTransactionService>().DeleteCashTransactionLiquidationAsync(itemsToDelete, token);

                                        var invoiceGuids = new List<Guid>();
                                        // Only deleted items that carry an invoice liquidation
                                        // record refresh an invoice. Each invoice is listed once.
                                        foreach (var item in itemsToDelete)
                                        {
                                            if (item.InvoiceLiquidationGuid.HasValue)
                                            {
                                                if (!invoiceGuids.Contains(item.InvoiceGuid.Value))
                                                    invoiceGuids.Add(item.InvoiceGuid.Value);
                                            }
                                        }

                                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                                        {
                                            var invoiceService = Mvx.IoCProvider.Resolve<InvoiceService>();

                                            foreach (var guid in invoiceGuids)
                                            {
                                                var invoice = await invoiceService.GetDocumentWithItemsAsync(guid);
                                                if (invoice != null)
                                                    Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, invoice));
                                            }
                                        }
                                    }

                                    // A document opened from a liquidation gets sale registration
                                    // and printing here, unless the background sync already did it
                                    // during this save.
                                    if (InitParameters.IsOpenedFromLiquidation && !wasSentToEetDuringSaving)
                                    {
                                        var processResult = await ProcessSaleRegistrationAndPrint(Data);
                                        if (processResult.IsOk)
                                        {
                                            await SyncEntity();
                                        }
                                    }
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                return;
                            }
                        }

                        // Reached only after a successful save. The change flag and the forced
                        // online saving flag are reset before edit mode is left.
                        WasChanged = false;
                        ClearIsOnlineSavingForcedFlag();
                    }
                }
                else
                {
                    AttachErrors(errors);
                    RaisePropertyChanged(() => Errors);
                    NotifyErrorEvent();
                    return;

                }

                RaisePropertyChanged(() => Errors);
            }
            else
            {
                // Edit mode is not toggled while a sync is running.
                if (SyncManager.GetInstance().IsBusy)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                    return;
                }
            }

            // Clone and delete flags are refreshed from the document before edit mode is left.
            if (IsInEditMode)
            {
                IsCloneAble = Data.IsCloneable;
                IsDeleteable = Data.IsDeleteable;
            }
            await ToggleEditMode();
        }

        /// <summary>
        /// After the base processing succeeds, the API is told the next document number of the
        /// current series. A failure is shown and returned as an error result.
        /// </summary>
        protected override async Task<CommonOperationResult> ProcessOfflineNumericalSeriesAfterDocumentSaved(CancellationToken token)
        {
            var result = await base.ProcessOfflineNumericalSeriesAfterDocumentSaved(token);
            if (result.IsOk == false)
            {
                return result;
            }

            var nsResponse = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<CashTransactionNumericalSerie>>().UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
            if (nsResponse.IsSuccess == false)
            {
                await UserInteractionService.ShowAlertAsync(nsResponse.ErrorMessage);
                return CommonOperationResult.Error(nsResponse.ErrorMessage);
            }

            return CommonOperationResult.Ok(null);
        }

        /// <summary>
        /// Writes the document to local storage and queues it for sending to the server. A document
        /// opened from a liquidation is registered and printed first, and the flag records that
        /// this happened.
        /// </summary>
        protected override async Task SynchronizeUpdatedEntityToApiOnBackground(CancellationToken token)
        {
            await DocumentService.InsertOrUpdateDocumentAsync(Data, token);

            if (InitParameters.IsOpenedFromLiquidation)
            {
                await ProcessSaleRegistrationAndPrint(Data);
                wasSentToEetDuringSaving = true;
            }
            Data.IsSyncing = true;
            SyncManager.GetInstance().AsyncSendItem(Data);
        }

        /// <summary>
        /// Entering edit mode records the liquidated amounts as the baseline that
        /// PayDocumentCommand diffs against.
        /// </summary>
        protected override void OnAfterEditModeTurnedOn()
        {
            base.OnAfterEditModeTurnedOn();

            originalLiquidatedAmounts = ComputeLiquidatedAmounts();
        }

        /// <summary>
        /// Refreshes one linked document from the API. The document is marked synced and stored,
        /// and its local liquidation rows are replaced with the server's list. Its liquidation
        /// status is then recomputed and a change message is sent. If the document can't be
        /// fetched, nothing changes. If only the liquidation list fails, the old rows stay but the
        /// status is still recomputed.
        /// </summary>
        protected async Task HandleDocument<TDocument, TDocumentItem, TLiquidation>(Guid guid)
            where TDocument : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
            where TDocumentItem : DocumentItem, new()
            where TLiquidation : Liquidation<TLiquidation>, new()
        {
            var invResponse = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<TDocument>>().GetEntity(guid);
            if (invResponse.IsSuccess)
            {
                invResponse.Data.SetSyncDate(DateTimeOffset.UtcNow);
                invResponse.Data.SyncStatus = ItemSyncStatus.OK;
                await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>()
                    .InsertOrUpdateEntityDownloadedFromApiAsync(invResponse.Data);

                var invLiqResponse = await Mvx.IoCProvider.Resolve<IDocumentLiquidationApiClient<TLiquidation>>()
                    .GetDocumentLiquidationListByDocumentGuid(invResponse.Data.Guid);

                if (invLiqResponse.IsSuccess)
                {
                    IDocumentLiquidationService<TLiquidation> documentLiquidationService =
                        Mvx.IoCProvider
                            .Resolve<IDocumentLiquidationService<TLiquidation>>();

                    //get current list and remove all from database
                    var currentList = await documentLiquidationService.GetDocumentLiquidationsAsync(invResponse.Data.Guid);
                    // Local rows are all deleted before inserting the server's list, so rows the
                    // server no longer has disappear.
                    await documentLiquidationService.DeleteEntitiesAsync(currentList);

                    foreach (var item in invLiqResponse.Data)
                    {
                        item.SyncStatus = ItemSyncStatus.OK;
                    }
                    await documentLiquidationService.InsertOrUpdateEntitiesAsync(invLiqResponse.Data);
                }

                await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>()
                    .UpdateDocumentLiquidationStatusAsync(invResponse.Data);

                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                {
                    Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE,
                    invResponse.Data));
                }
            }
        }

        /// <summary>
        /// Deletes the document after the EET-related delete step agrees. Documents with advance
        /// invoice items are deleted through the server and need a connection. Others delete their
        /// invoice liquidations locally and queue the delete for sync. A cancelled delete ends
        /// silently.
        /// </summary>
        protected override async Task DeleteEntityAsync()
        {
            // If the EET step declines, the document is kept.
            if (!await this.ProcessDeleteEetDocument())
            {
                return;
            }
          
            try
            {
                DeleteToken?.Cancel();
                DeleteToken = new CancellationTokenSource();
                var token = DeleteToken.Token;

                // Any advance invoice link forces the online delete.
                if (Data.Items.ToList().Where(x => x.AdvanceInvoiceGuid.HasValue).Any())
                {
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.DeleteCashTransactionNoInternetConnection);
                        return;
                    }

                    try
                    {
                        LoadingText = SharedStrings.LoadingDeletingCashTransaction;
                        StartBusyAction();

                        var linkedInvoiceGuids = new List<Guid>();
                        var linkedAdvanceInvoiceGuids = new List<Guid>();

                        // Captured before the delete so the linked documents can be refreshed
                        // afterwards.
                        var documentItemsWithLiquidation = Data.Items.Where(x => x.IsLiquidationItem).ToList();

                        var result = await DocumentHelper.DeleteCashTransaction(Data, token);

                        if (result.Success == true)
                        {
                            // Collects distinct linked invoices and advance invoices. An item
                            // whose invoice Guid is newly added skips the advance check. Any other
                            // item is also checked for an advance invoice link.
                            foreach (var item in documentItemsWithLiquidation)
                            {
                                if (item.InvoiceGuid.HasValue)
                                {
                                    if (!linkedInvoiceGuids.Contains(item.InvoiceGuid.Value))
                                    {
                                        linkedInvoiceGuids.Add(item.InvoiceGuid.Value);
                                        continue;
                                    }
                                }

                                if (item.AdvanceInvoiceGuid.HasValue)
                                {
                                    if (!linkedAdvanceInvoiceGuids.Contains(item.AdvanceInvoiceGuid.Value))
                                    {
                                        linkedAdvanceInvoiceGuids.Add(item.AdvanceInvoiceGuid.Value);
                                    }
                                }
                            }

                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                            {
                                foreach (var guid in linkedInvoiceGuids)
                                {
                                    var invoice =
                                        await Mvx.IoCProvider.Resolve<InvoiceService>()
                                            .GetDocumentWithItemsAsync(guid, token);
                                    if (invoice != null)
                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this,
                                            ItemActionEnum.CHANGE, invoice));
                                }
                            }

                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                            {
                                foreach (var guid in linkedAdvanceInvoiceGuids)
                                {
                                    var advanceInvoice =
                                        await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>()
                                            .GetDocumentWithItemsAsync(guid, token);
                                    if (advanceInvoice != null)
                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this,
                                            ItemActionEnum.CHANGE, advanceInvoice));
                                }
                            }

                            //we are sure, the document is deleted
                            CloseSelf();
                        }
                        else
                        {
                            await UserInteractionService.ShowMessageAsync(result.Message);
                        }

                        return;
                    }
                    finally
                    {
                        FinishBusyAction();
                    }
                }
                else
                {
                    // Local delete path: only invoice-linked items have their liquidation records
                    // removed.
                    var documentItemsWithLiquidation = Data.Items.Where(x => x.InvoiceGuid.HasValue).ToList();

                    var cashTransactionService = Mvx.IoCProvider.Resolve<CashTransactionService>();
                    await cashTransactionService.DeleteCashTransactionLiquidationAsync(documentItemsWithLiquidation, token);

                    var linkedInvoiceGuids = new List<Guid>();
                    foreach (var item in documentItemsWithLiquidation)
                    {
                        if (item.InvoiceLiquidationGuid.HasValue)
                        {
                            if (!linkedInvoiceGuids.Contains(item.InvoiceGuid.Value))
                            {
                                linkedInvoiceGuids.Add(item.InvoiceGuid.Value);
                            }
                        }
                    }

                    // The delete itself is queued to the sync manager. The screen closes without
                    // waiting for it.
                    SyncManager.GetInstance().AsyncDeleteItem(Data);

                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<Pohoda.Core.DataModels.Documents.Invoice>>())
                    {
                        var invoiceService = Mvx.IoCProvider.Resolve<InvoiceService>();
                        foreach (var guid in linkedInvoiceGuids)
                        {
                            var invoice = await invoiceService.GetDocumentWithItemsAsync(guid, token);
                            if (invoice != null)
                                Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this,
                                    ItemActionEnum.CHANGE, invoice));
                        }
                    }

                    //we are sure, the document is deleted
                    CloseSelf();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        #endregion

        /// <summary>
        /// Exchange rate changes can change whether the document counts as foreign currency, which
        /// CanAddLiquidationItem depends on. Every property change is also passed to the EET
        /// handling.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);

            if (e.PropertyName.In(nameof(Data.ExchangeRate), nameof(Data.ExchangeRateQuantity)))
            {
                RaisePropertyChanged(nameof(CanAddLiquidationItem));
            }

            this.HandleEetDocumentPropertyChange(e.PropertyName);
        }

        /// <summary>
        /// IsOpenedFromLiquidation is cleared before processing. Later saves then don't repeat
        /// registration through the checks in MainFabActionAsync and
        /// SynchronizeUpdatedEntityToApiOnBackground.
        /// </summary>
        protected override async Task<DocumentPrintProcessingResult<DataModels.Documents.CashTransaction>> ProcessSaleRegistrationAndPrint(DataModels.Documents.CashTransaction document)
        {
            InitParameters.IsOpenedFromLiquidation = false;
            return await this.ProcessEetAndPrintWhenEetDocumentCreated();
        }

        /// <summary>
        /// Keeps CanAddItem in step with HasLiquidatingItems and forwards every property change to
        /// the EET child.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            if (args.PropertyName == nameof(HasLiquidatingItems))
            {
                RaisePropertyChanged(nameof(CanAddItem));
            }

            EetViewModel.OnParentViewModelPropertyChanged(args);
        }

        /// <summary>
        /// The EET child is not in the base class's set of children, so parent object and data
        /// changes are forwarded to it here.
        /// </summary>
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            base.NotifyChildren(message);
            EetViewModel?.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            base.NotifyChildrenDataProperty(message);
            EetViewModel?.HandleDataChange(message);
        }

        /// <summary>
        /// Recalculated totals change the amount reported to EET, so the EET child recomputes it.
        /// </summary>
        protected override void AfterAmountsRecalculated()
        {
            EetViewModel?.AfterTotalEetAmountChanged();
        }

        #region IEetDocumentViewModel Implementation

        /// <summary>
        /// Exposes the document to EET code through the interface. The setter accepts only a cash
        /// transaction and throws for any other IEetDocument.
        /// </summary>
        IEetDocument IEetDocumentViewModel.Data
        {
            get { return Data; }
            set
            {
                if (!(value is DataModels.Documents.CashTransaction))
                {
                    throw new Exception("Unsupported entity type");
                }
                Data = (DataModels.Documents.CashTransaction)value;
            }
        }

        /// <summary>
        /// The EET permission flag is saved with the screen state because LoadDataAsync doesn't
        /// reload a restored document. Restoring falls back to the current value when the bundle
        /// lacks it.
        /// </summary>
        protected override void BackupStateCommon(IMvxBundle bundle)
        {
            base.BackupStateCommon(bundle);
            bundle.WriteValue(nameof(EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments), EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments);
        }

        protected override void RestoreStateCommon(IMvxBundle bundle)
        {
            base.RestoreStateCommon(bundle);
            EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments = bundle.ReadValue(nameof(EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments), EetViewModel.CanSendToEetWithRespectToLiquidatedDocuments);
        }
        #endregion

        /// <summary>
        /// Delete confirmation text that includes the document number.
        /// </summary>
        protected override string GetDeletedEntityDescription()
        {
            return string.Format(SharedStrings.CashTransactionTextDelete, Data.DocumentNumber);
        }

        /// <summary>
        /// The EET child is disposed before the base class disposes the rest.
        /// </summary>
        protected override void OnDisposed()
        {
            EetViewModel.Dispose();
            base.OnDisposed();
        }

    }
}
