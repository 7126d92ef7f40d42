/*
 * Deletes a receipt cash transaction along one of two paths, chosen by whether any item references
 * an advance invoice. With such items the delete needs a connection: it deletes the transaction on
 * the server first. Only on success does it remove liquidations and the transaction locally, close
 * the detail screen and publish change messages for affected issued invoices, advance invoices and
 * advance-invoice liquidations. Without such items it deletes the invoice liquidations locally,
 * queues the transaction through SyncManager and publishes issued-invoice and liquidation changes.
 * In both paths a newer call cancels the older one, cancellation is ignored and other exceptions
 * are logged.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using static Pohoda.Core.Helpers.DocumentHelper;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.ViewModelServices;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class ReceiptCashTransactionDeleteService : CashTransactionDeleteService<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        /// <summary>
        /// Token of the latest DeleteEntity run on this instance; a new run cancels the previous
        /// one.
        /// </summary>
        private CancellationTokenSource deleteToken;

        protected override async Task DeleteEntity()
        {
            try
            {
                deleteToken?.Cancel();
                deleteToken = new CancellationTokenSource();

                var token = deleteToken.Token;

                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

                // Whether this list is empty decides which of the two deletion paths runs.
                var itemsWithAdvanceInvoiceLiquidation = Entity.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).ToList();

                if (itemsWithAdvanceInvoiceLiquidation.Any())
                {
                    // When offline with advance-invoice items, the user only sees a message, and
                    // the return below ends the method with nothing deleted.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(SharedStrings.DeleteCashTransactionNoInternetConnection);
                    }
                    else
                    {
                        // The progress indicator stays shown until the using block is left,
                        // covering the server delete and all reloads and messages.
                        using (Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel.DoWithProgressIndicator(SharedStrings.LoadingDeletingCashTransaction))
                        {
                            var invoiceGuids = new List<Guid>();
                            var advanceInvoiceGuids = new List<Guid>();

                            // first delete cash transaction in Pohoda
                            var response = await DeleteCashTransaction(token);

                            // When Success is false nothing further happens in this method: no
                            // local change and no message, and the return below follows.
                            if (response.Success)
                            {
                                CloseDetailViewModelIfAvailable();

                                // second update all invoices affected by cash transaction liquidation
                                foreach (var item in Entity.Items.Where(x => x.IsLiquidationItem).ToList())
                                {
                                    // An item whose invoice Guid is not yet listed is counted as
                                    // an invoice only; otherwise its advance invoice Guid, if any,
                                    // is collected once. Example: items paying invoice X, advance
                                    // Y and advance Y give invoiceGuids [X] and
                                    // advanceInvoiceGuids [Y].
                                    if (item.InvoiceGuid.HasValue && !invoiceGuids.Contains(item.InvoiceGuid.Value))
                                    {
                                        invoiceGuids.Add(item.InvoiceGuid.Value);
                                    }
                                    else if (item.AdvanceInvoiceGuid.HasValue)
                                    {
                                        if (!advanceInvoiceGuids.Contains(item.AdvanceInvoiceGuid.Value))
                                        {
                                            advanceInvoiceGuids.Add(item.AdvanceInvoiceGuid.Value);
                                        }
                                    }
                                }

                                // publish cash transaction items invoice change (update invoices liquidation - sum paid and remaining amount to pay is changed)
                                if (messenger.HasSubscriptionsFor<ItemChangedMessage<IssuedInvoice>>())
                                {
                                    foreach (var invoiceGuid in invoiceGuids)
                                    {
                                        // Invoices are reloaded after DeleteCashTransaction has
                                        // removed the liquidations; a null result is skipped.
                                        var invoice = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDocumentWithItemsAsync(invoiceGuid, token);
                                        if (invoice != null)
                                        {
                                            messenger.Publish(new ItemChangedMessage<IssuedInvoice>(this, ItemActionEnum.CHANGE, invoice), false);
                                        }
                                    }
                                }

                                // publish cash transaction items advance invoice change (update advance invoices liquidation - sum paid and remaining amount to pay is changed)
                                if (messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoice>>())
                                {
                                    foreach (var advanceInvoiceGuid in advanceInvoiceGuids)
                                    {
                                        var advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(advanceInvoiceGuid, token);
                                        if (advanceInvoice != null)
                                        {
                                            messenger.Publish(new ItemChangedMessage<AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice), false);
                                        }
                                    }
                                }

                                // publish cash transaction advance invoice liquidation was deleted (delete specific advance invoice liquidation row by its guid)
                                if (messenger.HasSubscriptionsFor<ItemChangedMessage<AdvanceInvoiceLiquidation>>())
                                {
                                    // For each advance-linked item, a placeholder carrying only
                                    // its liquidation Guid is published rather than a loaded
                                    // entity.
                                    foreach (var item in itemsWithAdvanceInvoiceLiquidation)
                                    {
                                        var deletedItem = new AdvanceInvoiceLiquidation() { Guid = item.AdvanceInvoiceLiquidationGuid.Value };
                                        messenger.Publish(new ItemChangedMessage<AdvanceInvoiceLiquidation>(this, ItemActionEnum.CHANGE, deletedItem), false);
                                    }
                                }
                            }
                        }
                    };

                    // Ends the advance-invoice path in every outcome, so the local-only path below
                    // never runs for these items.
                    return;
                }

                var issuedInvoiceGuids = new List<Guid>();

                // Reached only when no item references an advance invoice.
                var itemsWithInvoiceLiquidation = Entity.Items.Where(x => x.InvoiceGuid.HasValue).ToList();

                // Liquidation rows are deleted before the transaction is queued, so the invoice
                // reloads below come after that removal.
                await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().DeleteCashTransactionLiquidationAsync(itemsWithInvoiceLiquidation, token);

                // Builds distinct invoice Guids; two items paying the same invoice give one reload
                // and one message.
                foreach (var item in itemsWithInvoiceLiquidation)
                {
                    if (item.InvoiceLiquidationGuid.HasValue)
                    {
                        // Only items that also have a liquidation Guid are listed.
                        if (!issuedInvoiceGuids.Contains(item.InvoiceGuid.Value))
                        {
                            issuedInvoiceGuids.Add(item.InvoiceGuid.Value);
                        }
                    }
                }

                CloseDetailViewModelIfAvailable();

                // Called without await; the deletion is handed to SyncManager and publishing
                // continues.
                SyncManager.Instance.AsyncDeleteItem(Entity);

                // issued invoice was changed (cash transaction item link removed).
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<IssuedInvoice>>())
                {
                    foreach (var issuedInvoiceGuid in issuedInvoiceGuids)
                    {
                        var invoice = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDocumentWithItemsAsync(issuedInvoiceGuid, token);
                        if (invoice != null)
                        {
                            messenger.Publish(new ItemChangedMessage<IssuedInvoice>(this, ItemActionEnum.CHANGE, invoice), false);
                        }
                    }
                }

                // issued invoice liquidation was removed
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<IssuedInvoiceLiquidation>>())
                {
                    // Lazy projection evaluated by the foreach: one message per item, with no
                    // de-duplication by Guid, using every item in the list whether or not it
                    // passed the liquidation Guid filter above.
                    var deletedItems = itemsWithInvoiceLiquidation.Select(item => new IssuedInvoiceLiquidation() { Guid = item.InvoiceLiquidationGuid.Value });
                    foreach (var deletedItem in deletedItems)
                    {
                        messenger.Publish(new ItemChangedMessage<IssuedInvoiceLiquidation>(this, ItemActionEnum.CHANGE, deletedItem), false);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // continue later
            }
            catch (Exception ex)
            {
                // Logged with the concrete type name, so a failure on either path is traceable to
                // this service.
                ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".DeleteEntity"));
            }
        }

        /// <summary>
        /// Deletes on the server through SyncDeleteItem. If the server reports success or
        /// CashTransactionNotFound, it deletes the liquidation items and the transaction locally
        /// and sets Success. Otherwise it copies the API error code and message into the result and
        /// leaves Success unset.
        /// </summary>
        private async Task<DocumentItemDeleteResult<ReceiptCashTransaction, ReceiptCashTransactionItem>> DeleteCashTransaction(CancellationToken token)
        {
            var result = new DocumentItemDeleteResult<ReceiptCashTransaction, ReceiptCashTransactionItem>();

            var response = await SyncManager.Instance.SyncDeleteItem(Entity);
            // The not-found code is handled the same as success, so local deletion proceeds for
            // that code as well.
            if (response.IsSuccess || response.ApiErrorCode == ErrorCode.CashTransactionNotFound)
            {
                // delete and sync deletion only cash transaction liquidation
                var liquidationItems = Entity.Items.Where(x => x.IsLiquidationItem).ToList();
                // Liquidations are deleted first, then the transaction itself, both with the
                // caller's token.
                await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().DeleteCashTransactionLiquidationAsync(liquidationItems, token);
                // delete and sync deletion cash transaction
                await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().DeleteCashTransactionAsync(Entity, token);

                result.Success = true;
            }
            else
            {
                result.ErrorCode = response.ApiErrorCode;
                result.Message = response.ErrorMessage;
            }

            return result;
        }
    }
}
