/*
 * Lets the user pick unpaid documents of a cash transaction's business partner, set how much of
 * each to pay, and send those liquidations to the server. Prepare takes the transfer data left in
 * NavigationStaticCache. LoadListAsync does nothing until Prepare has set the cash transaction,
 * then fetches the rows once and only filters and reorders them on later loads until isDataLoaded
 * is reset. Selection lives in selectedItemMap, which MarkItemSelected keeps in step with each
 * row's IsSelected flag. ItemSelected moves amounts between RestToPay and AmountToPay.
 * ConfirmCommand turns the selected rows into liquidation requests, keeps unchanged document
 * items, and publishes the resulting cash transaction before closing.
 */
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions;
using Pohoda.Core.Constants;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Util;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs;
using MvvmCross;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Generic over the cash transaction type and its item type, so one picker serves every cash
    /// transaction kind that derives from CashTransaction.
    /// </summary>
    public class DocumentPaymentPickerViewModel<TDocument, TDocumentItem> :
        ListViewModelBase<LiquidatedDocumentGridRow, NavigationParentItemDetail>, IPickerViewModel
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
        /// <summary>
        /// Filled in Prepare; its LiquidatedAmountDifferences and CurrentlyLiquidatedAmounts adjust
        /// the server rows on first load, and ConfirmCommand uses CurrentlyLiquidatedAmounts again.
        /// </summary>
        private DocumentPaymentPickerTransferData<TDocument, TDocumentItem> transferData;
        /// <summary>
        /// Replaced by the server's answer after a successful confirm, and that answer is the
        /// object published to subscribers.
        /// </summary>
        private TDocument cashTransaction;
        /// <summary>
        /// Every unpaid row for the business partner, fetched once and reused by later keyword
        /// searches until isDataLoaded is set back to false.
        /// </summary>
        private List<LiquidatedDocumentGridRow> allRowsFromServer;
        /// <summary>
        /// False means the next LoadListAsync call fetches from the server again; it is set only
        /// after a load completes and is cleared when a confirm fails.
        /// </summary>
        private bool isDataLoaded;

        //used for sorting items that are in the list but are not selected
        private HashSet<Guid> currentSearchedItemIds = new HashSet<Guid>();
        /// <summary>
        /// Holds the rows that passed the current keyword filter, in display order; with a keyword
        /// active its entries may be swapped for the selected instances of the same rows.
        /// </summary>
        private List<LiquidatedDocumentGridRow> currentSearchedItems = new List<LiquidatedDocumentGridRow>();

        /// <summary>
        /// Keyed by row Guid, so it holds at most one row object per document, and that object may
        /// come from an earlier load than the rows now in Items.
        /// </summary>
        private readonly Dictionary<Guid, LiquidatedDocumentGridRow> selectedItemMap = new Dictionary<Guid, LiquidatedDocumentGridRow>();

        /// <summary>
        /// Must run before loading; the cached object must be transfer data with the same generic
        /// types, because the as cast yields null for anything else.
        /// </summary>
        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            transferData = NavigationStaticCache.CachedObject as DocumentPaymentPickerTransferData<TDocument, TDocumentItem>;
            cashTransaction = transferData.CashTransaction;
            // Clearing the cache after reading means the transfer data is taken only once per
            // navigation.
            NavigationStaticCache.CachedObject = null;
            var eventLog = LogProvider.EventLog;

            var commandType = "IssuedInvoice/TransferredTo:TDocumentDetail";
            eventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed")
                .WithEventProperty("CommandType", commandType));
        }

        #region properties

        /// <summary>
        /// True for a selected row unless a keyword is active and the row is also among the search
        /// results. Example: with keyword "ab", a selected row whose number contains "ab" is shown
        /// with the results, while a selected row without "ab" counts as part of the selected
        /// group.
        /// </summary>
        public bool IsItemInSelectedItemGroup(LiquidatedDocumentGridRow item)
        {
            return selectedItemMap.ContainsKey(item.Guid)
                && (NormalizedKeyword.IsNullOrWhiteSpace() || !currentSearchedItemIds.Contains(item.Guid));
        }

        private IEnumerable<LiquidatedDocumentGridRow> SelectedItems => selectedItemMap.Values;
        /// <summary>
        /// Empty when Prepare has not yet set the cash transaction.
        /// </summary>
        public string BPText => cashTransaction == null ? string.Empty : cashTransaction.CompanyNameOrName;
        /// <summary>
        /// Counts the selected rows in Items. With three selected it formats
        /// SelectedDocumentsWithCount with 3; with none, or before Items exists, it shows the plain
        /// heading.
        /// </summary>
        public override string Title
        {
            get
            {
                if (Items != null)
                {
                    if (Items.Any(x => x.IsSelected))
                    {
                        return string.Format(SharedStrings.SelectedDocumentsWithCount, Items.Count(x => x.IsSelected));
                    }
                }

                return SharedStrings.DocumentsToPay;
            }
        }

        private string WarningMessageForSameBusinessPartner => SharedStrings.ChooseDocumentsWithSameSupplier;
        #endregion

        #region methods

        private DocumentPaymentPickerListSectionInfoProvider<TDocument, TDocumentItem> listSectionInfoProvider;
        /// <summary>
        /// Created lazily on first use and kept for the view model's lifetime; LoadListAsync clears
        /// its cache whenever the search lists are reset.
        /// </summary>
        public DocumentPaymentPickerListSectionInfoProvider<TDocument, TDocumentItem> ListSectionInfoProvider
        {
            get
            {
                if (listSectionInfoProvider == null)
                {
                    listSectionInfoProvider = new DocumentPaymentPickerListSectionInfoProvider<TDocument, TDocumentItem>(this);
                }

                return listSectionInfoProvider;
            }
        }

        /// <summary>
        /// to prevent sorting items when they're selected
        /// </summary>
        protected override bool CheckItemOrderChange(LiquidatedDocumentGridRow oldItem, LiquidatedDocumentGridRow newItem)
        {
            return false;
        }

        /// <summary>
        /// The server is queried only while isDataLoaded is false. Every call rebuilds Items from
        /// allRowsFromServer, the keyword and the selection map.
        /// </summary>
        protected override async Task LoadListAsync(int skip, CancellationToken cancelToken)
        {
            if (cashTransaction == null)
            {
                return;
            }

            // The search caches are rebuilt below, so they are emptied first; otherwise ids from
            // an earlier keyword would still count as search results.
            if (Items == null || skip == 0)
            {
                currentSearchedItemIds.Clear();
                currentSearchedItems.Clear();
                ListSectionInfoProvider.ClearCache();
            }

            using (DoWithProgressIndicator(SharedStrings.LoadingPayDocuments))
            {
                try
                {
                    IsLoadListInProgress = true;
                    IsListFullyLoaded = false;

                    // Each block inside applies in order to the fresh rows: local selections
                    // first, then amount differences, then current liquidations, then the base
                    // amount.
                    if (!isDataLoaded)
                    {
                        var getUnpaidDocumentsResponse = await Mvx.IoCProvider.Resolve<IDocumentLiquidationsIntoCashTransaction<TDocument>>()
                            .GetUnpaidDocumentsForCashTransactionLiquidation(cashTransaction.BusinessPartnerGuid, cancelToken);

                        // On failure Items stays as it was and isDataLoaded stays false, so the
                        // next load asks the server again; the return also skips the Title update.
                        if (!getUnpaidDocumentsResponse.IsSuccess)
                        {
                            await UserInteractionService.ShowAlertAsync(SharedStrings.ErrorLoadingDocumentsToLiquidate);
                            return;
                        }

                        allRowsFromServer = getUnpaidDocumentsResponse.Data.ToList();

                        //either there are no records or there are less records on the server than we loaded
                        IsListFullyLoaded = allRowsFromServer.Count == 0 || allRowsFromServer.Count < Take;

                        //mark selected locally selected items
                        foreach (Guid selectedItemId in selectedItemMap.Keys.ToList())
                        {
                            // Iterating over a copy of the keys lets MarkItemSelected remove
                            // entries. A row still on the server is selected again on its fresh
                            // object with its whole remaining amount moved to AmountToPay; a row
                            // the server no longer returns is dropped from the selection.
                            var row = allRowsFromServer.Find(r => r.Guid == selectedItemId);
                            if (row != null)
                            {
                                row.AmountToPay = row.RestToPay;
                                row.RestToPay = 0;
                                MarkItemSelected(row, true);
                            }
                            else
                            {
                                MarkItemSelected(selectedItemMap[selectedItemId], false);
                            }
                        }

                        //remove (if payment was added) or add amount rest to pay if payment was removed
                        //modify rest to pay according to currently selected values
                        foreach (var liquidatedAmountDiff in transferData.LiquidatedAmountDifferences)
                        {
                            // Each difference is subtracted from the row's remaining amount: rest
                            // 100 with a difference of 30 becomes 70, and a negative difference
                            // adds it back. A document the server did not return is built locally
                            // and put first in the list.
                            var row = allRowsFromServer.Find(r => r.Guid == liquidatedAmountDiff.Guid);
                            if (row == null)
                            {
                                row = await CreateLiquidatedDocumentRow(liquidatedAmountDiff);
                                if (row == null)
                                {
                                    continue;
                                }

                                row.IsSelected = false;//not selected items order must change, therefore the item will be created again
                                allRowsFromServer.Insert(0, row);
                            }

                            row.RestToPay = row.RestToPay - liquidatedAmountDiff.Amount;
                        }

                        //update amount to pay and selections
                        foreach (var liquidatedAmountDiff in transferData.CurrentlyLiquidatedAmounts)
                        {
                            // Amounts already liquidated by this cash transaction become the row's
                            // AmountToPay and the row is selected, replacing any full-amount
                            // selection made above.
                            var row = allRowsFromServer.Find(r => r.Guid == liquidatedAmountDiff.Guid);

                            if (row != null)
                            {
                                row.AmountToPay = liquidatedAmountDiff.Amount;
                                MarkItemSelected(row, true);
                            }
                        }

                        foreach (var serverRow in allRowsFromServer)
                        {
                            // The amount left before this transaction pays anything: rest 70 plus
                            // amount to pay 30 gives 100. Deselecting restores RestToPay from it,
                            // the amount dialog computes against it, and ConfirmCommand shows it
                            // as the upper bound.
                            serverRow.RestToPayWithoutCurrentLiquidations = serverRow.RestToPay + serverRow.AmountToPay;
                        }
                    }

                    IEnumerable<LiquidatedDocumentGridRow> rowsForView = allRowsFromServer;

                    // Matches the normalized keyword against the normalized document number or the
                    // company name.
                    if (!string.IsNullOrWhiteSpace(NormalizedKeyword))
                    {
                        rowsForView = rowsForView.Where(x =>
                                   x.DocumentNumberNormalized.Contains(NormalizedKeyword)
                                   || x.CompanyNameOrNameNormalized.Contains(NormalizedKeyword));
                    }

                    //sorting and cache rows to sort them after selection
                    rowsForView.OrderBy(x => x.Date.Date).ThenBy(x => x.DocumentNumber).ToList()
                        .ForEach(i =>
                        {
                            //cannot edit advance invoice, some of its homecurrency amount is in income
                            //so amount to pay is calc differenlty
                            i.CanEditLiquidatedAmount = i.DocumentType != DocumentTypeEnum.AdvanceInvoice;
                            // Rows are ordered by calendar day and then by document number, and
                            // this order is recorded for the grid and for
                            // IsItemInSelectedItemGroup.
                            currentSearchedItemIds.Add(i.Guid);
                            currentSearchedItems.Add(i);
                        }
                    );

                    IEnumerable<LiquidatedDocumentGridRow> gridData;
                    // Without a keyword the selected rows come first in the sequence, followed by
                    // the sorted rows, and duplicates by Guid are removed so each document appears
                    // once.
                    if (NormalizedKeyword.IsNullOrWhiteSpace())
                    {
                        gridData = SelectedItems.Concat(currentSearchedItems).Distinct(i => i.Guid);
                    }
                    else
                    {
                        // With a keyword a search result that is also selected is replaced by the
                        // selected instance, so the grid shows the object whose amounts the user
                        // edited; selected rows that did not match are then appended after the
                        // results.
                        for (int i = 0; i < currentSearchedItems.Count; i++)
                        {
                            var currentItem = currentSearchedItems[i];

                            if (selectedItemMap.GetValueOrDefault(currentItem.Guid) is LiquidatedDocumentGridRow selectedItem)
                            {
                                currentSearchedItems[i] = selectedItem;
                            }
                        }

                        gridData = currentSearchedItems.Concat(SelectedItems).Distinct(i => i.Guid);
                    }

                    // A new collection replaces Items on each load, not an update of the existing
                    // one.
                    Items = new MvxObservableCollection<LiquidatedDocumentGridRow>(gridData);

                    // The server returns every unpaid row in one response, so there is no further page to load.
                    IsListFullyLoaded = true;
                    // Later loads, such as a keyword change, now work only on the cached rows.
                    isDataLoaded = true;
                }
                finally
                {
                    IsLoadListInProgress = false;
                }
            }

            // The selection count can change during a load, so the heading is refreshed.
            await this.RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Picks the liquidation service for the document's type and asks it to build a grid row
        /// for that document. Six document types are handled; any other type yields null, and the
        /// caller skips that entry.
        /// </summary>
        private async Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentRow(LiquidatedDocumentInfo liquidatedDocumentInfo)
        {
            if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.IssuedInvoice)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.IssuedInvoice>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }
            else if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.AdvanceInvoice)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.AdvanceInvoice>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }
            else if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }
            else if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.IssuedInvoiceCreditNote)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.IssuedInvoiceCreditNote>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }
            else if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.IssuedInvoiceDebitNote)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.IssuedInvoiceDebitNote>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }
            else if (liquidatedDocumentInfo.DocumentType == DocumentTypeEnum.ReceivedInvoice)
            {
                return await Mvx.IoCProvider.Resolve<DocumentLiquidationByCashTransactionServiceResolver>()
                    .GetDocumentLiquidationServiceTypeByEntityType<DataModels.Documents.ReceivedInvoice>()
                    .CreateLiquidatedDocumentGridRow(liquidatedDocumentInfo.Guid);
            }

            return null;
        }

        /// <summary>
        /// A new command is built on each get. An unselected row is selected with its full
        /// remaining amount moved to AmountToPay. A selected row is deselected directly on iOS or
        /// for issued and advance invoice types; any other selected row keeps its values here, and
        /// only the Android dialog below can change it.
        /// </summary>
        public override ICommand ItemSelected
        {
            get
            {
                return new MvxAsyncCommand<LiquidatedDocumentGridRow>(async item =>
                {
                    if (!item.IsSelected)
                    {
                        item.AmountToPay = item.RestToPay;
                        item.RestToPay = 0;
                        MarkItemSelected(item, isSelected: true);
                    }
                    else if (AppInfo.Instance.Platform == ApplicationPlatform.Ios || item.DocumentType.IsAnyIssuedInvoiceType() || item.DocumentType.In(DocumentTypeEnum.AdvanceInvoice))
                    {
                        //on iOS rows can be deselected without showing the dialog
                        //or if the document is invoice or advance invoice
                        //in the invoice or advance invoice case we don't show the dialog because it's not possible to edit the value

                        item.RestToPay = item.RestToPayWithoutCurrentLiquidations; //AmountToPay is reseted, so RestToPay must be updated manually
                        item.AmountToPay = 0;
                        MarkItemSelected(item, isSelected: false);
                    }

                    //select = to change amount to pay
                    //deselet = to reset pay value (but check if disable the event in such case)
                    if (AppInfo.Instance.Platform == ApplicationPlatform.Android && item.DocumentType.In(DocumentTypeEnum.IssuedInvoice, DocumentTypeEnum.ReceivedInvoice))
                    {
                        // On Android, issued and received invoices open the amount dialog after
                        // the toggle above, so an issued invoice just selected or deselected still
                        // ends with the dialog's outcome.
                        var dialogService = Mvx.IoCProvider.Resolve<IEnterDocumentLiquidatedAmountDialogService>();

                        var enterAmountArgs = new EnterDocumentLiquidatedAmountDialogArgs
                        {
                            LiquidatedDocument = item
                        };

                        var showOnlyBackButton = await dialogService.ShowDialog(enterAmountArgs);
                        var liquidatedDocument = enterAmountArgs.LiquidatedDocument;

                        // A true result with an amount selects the row with that amount and the
                        // rest derived from the base: base 100 and amount 40 give RestToPay 60.
                        // Any other outcome resets the row and deselects it.
                        if (showOnlyBackButton && enterAmountArgs.LiquidatedAmount.HasValue)
                        {
                            var amount = enterAmountArgs.LiquidatedAmount.Value;

                            liquidatedDocument.AmountToPay = amount;
                            liquidatedDocument.RestToPay = liquidatedDocument.RestToPayWithoutCurrentLiquidations - amount;
                            MarkItemSelected(liquidatedDocument, true);
                            RaisePropertyChanged(nameof(Title));
                        }
                        else
                        {
                            liquidatedDocument.RestToPay = liquidatedDocument.RestToPayWithoutCurrentLiquidations;
                            liquidatedDocument.AmountToPay = 0;
                            MarkItemSelected(liquidatedDocument, false);
                            RaisePropertyChanged(nameof(Title));
                        }
                    }

                    // Refreshes the heading in every path, including those where the dialog branch
                    // did not run.
                    RaisePropertyChanged(nameof(Title));
                });
            }
        }

        /// <summary>
        /// A null row navigates with Guid.Empty.
        /// </summary>
        protected override async Task NavigateToDetail(LiquidatedDocumentGridRow entity, bool editable = true)
        {
            await this.NavigateToAsync<EntityViewModelBase<LiquidatedDocumentGridRow, NavigationParentItemDetail>>(
                new NavigationParentItemDetail { Guid = entity?.Guid ?? Guid.Empty, Editable = editable }
            );
        }

        /// <summary>
        /// The only place, besides direct IsSelected writes, where the selection map changes;
        /// selecting puts this instance in place of any earlier object with the same Guid.
        /// </summary>
        public void MarkItemSelected(LiquidatedDocumentGridRow item, bool isSelected)
        {
            item.IsSelected = isSelected;

            if (isSelected)
            {
                selectedItemMap[item.Guid] = item;
            }
            else
            {
                selectedItemMap.Remove(item.Guid);
            }
        }
        #endregion

        #region commands

        /// <summary>
        /// Checks run in order: zero amounts, empty selection, one business partner, connection.
        /// Only then does the server request run.
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    foreach (LiquidatedDocumentGridRow item in SelectedItems)
                    {
                        // Any selected row with nothing to pay stops the confirm, with a message
                        // giving the range from 0 to its base amount in home currency.
                        if (item.AmountToPay == 0)
                        {
                            var converter = new DecimalValueConverter();

                            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error,
                                string.Format(SharedStrings.AmountToBePaidInRange, 0, converter.Convert(item.RestToPayWithoutCurrentLiquidations, typeof(String), null, System.Globalization.CultureInfo.CurrentCulture), SharedStrings.HomeCurrencyShortcut));
                            return;
                        }
                    }

                    //make a cash transaction concept without document items
                    if (Items.Any(x => x.IsSelected) == false)
                    {
                        // With nothing selected, every item linked to an invoice, advance invoice
                        // or received invoice is removed and the changed transaction is published
                        // without a server call.
                        cashTransaction.Items.RemoveAll(i => i.InvoiceGuid.HasValue || i.AdvanceInvoiceGuid.HasValue || i.ReceivedInvoiceGuid.HasValue);

                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                        {
                            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.SELECTED, cashTransaction));
                        }

                        CloseSelf();
                        return;
                    }

                    //same bp check
                    if (SelectedItems
                            .Select(x => x.BusinessPartnerGuid)
                            .Distinct()
                            .Count() > 1)
                    {
                        // Selected rows from more than one business partner stop the confirm
                        // before anything is sent.
                        await UserInteractionService.ShowAlertAsync(WarningMessageForSameBusinessPartner);
                        return;
                    }

                    //payment button click online validation
                    bool hasConnection = CrossConnectivity.Current.IsConnected;
                    // The liquidations are created on the server, so the confirm stops here
                    // without a connection.
                    if (!hasConnection)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.PayWithCashTransactionNoInternetConnection);
                        return;
                    }

                    // The request is built from rows selected in Items, while the checks above
                    // used the selection map.
                    using (var progressHandler = DoWithProgressIndicator(SharedStrings.PaymentLoading))
                    {
                        //list of document liquidations to be executed in the server
                        CashTransactionWithLiquidationInfos<TDocument, TDocumentItem> info = new CashTransactionWithLiquidationInfos<TDocument, TDocumentItem>
                        {
                            CashTransaction = cashTransaction,
                            LiquidationInfos = Items.Where(x => x.IsSelected)
                                .Select(x => new LiquidatedDocumentInfo
                                {
                                    Amount = x.AmountToPay,
                                    Guid = x.Guid,
                                    DocumentType = x.DocumentType
                                }).ToList()
                        };

                        //these liquidations information are only displayed in the mobile since they were created in the previous cash transaction version
                        HashSet<Guid> liquidatedDocumentsUnchangedInCurrentTransfer = System.Linq.Enumerable.ToHashSet(transferData.CurrentlyLiquidatedAmounts
                            .Where(cla => info.LiquidationInfos.Any(la => la.Guid == cla.Guid && la.Amount == cla.Amount))
                            .Select(cla => cla.Guid));

                        //keep only document items from the cash transaction whose liquidations stay unchanged
                        cashTransaction.Items = cashTransaction.Items.Where(i =>
                        {
                            // An item's linked document is the first set of its invoice, advance
                            // invoice and received invoice Guids.
                            Guid? documentGuid = i.InvoiceGuid ?? i.AdvanceInvoiceGuid ?? i.ReceivedInvoiceGuid;
                            // Items without a linked document are kept. A linked item is kept only
                            // if its document is selected with the same amount as before; for
                            // example a document liquidated for 50 and still set to 50 keeps its
                            // item, while one changed to 60 loses it.
                            return documentGuid.HasValue == false || liquidatedDocumentsUnchangedInCurrentTransfer.Contains(documentGuid.Value);
                        }).ToList();

                        // Unchanged liquidations already have items, so only new or changed
                        // amounts are sent to the server.
                        info.LiquidationInfos.RemoveAll(la => liquidatedDocumentsUnchangedInCurrentTransfer.Contains(la.Guid));

                        // When nothing changed there is no server call, and the local transaction
                        // is published as it stands.
                        if (info.LiquidationInfos.Any())
                        {
                            //server creation of cash transaction with document items
                            ApiResponse<TDocument> response =
                                await Mvx.IoCProvider.Resolve<IDocumentLiquidationsIntoCashTransaction<TDocument>>()
                                    .AddDocumentLiquidationsIntoCashTransactionConcept(info.CashTransaction, info.LiquidationInfos);

                            // On failure the progress indicator is hidden before the alert, the
                            // rows are fetched again so the amounts match the server, and the
                            // dialog stays open.
                            if (response.IsSuccess == false)
                            {
                                progressHandler.Hide();

                                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, response.ErrorMessage);

                                //refresh the list
                                isDataLoaded = false;
                                await LoadListAsync();
                                return;
                            }

                            // The server's transaction, with its new items, replaces the local one
                            // and is the object published below.
                            cashTransaction = response.Data;
                            //On iOS there are conversion issues with a dotnet version upgrade to 6.0. Timezone from the date fields are changed to local
                            //this ensures that the dates are correctly saved (in UTC)
                            var date = cashTransaction.Date;
                            // Only the year, month and day are kept, at midnight with Utc kind; a
                            // value of 5 March 23:00 becomes 5 March 00:00 UTC. Each optional date
                            // below gets the same treatment when present.
                            cashTransaction.Date = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);

                            if (cashTransaction.DateAccounting.HasValue)
                            {
                                date = cashTransaction.DateAccounting.Value;
                                cashTransaction.DateAccounting = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
                            }

                            if (cashTransaction.DateOrder.HasValue)
                            {
                                date = cashTransaction.DateOrder.Value;
                                cashTransaction.DateOrder = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
                            }

                            if (cashTransaction.DatePayment.HasValue)
                            {
                                date = cashTransaction.DatePayment.Value;
                                cashTransaction.DatePayment = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
                            }

                            if (cashTransaction.DateTax.HasValue)
                            {
                                date = cashTransaction.DateTax.Value;
                                cashTransaction.DateTax = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
                            }
                        }

                        // Subscribers receive the updated transaction as a SELECTED change; with
                        // no subscriber nothing is sent.
                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
                        {
                            Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.SELECTED, cashTransaction));
                        }
                    }

                    // Reached after a successful confirm, whether or not the server was called.
                    CloseSelf();
                });
            }
        }
        #endregion
    }
}
