/*
 * Drives the detail screen of a cash transaction whose items can liquidate issued, advance and
 * received invoices, and saves it when the main button is pressed. MainFabActionAsync validates
 * the document, then takes one of two save paths. Items newly linked to invoices, or removed
 * advance-invoice items, need a connection and go through DocumentHelper.UpdateCashTransaction,
 * after which the linked documents are refreshed from the API by HandleDocument. Other edits are
 * saved directly, online or locally depending on the numerical serie. The remembered
 * defaultNumericalSerie and defaultDocumentNumber let a later save move the document number
 * between series, and OriginalLiquidatedAmounts is a snapshot taken when edit mode turns on. After
 * a successful save the liquidated documents are announced through the messenger.
 */
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using MvvmCross;
using MvvmCross.ViewModels;


namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    using ReceivedInvoice = Pohoda.Core.DataModels.Documents.ReceivedInvoice;
    using IssuedInvoiceDebitNote = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
    using IssuedInvoiceCreditNote = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
    using IssuedInvoiceCorrectiveTaxDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
    using IssuedInvoice = Pohoda.Core.DataModels.Documents.IssuedInvoice;
    using AdvanceInvoice = Pohoda.Core.DataModels.Documents.AdvanceInvoice;
    /// <summary>
    /// Generic base shared by concrete cash transaction view models: TCasTransactionViewModel is
    /// the derived type itself, and the new() constraints let the save code create a
    /// TCashTransactionFactory on the spot with new TCashTransactionFactory().
    /// </summary>
    public abstract class CashTransactionViewModel<TDocument,
            TDocumentItem,
            TCasTransactionViewModel,
            TCashTransactionFactory,
            TCashTransactionItemViewModel,
            TCashTransactionNumericalSerie>
        : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TCasTransactionViewModel,
            TCashTransactionNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TCasTransactionViewModel : CashTransactionViewModel<TDocument, TDocumentItem,
            TCasTransactionViewModel, TCashTransactionFactory, TCashTransactionItemViewModel,
            TCashTransactionNumericalSerie>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TCashTransactionItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem,
            TCashTransactionFactory>, new()
        where TCashTransactionNumericalSerie : NumericalSeriesBase, new()
    {
        /// <summary>
        /// Refilled by ComputeLiquidatedAmounts each time edit mode turns on, so it describes the
        /// liquidations as they were before the user's edits; the constructor starts it as an empty
        /// list so it is never null before the first edit.
        /// </summary>
        protected List<LiquidatedDocumentInfo> OriginalLiquidatedAmounts;
        protected List<TDocumentItem> OriginalItems;

        public abstract bool CanAddLiquidationItem { get; }

        public abstract System.Windows.Input.ICommand PayDocumentCommand { get; }

        /// <summary>
        /// Cash transactions keep their currency fixed in this view model; only the exchange rate
        /// can change, and only while editing.
        /// </summary>
        public override bool IsForeignCurrencyEditable => false;

        /// <summary>
        /// Tied to IsInEditMode, so the rate field locks again as soon as edit mode is left.
        /// </summary>
        public override bool IsExchangeRateEditable => IsInEditMode;

        /// <summary>
        /// This prop determines if a new item can be added again.
        /// </summary>
        public bool CanAddItem => !HasLiquidatingItems;

        /// <summary>
        /// This prop determines if there are any liquidated items.
        /// </summary>
        public bool HasLiquidatingItems => ItemsViewModel.Items.Any(x =>
            x.Data.AdvanceInvoiceGuid.HasValue || x.Data.InvoiceGuid.HasValue || x.Data.ReceivedInvoiceGuid.HasValue);

        /// <summary>
        /// VAT rates are looked up by the tax date when one is set and by the document date
        /// otherwise; with DateTax null and Date on 5 March, rates valid on 5 March are used.
        /// </summary>
        public override DateTime DocumentVatRateValidityDate => Data.DateTax ?? Data.Date;

        /// <summary>
        /// Derived view models are created through the new() constraint, so this parameterless
        /// constructor is the only place the shared state is set up.
        /// </summary>
        protected CashTransactionViewModel()
        {
            // Keeps the snapshot list non-null before edit mode is first turned on.
            OriginalLiquidatedAmounts = new List<LiquidatedDocumentInfo>();
        }

        /// <summary>
        /// Runs the base handling first and returns its result unchanged on failure, so the serie
        /// counter is pushed to the API only after the base step succeeded.
        /// </summary>
        protected override async Task<CommonOperationResult> ProcessOfflineNumericalSeriesAfterDocumentSaved(
            CancellationToken token)
        {
            var result = await base.ProcessOfflineNumericalSeriesAfterDocumentSaved(token);
            if (!result.IsOk)
            {
                return result;
            }

            // Sends the next document number of ActualNumericalSerie to the server; the client is
            // resolved from the IoC container on each call.
            var nsResponse = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TCashTransactionNumericalSerie>>()
                .UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
            if (nsResponse.IsSuccess)
            {
                return CommonOperationResult.Ok();
            }

            // On failure the user sees the server's message as an alert and the same message is
            // returned inside the error result.
            await UserInteractionService.ShowAlertAsync(nsResponse.ErrorMessage);
            return CommonOperationResult.Error(nsResponse.ErrorMessage);
        }

        /// <summary>
        /// Base validation runs first; the invoice date check only runs when it passes, so at most
        /// one stage adds messages to results per call.
        /// </summary>
        protected override async Task<bool> ValidateEntity(List<System.ComponentModel.DataAnnotations.ValidationResult> results)
        {
            if (!await base.ValidateEntity(results))
            {
                return false;
            }

            return await ValidateInvoiceDate(results);
        }

        /// <summary>
        /// Rejects a document dated before any issued or advance invoice it liquidates; received
        /// invoices in the items are not taken into account here. Each Guid is taken once, and the
        /// services return the latest date of each group.
        /// </summary>
        private async Task<bool> ValidateInvoiceDate(
            List<System.ComponentModel.DataAnnotations.ValidationResult> results)
        {
            var invoiceGuids = Data.Items.Where(i => i.InvoiceGuid.HasValue).Select(i => i.InvoiceGuid.Value)
                .Distinct();
            var advanceInvoiceGuids = Data.Items.Where(i => i.AdvanceInvoiceGuid.HasValue)
                .Select(i => i.AdvanceInvoiceGuid.Value).Distinct();

            var issuedInvoiceService = Mvx.IoCProvider.Resolve<IssuedInvoiceService>();
            var advanceInvoiceService = Mvx.IoCProvider.Resolve<AdvanceInvoiceService>();
            var latestIssuedInvoiceDate = await issuedInvoiceService.GetLatestDateOfDocumentsAsync(invoiceGuids);
            var latestAdvanceInvoiceDate = await advanceInvoiceService.GetLatestDateOfDocumentsAsync(advanceInvoiceGuids);
            // Takes the later of the two group dates; for an issued invoice on 10.05. and an
            // advance invoice on 12.05., the value is 12.05.
            var latestLiquidationDate = Enumerables.Create(latestIssuedInvoiceDate, latestAdvanceInvoiceDate).Max();
            // Equal dates pass: a document dated 12.05. may liquidate an invoice dated 12.05.,
            // while a document dated 11.05. fails.
            if (latestLiquidationDate <= Data.Date)
            {
                return true;
            }

            // The date in the message uses the day.month.year pattern, so the failing example
            // above is reported as 12.05 followed by the year.
            var errorMessage = string.Format(SharedStrings.LiquidationDateMustBeBiggerThenDocumentDateValidationMessage,
                latestLiquidationDate.ToString("dd.MM.yyyy"));
            await UserInteractionService.ShowAlertAsync(errorMessage);
            // The error is bound to the Date property so the form can mark that field, in addition
            // to the alert already shown.
            results.Add(new System.ComponentModel.DataAnnotations.ValidationResult(errorMessage,
                new[] { nameof(Data.Date) }));
            return false;
        }

        /// <summary>
        /// Returns, per liquidated document, how much the liquidated amount changed. Documents
        /// present now get current minus original, and documents no longer present get their whole
        /// original amount negated. For original A 100, B 50 and current A 70, C 30 the result is A
        /// -30, C 30, B -50; an unchanged document yields an entry with 0.
        /// </summary>
        protected List<LiquidatedDocumentInfo> ComputeLiquidatedAmountDifference(
            List<LiquidatedDocumentInfo> originalAmounts, List<LiquidatedDocumentInfo> currentAmounts)
        {
            var result = new List<LiquidatedDocumentInfo>();
            // ToDictionary throws if originalAmounts holds the same Guid twice, so the original
            // list must have one entry per document.
            var originalAmountsGuidDict = originalAmounts.ToDictionary(a => a.Guid);
            foreach (var currentAmount in currentAmounts)
            {
                // A document that was not liquidated before returns null here and counts as an
                // original amount of 0.
                var originalLiquidateAmount = originalAmountsGuidDict.GetValueOrDefault(currentAmount.Guid);
                var originalAmount = originalLiquidateAmount?.Amount ?? 0;
                result.Add(new LiquidatedDocumentInfo(currentAmount.Guid, currentAmount.DocumentType,
                    currentAmount.Amount - originalAmount));
            }

            // Set of current Guids, used to find originals that disappeared; duplicates in
            // currentAmounts each get their own entry in the first loop.
            var currentlyLiquidatedDocumentIds = currentAmounts.Select(a => a.Guid).ToHashSet();
            foreach (var originalAmount in
                     originalAmounts.Where(a => !currentlyLiquidatedDocumentIds.Contains(a.Guid)))
            {
                result.Add(new LiquidatedDocumentInfo(originalAmount.Guid, originalAmount.DocumentType,
                    -originalAmount.Amount));
            }

            return result;
        }

        /// <summary>
        /// The snapshot is taken after the base has switched edit mode on, so it reflects the data
        /// the user starts editing from.
        /// </summary>
        protected override void OnAfterEditModeTurnedOn()
        {
            base.OnAfterEditModeTurnedOn();
            OriginalLiquidatedAmounts = ComputeLiquidatedAmounts();
        }

        /// <summary>
        /// CanAddItem is derived from HasLiquidatingItems, so a change notification for the latter
        /// is forwarded to the former; nothing is raised for CanAddItem unless HasLiquidatingItems
        /// is raised.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(HasLiquidatingItems))
            {
                RaisePropertyChanged(nameof(CanAddItem));
            }
        }

        /// <summary>
        /// Derived view models build the per-document liquidated amounts from the current items;
        /// the result is stored as the edit-mode snapshot.
        /// </summary>
        protected abstract List<LiquidatedDocumentInfo> ComputeLiquidatedAmounts();

        /// <summary>
        /// This method updates document liquidation status
        /// </summary>
        /// <param name="guid">Guid of the document to update</param>
        /// <typeparam name="TDocumentWithLiquidation">Type of the document to update</typeparam>
        /// <typeparam name="TDocumentWithLiquidationItem">Type of the document's items</typeparam>
        /// <typeparam name="TLiquidation">Type of the liquidation</typeparam>
        protected async Task HandleDocument<TDocumentWithLiquidation, TDocumentWithLiquidationItem, TLiquidation>(Guid guid)
            where TDocumentWithLiquidation : DocumentWithLiquidations<TDocumentWithLiquidationItem>, new()
            where TDocumentWithLiquidationItem : DocumentItem, new()
            where TLiquidation : Liquidation, new()
        {
            // Fetches the document from the API; when this fails the method does nothing at all
            // and the local copy stays as it was.
            var invResponse = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<TDocumentWithLiquidation>>().GetEntity(guid);
            if (invResponse.IsSuccess)
            {
                // The downloaded copy is marked as synchronized before it is written to the local
                // store.
                invResponse.Data.MarkAsSynchronized();
                await Mvx.IoCProvider.Resolve<IDocumentService<TDocumentWithLiquidation>>().InsertOrUpdateEntityDownloadedFromApiAsync(invResponse.Data);

                // Loads the server's liquidations for the same document Guid.
                var invLiqResponse = await Mvx.IoCProvider
                    .Resolve<IDocumentLiquidationApiClient<TLiquidation>>()
                    .GetDocumentLiquidationListByDocumentGuid(invResponse.Data.Guid);

                if (invLiqResponse.IsSuccess)
                {
                    var documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();
                    var localLiquidations = await documentLiquidationService.GetDocumentLiquidationsAsync(invResponse.Data.Guid);
                    // Local liquidations are deleted before the server list is inserted, so
                    // liquidations removed on the server also vanish locally; if the list request
                    // failed, the local ones are kept untouched.
                    await documentLiquidationService.DeleteEntitiesAsync(localLiquidations);
                    foreach (var liq in invLiqResponse.Data)
                    {
                        // Stored with OK status, as they come from the server.
                        liq.SyncStatus = ItemSyncStatus.OK;
                    }

                    await documentLiquidationService.InsertOrUpdateEntitiesAsync(invLiqResponse.Data);
                }

                // The liquidation status is recalculated even when the liquidation list could not
                // be downloaded, using whatever liquidations remain locally.
                await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocumentWithLiquidation, TLiquidation>>()
                    .UpdateDocumentLiquidationStatusAsync(invResponse.Data);

                // Publishing is skipped when nobody listens for changes of this document type.
                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocumentWithLiquidation>>())
                {
                    Messenger.Publish(new ItemChangedMessage<TDocumentWithLiquidation>(this, ItemActionEnum.CHANGE, invResponse.Data));
                }
            }
        }

        /// <summary>
        /// The main button both toggles edit mode and saves. No save happens when not editing, or
        /// when an already stored document (non-empty Guid) was not changed and the view was not
        /// opened from a liquidation; a new document is saved even without changes.
        /// </summary>
        public override async Task MainFabActionAsync()
        {
            if (!IsInEditMode ||
                !WasChanged &&
                Data.Guid != Guid.Empty &&
                !InitParameters.IsOpenedFromLiquidation)
            {
                // While a sync is running the user is told so and the method returns before
                // toggling edit mode.
                if (SyncManager.IsBusy)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
                    return;
                }
            }
            else
            {
                // Old errors are cleared so only this attempt's validation results are shown.
                Errors.Clear();

                IsCloneAble = Data.IsCloneable;
                IsDeletable = Data.IsDeletable;

                var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                // On validation failure errors are attached and announced, and the method returns
                // while still in edit mode.
                if (!await ValidateEntity(results))
                {
                    AttachErrors(results);
                    RaisePropertyChanged(nameof(Errors));
                    NotifyErrorEvent();
                    return;
                }

                // When this check returns false the save stops and the document stays in edit
                // mode.
                if (!await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(Data,
                        DocumentActionEnum.Edit))
                {
                    return;
                }

                // Items that carry a registration number must have their content filled; otherwise
                // the save stops.
                var itemCheckResult = await this.ValidateIfAllItemsWithRegistrationNumberHaveContentFilled();
                if (!itemCheckResult.IsOk)
                {
                    return;
                }

                // The progress indicator is disposed in the finally block, including on early
                // returns and exceptions.
                var progressHandler = this.DoWithProgressIndicator(SharedStrings.DocumentSaveOnline);
                try
                {
                    // A save still running from an earlier press is cancelled, and this save gets
                    // its own token.
                    MainFabCommandTokenSource?.Cancel();
                    MainFabCommandTokenSource = new CancellationTokenSource();
                    var token = MainFabCommandTokenSource.Token;

                    // The stored version before this save; it is passed to SaveUpdatedDocument and
                    // to SynchronizeRelatedEntitiesFromApi later.
                    var currentEntityVersion = await DocumentService.GetDocumentWithItemsAsync(Data.Guid, token);

                    // Document amounts are checked and corrected before anything is persisted.
                    DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Data).CheckAndFixDocumentAmounts(Data, "Update entity");

                    SetNullValueToRegistrationNumberIdIfEmpty();
                    // Path for items not yet stored (empty Guid) that link to an invoice. It needs
                    // a connection; without one a message is shown and nothing is saved.
                    if (Data.Items.Any(x =>
                            x.Guid == Guid.Empty &&
                            (x.AdvanceInvoiceGuid.HasValue || x.InvoiceGuid.HasValue || x.ReceivedInvoiceGuid.HasValue)))
                    {
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await UserInteractionService.ShowMessageAsync(SharedStrings.UpdateCashTransactionNoConnection);
                            return;
                        }

                        var factory = new TCashTransactionFactory();
                        // The list named itemsToDeleteLocal holds those new liquidating items,
                        // captured now because Data is replaced by the update result later and
                        // they are needed to refresh each linked document.
                        var itemsToDeleteLocal = Data.Items
                            .Where(x =>
                                x.Guid == Guid.Empty && (x.InvoiceGuid.HasValue || x.AdvanceInvoiceGuid.HasValue ||
                                                            x.ReceivedInvoiceGuid.HasValue)).ToList();

                        // Tells later steps whether the record was inserted in this pass, which
                        // decides printing on success and deleting the local record on failure.
                        var newEntity = false;
                        // A new document is inserted through the factory first so it has a stored
                        // identity before the update; a null result raises an exception that
                        // leaves this method after the progress indicator is disposed.
                        if (Data.Guid == Guid.Empty)
                        {
                            Data.CreatedDate = DateTimeOffset.UtcNow;
                            Data = await factory.InsertNewRecord<TCashTransactionNumericalSerie>(Data, token);
                            if (Data == null)
                            {
                                // Rare occasion of error in database - prohibiting proper functioning of saving
                                // Data should be inserted if not found but error was occured
                                throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                            }

                            // The serie and number of the new record become the defaults, so a
                            // later save can detect a change of serie.
                            Data.IsSyncing = true;
                            newEntity = true;
                            defaultNumericalSerie = ActualNumericalSerie;
                            defaultDocumentNumber = Data.DocumentNumber;
                        }
                        else
                        {
                            // For a stored document, counters are adjusted only when no default is
                            // remembered or the user switched to a serie with another
                            // NsDocumentGuid.
                            if (defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                            {
                                // Only offline series are counted locally; online series are
                                // numbered elsewhere.
                                if (!ActualNumericalSerie.IsOnline)
                                {
                                    // Increase new Ns
                                    await factory.IncreaseNumericalSerie<TCashTransactionNumericalSerie>(Data.DocumentType,
                                        Data.Date, Data.CashRegisterGuid,
                                        token: token);
                                }

                                // The previous serie is decreased only when it was offline and
                                // differs from the new one, with the remembered number and
                                // validity date.
                                if (defaultNumericalSerie != null && !defaultNumericalSerie.IsOnline && defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                {
                                    // Decrease old Ns
                                    await SyncManager
                                        .CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem,
                                            TCashTransactionNumericalSerie>(Data, defaultNumericalSerie.ValidFrom, DefaultDocumentNumber,
                                            defaultNumericalSerie.CashRegisterGuid);
                                }

                                // always update defaults
                                defaultNumericalSerie = ActualNumericalSerie;
                                // After the switch the defaults point at the new serie, so a
                                // second save with the same serie does not count again.
                                defaultDocumentNumber = Data.DocumentNumber;

                                // The raised counter of an offline serie is pushed to the API; if
                                // that fails the message is shown and the save stops.
                                if (!ActualNumericalSerie.IsOnline)
                                {
                                    var nsApi = Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TCashTransactionNumericalSerie>>();

                                    // Update numerical serie to those new document guid and document number
                                    var nsResult = await nsApi.UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
                                    if (!nsResult.IsSuccess)
                                    {
                                        await UserInteractionService.ShowMessageAsync(nsResult.ErrorMessage);
                                        return;
                                    }
                                }
                            }
                        }

                        // Marks the document as changed before it is handed to the update.
                        Data.Changed();
                        // Items the user removed, taken from the item list view model; the cast
                        // yields null if the list view model is of another type.
                        var itemsToDelete = (ItemsViewModel as CashTransactionItemListChildViewModel<TDocument, TDocumentItem,
                            TCasTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory,
                            TCashTransactionItemViewModel>)?.ItemsToDelete;
                        var receivedInvoiceGuids = new List<Guid>();
                        var advanceInvoiceGuids = new List<Guid>();
                        var invoiceGuids = new List<Guid>();
                        // Updates the cash transaction together with the removed items; the result
                        // carries a success flag, the resulting document, an error code and a
                        // message.
                        var deleteItemResult =
                            await DocumentHelper.UpdateCashTransaction<TDocument, TDocumentItem>(Data,
                                itemsToDelete, token);
                        if (deleteItemResult.Success)
                        {
                            // A different number in the result means the serie assigned another
                            // number, which the user is told about.
                            if (!Data.DocumentNumber.Equals(deleteItemResult.Item.DocumentNumber))
                            {
                                await UserInteractionService.ShowMessageAsync(
                                    SharedStrings.DocumentNumericalSerieChanged);
                            }

                            Data = deleteItemResult.Item;

                            // Each new liquidating item has its linked document refreshed from the
                            // API. An issued invoice Guid is checked first, then advance, then
                            // received, so an item with more than one link is handled only for the
                            // first.
                            foreach (var itemToDelete in itemsToDeleteLocal)
                            {
                                if (itemToDelete.InvoiceGuid.HasValue)
                                {
                                    // Issued invoice Guids can point to several document kinds, so
                                    // the kind is read first to pick matching document, item and
                                    // liquidation types.
                                    var invoiceType = await Mvx.IoCProvider.Resolve<IssuedInvoiceCommonService>()
                                        .GetInvoiceTypeByGuid(itemToDelete.InvoiceGuid.Value, token);
                                    switch (invoiceType)
                                    {
                                        case DocumentTypeEnum.IssuedInvoice:
                                            await HandleDocument<
                                                IssuedInvoice,
                                                IssuedInvoiceItem,
                                                IssuedInvoiceLiquidation>(itemToDelete.InvoiceGuid.Value);
                                            break;
                                        case DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                                            await HandleDocument<
                                                IssuedInvoiceCorrectiveTaxDocument,
                                                IssuedInvoiceCorrectiveTaxDocumentItem,
                                                IssuedInvoiceCorrectiveTaxDocumentLiquidation>(itemToDelete.InvoiceGuid.Value);
                                            break;
                                        case DocumentTypeEnum.IssuedInvoiceDebitNote:
                                            await HandleDocument<
                                                IssuedInvoiceDebitNote,
                                                IssuedInvoiceCorrectiveTaxDocumentItem,
                                                IssuedInvoiceDebitNoteLiquidation>(itemToDelete.InvoiceGuid.Value);
                                            break;
                                        case DocumentTypeEnum.IssuedInvoiceCreditNote:
                                            await HandleDocument<
                                                IssuedInvoiceCreditNote,
                                                IssuedInvoiceCorrectiveTaxDocumentItem,
                                                IssuedInvoiceCreditNoteLiquidation>(itemToDelete.InvoiceGuid.Value);
                                            break;
                                        // Kinds not listed are left without a refresh.
                                        default:
                                            // No need to detect other types of documents
                                            break;
                                    }
                                }
                                else if (itemToDelete.AdvanceInvoiceGuid.HasValue)
                                {
                                    // Advance invoices need no type lookup and are refreshed
                                    // directly.
                                    await HandleDocument<
                                        AdvanceInvoice,
                                        AdvanceInvoiceItem,
                                        AdvanceInvoiceLiquidation>(itemToDelete.AdvanceInvoiceGuid.Value);
                                }
                                else if (itemToDelete.ReceivedInvoiceGuid.HasValue)
                                {
                                    await HandleDocument<
                                        ReceivedInvoice,
                                        ReceivedInvoiceItem,
                                        ReceivedInvoiceLiquidation>(itemToDelete.ReceivedInvoiceGuid.Value);
                                }
                            }

                            // Removed items are only announced, not refreshed from the API; each
                            // linked Guid is collected once per kind in the same first-match order
                            // as above.
                            foreach (var itemToDelete in itemsToDelete)
                            {
                                if (itemToDelete.InvoiceGuid.HasValue)
                                {
                                    if (!invoiceGuids.Contains(itemToDelete.InvoiceGuid.Value))
                                    {
                                        invoiceGuids.Add(itemToDelete.InvoiceGuid.Value);
                                    }
                                }
                                else if (itemToDelete.AdvanceInvoiceGuid.HasValue)
                                {
                                    if (!advanceInvoiceGuids.Contains(itemToDelete.AdvanceInvoiceGuid.Value))
                                    {
                                        advanceInvoiceGuids.Add(itemToDelete.AdvanceInvoiceGuid.Value);
                                    }
                                }
                                else if (itemToDelete.ReceivedInvoiceGuid.HasValue)
                                {
                                    if (!receivedInvoiceGuids.Contains(itemToDelete.ReceivedInvoiceGuid.Value))
                                    {
                                        receivedInvoiceGuids.Add(itemToDelete.ReceivedInvoiceGuid.Value);
                                    }
                                }
                            }

                            // Issued-invoice Guids are announced as issued invoices, then as
                            // corrective tax documents under the Czech locale or as credit and
                            // debit notes otherwise; a Guid that is not an entity of that type is
                            // skipped inside the helper.
                            await PublishItemChangedMessageForEntities<IssuedInvoice>(invoiceGuids, token);
                            if (ApplicationLocale.IsCzech)
                            {
                                await PublishItemChangedMessageForEntities<IssuedInvoiceCorrectiveTaxDocument>(
                                    invoiceGuids, token);
                            }
                            else
                            {
                                await PublishItemChangedMessageForEntities<IssuedInvoiceCreditNote>(
                                    invoiceGuids, token);
                                await PublishItemChangedMessageForEntities<IssuedInvoiceDebitNote>(
                                    invoiceGuids, token);
                            }

                            // Advance and received invoices get their own change messages.
                            await PublishItemChangedMessageForEntities<AdvanceInvoice>(advanceInvoiceGuids, token);
                            await PublishItemChangedMessageForEntities<ReceivedInvoice>(receivedInvoiceGuids, token);

                            (ItemsViewModel as CashTransactionItemListChildViewModel<TDocument, TDocumentItem,
                                TCasTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory,
                                TCashTransactionItemViewModel>)?.ItemsToDelete.Clear();

                            // Printing happens only for a record inserted in this pass or a view
                            // opened from a liquidation, and syncing only after a successful
                            // print.
                            if (newEntity || InitParameters.IsOpenedFromLiquidation)
                            {
                                var printResult = await ProcessPrint(Data);
                                if (printResult.IsOk)
                                {
                                    await SyncEntity();
                                }
                            }
                        }
                        else
                        {
                            // If the cash transaction no longer exists, an error dialog is shown
                            // whose OK button closes this view.
                            if (deleteItemResult.ErrorCode == ErrorCode.CashTransactionNotFound)
                            {
                                var dialogChoice = DialogChoice.CreateOk();
                                dialogChoice.ButtonAction = CloseSelf;
                                await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.Error,
                                    SharedStrings.DialogCtNotExits, dialogChoice, null);
                            }
                            else
                            {
                                // Other failures adopt the document returned by the update; when
                                // it has an identity its sync status is set to OK.
                                Data = deleteItemResult.Item;

                                if ((Data.Guid != Guid.Empty))
                                {
                                    Data.SyncStatus = ItemSyncStatus.OK;
                                }

                                // A record inserted in this pass is deleted locally again, with
                                // entity change messages enabled during the deletion.
                                if (newEntity)
                                {
                                    var cashTransactionService = Mvx.IoCProvider.Resolve<ICashTransactionService<TDocument, TDocumentItem>>();
                                    using (cashTransactionService.DoWithEntityChangedMessageRaisingEnabled())
                                    {
                                        await cashTransactionService.DeleteEntityAsync(Data.Guid, token);
                                    }
                                }

                                // Missing rights end with an alert and the view is closed.
                                if (deleteItemResult.ErrorCode == ErrorCode.NotEnoughRights)
                                {
                                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, deleteItemResult.Message);
                                    CloseSelf();
                                    return;
                                }

                                // Any other message from the update is shown as is.
                                if (!string.IsNullOrWhiteSpace(deleteItemResult.Message))
                                {
                                    await UserInteractionService.ShowMessageAsync(deleteItemResult.Message);
                                }
                            }

                            (ItemsViewModel as CashTransactionItemListChildViewModel<TDocument, TDocumentItem,
                                TCasTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory,
                                TCashTransactionItemViewModel>)?.ItemsToDelete.Clear();
                            // Returning here skips resetting WasChanged and toggling edit mode, so
                            // the view stays in edit mode unless it was closed.
                            return;
                        }
                    }
                    else
                    {
                        // Path without new liquidating items; a cancelled token ends it quietly
                        // through the catch below.
                        try
                        {
                            var factory = new TCashTransactionFactory();
                            // A new document is saved online when its serie is online, otherwise
                            // inserted locally through the factory.
                            if (Data.Guid == Guid.Empty)
                            {
                                // New entity
                                Data.CreatedDate = DateTimeOffset.UtcNow;
                                if (ActualNumericalSerie.IsOnline)
                                {
                                    // On failure the message is shown and the document stays in
                                    // edit mode.
                                    var saveResult = await SaveNewDocumentOnline();
                                    if (!saveResult.IsOk)
                                    {
                                        await UserInteractionService.ShowAlertAsync(saveResult.Message);
                                        return;
                                    }
                                }
                                else
                                {
                                    // A null result from the local insert raises an exception, as
                                    // on the first path.
                                    Data = await factory.InsertNewRecord<TCashTransactionNumericalSerie>(Data, token);
                                    if (Data == null)
                                    {
                                        // Rare occasion of error in database - prohibiting proper functioning of saving
                                        // Data should be inserted if not found but error was occured
                                        throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                                    }

                                    // The inserted record is stored through the document service
                                    // before printing.
                                    await DocumentService.InsertOrUpdateDocumentAsync(Data, token);

                                    var printResult = await ProcessPrint(Data);
                                    if (printResult.IsOk)
                                    {
                                        await SyncEntity();
                                    }

                                    // The serie and number used are remembered for a later change
                                    // of serie.
                                    defaultNumericalSerie = ActualNumericalSerie;
                                    defaultDocumentNumber = Data.DocumentNumber;
                                }
                            }
                            else
                            {
                                // Existing document: marked changed, then the removed items decide
                                // the route.
                                Data.Changed();
                                var itemsToDelete = (ItemsViewModel as CashTransactionItemListChildViewModel<TDocument,
                                    TDocumentItem, TCasTransactionViewModel, TCashTransactionNumericalSerie,
                                    TCashTransactionFactory, TCashTransactionItemViewModel>)?.ItemsToDelete;

                                // Removing an advance-invoice item forces the same connected
                                // update as new liquidations, with the same serie adjustment
                                // before it.
                                if (itemsToDelete.Any(x => x.AdvanceInvoiceGuid.HasValue))
                                {
                                    if (!CrossConnectivity.Current.IsConnected)
                                    {
                                        await UserInteractionService.ShowMessageAsync(
                                            SharedStrings.UpdateCashTransactionNoConnection);
                                        return;
                                    }

                                    // Same counter handling as on the first path: new offline
                                    // serie increased, old offline serie decreased, defaults
                                    // updated, new counter pushed to the API.
                                    if (defaultNumericalSerie == null ||
                                        defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                    {
                                        if (!ActualNumericalSerie.IsOnline)
                                        {
                                            // Increase new Ns
                                            await factory.IncreaseNumericalSerie<TCashTransactionNumericalSerie>(
                                                Data.DocumentType,
                                                Data.Date, Data.CashRegisterGuid,
                                                token: token);
                                        }

                                        // Decreases the old serie only when it was offline and
                                        // differs from the current one.
                                        if (defaultNumericalSerie != null && !defaultNumericalSerie.IsOnline &&
                                            defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                                        {
                                            // Decrease old Ns
                                            await SyncManager
                                                .CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem,
                                                    TCashTransactionNumericalSerie>(Data, defaultNumericalSerie.ValidFrom,
                                                    DefaultDocumentNumber,
                                                    defaultNumericalSerie.CashRegisterGuid);
                                        }

                                        // always update defaults
                                        defaultNumericalSerie = ActualNumericalSerie;
                                        defaultDocumentNumber = Data.DocumentNumber;

                                        // A failed push of the counter shows the error and stops
                                        // the save.
                                        if (!ActualNumericalSerie.IsOnline)
                                        {
                                            var nsApi = Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TCashTransactionNumericalSerie>>();

                                            // Update numerical serie to those new document guid and document number
                                            var nsResult = await nsApi.UpdateNumericalSeriesNextDocumentNumber(ActualNumericalSerie, token: token);
                                            if (!nsResult.IsSuccess)
                                            {
                                                await UserInteractionService.ShowMessageAsync(nsResult.ErrorMessage);
                                                return;
                                            }
                                        }
                                    }

                                    var liquidationInvoiceGuids = new List<Guid>();
                                    var liquidationAdvanceInvoiceGuids = new List<Guid>();
                                    var liquidationReceivedInvoiceGuids = new List<Guid>();
                                    // Runs the update with the removed items; unlike the first
                                    // path, nothing is deleted locally and no rights check is done
                                    // on failure.
                                    var deleteItemsResult =
                                        await DocumentHelper.UpdateCashTransaction<TDocument, TDocumentItem>(Data,
                                            itemsToDelete, token);

                                    // Failure clears the removed-items list and returns while
                                    // still in edit mode; a missing cash transaction offers to
                                    // close the view.
                                    if (!deleteItemsResult.Success)
                                    {
                                        if (deleteItemsResult.ErrorCode == ErrorCode.CashTransactionNotFound)
                                        {
                                            var dialogChoice = DialogChoice.CreateOk();
                                            dialogChoice.ButtonAction = CloseSelf;
                                            await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.Error,
                                                SharedStrings.DialogCtNotExits, dialogChoice, null);
                                        }
                                        else
                                        {
                                            Data = deleteItemsResult.Item;

                                            if (!string.IsNullOrWhiteSpace(deleteItemsResult.Message))
                                            {
                                                await UserInteractionService.ShowMessageAsync(deleteItemsResult.Message);
                                            }
                                        }

                                        (ItemsViewModel as CashTransactionItemListChildViewModel<TDocument,
                                            TDocumentItem, TCasTransactionViewModel, TCashTransactionNumericalSerie,
                                            TCashTransactionFactory, TCashTransactionItemViewModel>)?.ItemsToDelete.Clear();
                                        return;
                                    }

                                    // On success the returned document replaces the current one.
                                    Data = deleteItemsResult.Item;

                                    // Collects each linked Guid once per kind, with an issued
                                    // invoice Guid taking precedence over advance and received
                                    // Guids on the same item.
                                    foreach (var id in itemsToDelete)
                                    {
                                        if (id.InvoiceGuid.HasValue)
                                        {
                                            if (!liquidationInvoiceGuids.Contains(id.InvoiceGuid.Value))
                                            {
                                                liquidationInvoiceGuids.Add(id.InvoiceGuid.Value);
                                            }
                                        }
                                        else if (id.AdvanceInvoiceGuid.HasValue)
                                        {
                                            if (!liquidationAdvanceInvoiceGuids.Contains(id.AdvanceInvoiceGuid.Value))
                                            {
                                                liquidationAdvanceInvoiceGuids.Add(id.AdvanceInvoiceGuid.Value);
                                            }
                                        }
                                        else if (id.ReceivedInvoiceGuid.HasValue)
                                        {
                                            if (!liquidationReceivedInvoiceGuids.Contains(id.ReceivedInvoiceGuid.Value))
                                            {
                                                liquidationReceivedInvoiceGuids.Add(id.ReceivedInvoiceGuid.Value);
                                            }
                                        }
                                    }

                                    // Only the issued invoice type is announced here, without the
                                    // corrective tax document or note types of the first path.
                                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<IssuedInvoice>>())
                                    {
                                        foreach (var invoiceGuid in liquidationInvoiceGuids)
                                        {
                                            var invoice = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>()
                                                .GetEntityWithChildrenAsync(invoiceGuid, token);
                                            if (invoice != null)
                                            {
                                                Messenger.Publish(new ItemChangedMessage<IssuedInvoice>(this,
                                                    ItemActionEnum.CHANGE, invoice));
                                            }
                                        }
                                    }

                                    // Advance invoices are reloaded with children from the local
                                    // store and announced when found.
                                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                                    {
                                        foreach (var invoiceGuid in liquidationAdvanceInvoiceGuids)
                                        {
                                            var invoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>()
                                                .GetEntityWithChildrenAsync(invoiceGuid, token);
                                            if (invoice != null)
                                            {
                                                Messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this,
                                                    ItemActionEnum.CHANGE, invoice));
                                            }
                                        }
                                    }

                                    // Received invoices are handled the same way.
                                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<ReceivedInvoice>>())
                                    {
                                        foreach (var invoiceGuid in liquidationReceivedInvoiceGuids)
                                        {
                                            var invoice = await Mvx.IoCProvider.Resolve<ReceivedInvoiceService>()
                                                .GetEntityWithChildrenAsync(invoiceGuid, token);
                                            if (invoice != null)
                                            {
                                                Messenger.Publish(new ItemChangedMessage<ReceivedInvoice>(this,
                                                    ItemActionEnum.CHANGE, invoice));
                                            }
                                        }
                                    }

                                    // The removed items are forgotten once the update succeeded,
                                    // so they are not sent again.
                                    if (ItemsViewModel is CashTransactionItemListChildViewModel<TDocument, TDocumentItem,
                                            TCasTransactionViewModel, TCashTransactionNumericalSerie,
                                            TCashTransactionFactory, TCashTransactionItemViewModel> listViewModel)
                                    {
                                        listViewModel.ItemsToDelete.Clear();
                                    }
                                }
                                else
                                {
                                    // All other edits are saved against the version read before
                                    // saving; failure shows the message and stops.
                                    var result = await SaveUpdatedDocument(currentEntityVersion, token);
                                    if (!result.IsOk)
                                    {
                                        await UserInteractionService.ShowAlertAsync(result.Message);
                                        return;
                                    }

                                    // Liquidations of removed items are deleted after the document
                                    // itself was saved.
                                    await Mvx.IoCProvider.Resolve<ICashTransactionService<TDocument, TDocumentItem>>()
                                        .DeleteCashTransactionLiquidationAsync(itemsToDelete, token);
                                    // Afterwards the affected invoices are announced.
                                    await DeleteLiquidationByCashTransactionItemToDelete(itemsToDelete, token);
                                }

                                // A view opened from a liquidation prints, and syncs after a
                                // successful print.
                                if (InitParameters.IsOpenedFromLiquidation)
                                {
                                    var printResult = await ProcessPrint(Data);
                                    if (printResult.IsOk)
                                    {
                                        await SyncEntity();
                                    }
                                }
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Operation was cancelled
                            return;
                        }
                    }

                    // Reached only when no earlier step returned. A cancellation caught above
                    // returns before reaching here.
                    WasChanged = false;
                    // Related entities are refreshed from the API only when a connection is
                    // available.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        await SynchronizeRelatedEntitiesFromApi(Data, currentEntityVersion);
                    }

                    // Child view models reload their data for the saved document.
                    await LoadAdditionalChildViewModelData();
                    ClearIsOnlineSavingForcedFlag();
                }
                finally
                {
                    // Also runs when an exception leaves the try block.
                    progressHandler?.Dispose();
                }

                // Announces the error list cleared at the start of the save.
                RaisePropertyChanged(nameof(Errors));
            }

            // Flags are refreshed from the saved document while still in edit mode, just before
            // the toggle.
            if (IsInEditMode)
            {
                IsCloneAble = Data.IsCloneable;
                IsDeletable = Data.IsDeletable;
            }

            // Leaves edit mode after a save or enters it when the view was not editing.
            await ToggleEditMode();
        }

        /// <summary>
        /// Loads each entity from the local store and announces it as changed. With no subscribers
        /// nothing is loaded, and Guids with no entity of type TEntity are skipped, so one Guid
        /// list can be offered for several types.
        /// </summary>
        private async Task PublishItemChangedMessageForEntities<TEntity>(IEnumerable<Guid> entityGuids,
            CancellationToken token) where TEntity : IGuidSupport
        {
            if (!Messenger.HasSubscriptionsFor<ItemChangedMessage<TEntity>>())
            {
                return;
            }

            foreach (var entityGuid in entityGuids)
            {
                var entity = await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().GetEntityWithChildrenAsync(entityGuid, token);
                if (entity != null)
                {
                    Messenger.Publish(new ItemChangedMessage<TEntity>(this, ItemActionEnum.CHANGE, entity));
                }
            }
        }

        /// <summary>
        /// Only publishes change messages for invoices whose liquidations were deleted; the
        /// deletion itself happens before this call. When any item has an issued-invoice
        /// liquidation, that branch alone runs and received invoices in the same list are not
        /// announced.
        /// </summary>
        private async Task DeleteLiquidationByCashTransactionItemToDelete(List<TDocumentItem> itemsToDelete,
            CancellationToken token)
        {
            // Only items that carry an issued-invoice liquidation contribute their invoice Guid,
            // each Guid once.
            if (itemsToDelete.Any(x => x.InvoiceLiquidationGuid.HasValue))
            {
                var invoiceGuids = new List<Guid>();
                foreach (var ctItem in itemsToDelete)
                {
                    if (ctItem.InvoiceLiquidationGuid.HasValue)
                    {
                        if (!invoiceGuids.Contains(ctItem.InvoiceGuid.Value))
                        {
                            invoiceGuids.Add(ctItem.InvoiceGuid.Value);
                        }
                    }
                }

                // Invoices are loaded only when someone listens for issued invoice changes.
                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<IssuedInvoice>>())
                {
                    var invoiceService = Mvx.IoCProvider.Resolve<IssuedInvoiceService>();
                    foreach (var invoiceGuid in invoiceGuids)
                    {
                        var invoice = await invoiceService.GetEntityWithChildrenAsync(invoiceGuid, token);
                        if (invoice != null)
                        {
                            Messenger.Publish(new ItemChangedMessage<IssuedInvoice>(this,
                                ItemActionEnum.CHANGE, invoice));
                        }
                    }
                }
            }
            else if (itemsToDelete.Any(x => x.ReceivedInvoiceLiquidationGuid.HasValue))
            {
                var receivedInvoiceGuids = new List<Guid>();
                // Where is evaluated lazily while the loop adds Guids, so the Contains test sees
                // earlier additions: two items for the same received invoice add its Guid once.
                foreach (var ctItem in itemsToDelete.Where(ctItem => ctItem.ReceivedInvoiceLiquidationGuid.HasValue &&
                                                                     !receivedInvoiceGuids.Contains(ctItem.ReceivedInvoiceGuid.Value)))
                {
                    receivedInvoiceGuids.Add(ctItem.ReceivedInvoiceGuid.Value);
                }

                // Received invoices are loaded and announced only when someone listens for them.
                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<ReceivedInvoice>>())
                {
                    var invoiceService = Mvx.IoCProvider.Resolve<ReceivedInvoiceService>();
                    foreach (var invoiceGuid in receivedInvoiceGuids)
                    {
                        var invoice = await invoiceService.GetEntityWithChildrenAsync(invoiceGuid, token);
                        if (invoice != null)
                        {
                            Messenger.Publish(new ItemChangedMessage<ReceivedInvoice>(this,
                                ItemActionEnum.CHANGE, invoice));
                        }
                    }
                }
            }
        }
    }
}
