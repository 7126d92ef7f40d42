/*
 * Deletes an expense cash transaction and tells listeners about the received invoices it had paid.
 * DeleteEntity first deletes the liquidation rows of items linked to a received invoice. It then
 * collects the distinct invoice Guids, closes the open detail screen and queues the transaction's
 * deletion through SyncManager. Next it reloads each affected received invoice and publishes a
 * change message for it, then publishes one placeholder change message per deleted liquidation.
 * Cancellation is silently dropped, and any other exception is logged rather than rethrown.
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
    public class ExpenseCashTransactionDeleteService : CashTransactionDeleteService<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        /// <summary>
        /// Token of the most recent DeleteEntity run on this instance; each new run cancels the
        /// previous one, so only the latest call keeps doing cancellable work.
        /// </summary>
        private CancellationTokenSource deleteToken;

        protected override async Task DeleteEntity()
        {
            try
            {
                // Cancelling the earlier run's token makes its pending awaits that observe the
                // token end with OperationCanceledException, which that run swallows in its own
                // catch block.
                deleteToken?.Cancel();
                deleteToken = new CancellationTokenSource();

                var token = deleteToken.Token;

                var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

                var receivedInvoiceGuids = new List<Guid>();

                var itemsWithReceivedInvoiceLiquidation = Entity.Items.Where(x => x.ReceivedInvoiceGuid.HasValue).ToList();

                // Liquidations are deleted before the transaction is queued for deletion and
                // before invoices are reloaded, so the reloads below run after the liquidation
                // rows are gone.
                await Mvx.IoCProvider.Resolve<ExpenseCashTransactionService>().DeleteCashTransactionLiquidationAsync(itemsWithReceivedInvoiceLiquidation, token);

                // Only distinct Guids are kept: two items paying the same invoice yield one entry,
                // so that invoice is fetched and published once.
                foreach (var ctItem in itemsWithReceivedInvoiceLiquidation.Where(ctItem => ctItem.ReceivedInvoiceGuid.HasValue && !receivedInvoiceGuids.Contains(ctItem.ReceivedInvoiceGuid.Value)))
                {
                    // Each invoice and its data is refreshed only once, so we collect unique invoices
                    if (ctItem.ReceivedInvoiceGuid.HasValue)
                    {
                        receivedInvoiceGuids.Add(ctItem.ReceivedInvoiceGuid.Value);
                    }
                }

                CloseDetailViewModelIfAvailable();

                // Called without await; the deletion is handed to SyncManager while the
                // notifications below proceed.
                SyncManager.Instance.AsyncDeleteItem(Entity);

                // received invoice was changed (cash transaction item link removed).
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<ReceivedInvoice>>())
                {
                    // An invoice that the service returns as null is skipped without a message.
                    foreach (var receivedInvoiceGuid in receivedInvoiceGuids)
                    {
                        var invoice = await Mvx.IoCProvider.Resolve<ReceivedInvoiceService>().GetDocumentWithItemsAsync(receivedInvoiceGuid, token);
                        if (invoice != null)
                        {
                            messenger.Publish(new ItemChangedMessage<ReceivedInvoice>(this, ItemActionEnum.CHANGE, invoice), false);
                        }
                    }
                }

                // received invoice liquidation was removed
                if (messenger.HasSubscriptionsFor<ItemChangedMessage<ReceivedInvoiceLiquidation>>())
                {
                    // Placeholder liquidations carry only the liquidation's Guid, which is enough
                    // for the payment's screen to find itself. An item with a received invoice Guid
                    // but no liquidation Guid makes Value throw, which lands in the generic handler.
                    var deletedItems = itemsWithReceivedInvoiceLiquidation.Select(item => new ReceivedInvoiceLiquidation() { Guid = item.ReceivedInvoiceLiquidationGuid.Value });
                    foreach (var deletedItem in deletedItems)
                    {
                        messenger.Publish(new ItemChangedMessage<ReceivedInvoiceLiquidation>(this, ItemActionEnum.CHANGE, deletedItem), false);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // continue later
            }
            catch (Exception ex)
            {
                ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".DeleteEntity"));
            }
        }

    }
}
