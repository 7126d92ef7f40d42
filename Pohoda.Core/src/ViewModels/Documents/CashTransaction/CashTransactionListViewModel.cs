/*
 * Manages the cash transaction list: its title, the delete prompt text, deletion and the action
 * menu for each row. Deletion reloads the document with its items and takes one of two paths,
 * depending on whether any item references an advance invoice. Both paths remove the row on the UI
 * thread and publish ItemChangedMessage for affected invoices so other listeners can refresh.
 * GetActions extends the base menu and runs an asynchronous liquidation check. That check's
 * CancellationTokenSource is kept in a field, so each new call cancels the check started by the
 * previous one.
 */
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataModels.Storage;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.CashTransaction;
using Pohoda.Core.ViewModels.Documents.Invoice;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Plugin.Connectivity;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Eet;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{   
    [RootViewModel]
    public class CashTransactionListViewModel :  DocumentListViewModelBase<DataModels.Documents.CashTransaction, DataModels.DocumentItems.CashTransactionItem, CashTransactionViewModel, DataModels.NumericalSeries.CashTransactionNumericalSerie, DataFactory.CashTransactionFactory, CashTransactionItemViewModel, AgendaFilterModels.CashTransactionAgendaFilterModel>, IEetDocumentListViewModel
    {
        /// <summary>
        /// Shared between successive GetActions calls; it is replaced on each call after the
        /// previous source has been cancelled.
        /// </summary>
        protected CancellationTokenSource ActionsTokenSource;

        public override string Title => SharedStrings.CashTransactionTitle;

        protected override string GetDeleteText(DataModels.Documents.CashTransaction item)
        {
            // The document number fills the format placeholder of the localized delete
            // confirmation text.
            return string.Format(SharedStrings.CashTransactionTextDelete, item.DocumentNumber);
        }

        /// <summary>
        /// Cancellation anywhere in either path is caught at the end, so the deletion stops
        /// silently without showing a message.
        /// </summary>
        protected override async Task DeleteEntityAsync(DataModels.Documents.CashTransaction item, CancellationToken token)
        {
            try
            {
                // Reloaded by Guid, so the Items collection examined below comes from the service
                // rather than from the list entry.
                item = await Mvx.IoCProvider.Resolve<CashTransactionService>().GetDocumentWithItemsAsync(item.Guid, token);

                // The liquidation path is chosen when at least one item carries an
                // AdvanceInvoiceGuid; otherwise the local path in the else branch runs.
                if (item.Items.Where(x => x.AdvanceInvoiceGuid != null).ToList().Any()) // liquidation
                {
                    // This path deletes through DocumentHelper. It is refused up front when the
                    // device reports no connection, and the row then stays in the list.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.DeleteCashTransactionNoInternetConnection);
                        return;
                    }

                    try
                    {
                        LoadingText = SharedStrings.LoadingDeletingCashTransaction;
                        // Paired with FinishBusyAction in the finally block, so the busy indicator
                        // ends even on failure or cancellation.
                        StartBusyActionWithDelay();

                        List<Guid> invoiceGuids = new List<Guid>();
                        List<Guid> advanceInvoiceGuids = new List<Guid>();

                        // Captured before deletion; after a successful delete, these items supply
                        // the Guids of the documents to refresh.
                        List<CashTransactionItem> itemsWithLiquidation = item.Items.Where(x => x.IsLiquidationItem).ToList();

                        var resultDelete = await DocumentHelper.DeleteCashTransaction(item, token);
                        if (resultDelete.Success)
                        {
                            foreach (CashTransactionItem cti in itemsWithLiquidation)
                            {
                                // Because of the else-if, an item with an InvoiceGuid contributes
                                // only that Guid, and its AdvanceInvoiceGuid is used only when
                                // InvoiceGuid is null. Duplicates are skipped, so each document is
                                // fetched and published once.
                                if (cti.InvoiceGuid != null && !invoiceGuids.Contains(cti.InvoiceGuid.Value))
                                {
                                    invoiceGuids.Add(cti.InvoiceGuid.Value);
                                }
                                else if (cti.AdvanceInvoiceGuid != null && !advanceInvoiceGuids.Contains(cti.AdvanceInvoiceGuid.Value))
                                {
                                    advanceInvoiceGuids.Add(cti.AdvanceInvoiceGuid.Value);
                                }
                            }

                            // Posted to the UI thread without awaiting, so the messages below can
                            // go out before the row disappears.
                            InvokeOnMainThread(() =>
                            {
                                Items.Remove(item);
                            });

                            // Fetching and publishing is skipped entirely when nothing is
                            // subscribed to invoice changes.
                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                            {
                                foreach (Guid guid in invoiceGuids)
                                {
                                    var invoice = await Mvx.IoCProvider.Resolve<InvoiceService>().GetDocumentWithItemsAsync(guid, token);
                                    if (invoice != null)
                                    {
                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, invoice));
                                    }
                                }
                            }

                            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                            {
                                foreach (Guid guid in advanceInvoiceGuids)
                                {
                                    var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(guid, token);
                                    if (advanceInvoice != null)
                                    {
                                        Messenger.Publish(new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On failure the row stays in the list and the helper's message is
                            // shown to the user.
                            await UserInteractionService.ShowMessageAsync(resultDelete.Message);
                        }
                    }
                    finally
                    {
                        FinishBusyAction();
                    }
                }
                else // without liquidation
                {
                    // This list holds invoice guids and is published as Invoice changes below.
                    List<Guid> invoiceGuids = new List<Guid>();
                    // Selects the items linked to an invoice; their liquidation records are
                    // removed through the service before the row is taken out.
                    List<CashTransactionItem> itemsWithLiquidation = item.Items.Where(x => x.InvoiceGuid != null).ToList();
                    await Mvx.IoCProvider.Resolve<CashTransactionService>().DeleteCashTransactionLiquidationAsync(itemsWithLiquidation, token);

                    foreach (var cti in itemsWithLiquidation)
                    {
                        // Only items that carry an InvoiceLiquidationGuid get their invoice
                        // republished, although every invoice-linked item was passed to the
                        // service.
                        if (cti.InvoiceLiquidationGuid != null)
                        {
                            if (!invoiceGuids.Contains(cti.InvoiceGuid.Value))
                            {
                                invoiceGuids.Add(cti.InvoiceGuid.Value);
                            }
                        }
                    }

                    // Awaited here, so the row is gone before the sync delete is queued and the
                    // messages are sent.
                    await InvokeOnMainThreadAsync(() =>
                    {
                        Items.Remove(item);
                    });

                    // Queues the deletion with the sync manager instead of deleting through
                    // DocumentHelper as the liquidation path does.
                    SyncManager.GetInstance().AsyncDeleteItem(item);

                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.Invoice>>())
                    {
                        foreach (Guid guid in invoiceGuids)
                        {
                            // Fetched with GetEntityAsync, unlike the liquidation path, which
                            // loads invoices with their items; a null result publishes nothing.
                            var invoice = await Mvx.IoCProvider.Resolve<InvoiceService>().GetEntityAsync(guid, token);
                            if (invoice != null)
                            {
                                Messenger.Publish(new ItemChangedMessage<DataModels.Documents.Invoice>(this, ItemActionEnum.CHANGE, invoice));
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Actions come in a fixed order: base actions, print receipt, share, the optional preview
        /// or email action, Copy, EET actions, sync details, then Delete.
        /// </summary>
        protected override async Task<IGridItemActionListHolder<DataModels.Documents.CashTransaction>> GetActions(DataModels.Documents.CashTransaction item)
        {
            var actionList = await base.GetActions(item);

            actionList.Actions.AddRange(new[] {
                SharedStrings.ListItemActionPrintReceipt,
                SharedStrings.ListItemActionShare
            });

            // adding optional preview action
            GetPreviewOrEmailAction(actionList.Actions);

            // Cancelling the previous source stops an earlier check that is still pending, and
            // that earlier call then returns its menu without Copy.
            ActionsTokenSource?.Cancel();
            ActionsTokenSource = new CancellationTokenSource();
            var token = ActionsTokenSource.Token;

            try
            {
                var isCashTransactionWithLiquidation = await Mvx.IoCProvider.Resolve<CashTransactionService>().IsCashTransactionWithLiquidationAsync(item.Guid, token);
                if (!isCashTransactionWithLiquidation)
                {
                    // Copy is offered only for transactions without liquidation, and it is also
                    // omitted when the check is cancelled.
                    actionList.Actions.Add(SharedStrings.ListItemActionCopy);
                }
            }
            catch (OperationCanceledException)
            {
            }

            // EET
            actionList.Actions.AddRange(item.GetEetDocumentMenuActions());

            actionList.Actions.Add(SharedStrings.ListItemActionSyncDetails);
            // Delete is the last entry and appears only for documents marked deletable.
            if (item.IsDeleteable)
            {
                actionList.Actions.Add(SharedStrings.ListItemActionDelete);
            }

            return actionList;
        }
    }
}
