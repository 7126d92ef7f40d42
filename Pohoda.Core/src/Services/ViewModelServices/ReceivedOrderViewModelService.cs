/*
 * Extends the shared document service for received orders with online deletion and with resyncing
 * of the documents linked to an order. Deletion needs a connection and deletes through the sync
 * manager. It then reuses SynchronizeRelatedEntitiesFromApiAsync with no original order. That
 * method finds issued invoices and issue slips tied to removed items and syncs them. It then syncs
 * item templates, registration numbers and linked issued offers, showing one alert if either of
 * the last two fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class ReceivedOrderViewModelService : DocumentViewModelServiceBase<ReceivedOrder, ReceivedOrderItem>
    {
        /// <summary>
        /// Overrides the base flag to true, so this document type reports support for having no
        /// payment type selected.
        /// </summary>
        public override bool IsNotSelectedPaymentTypeSupported => true;

        public async Task DeleteReceivedOrderWithRelationToDocumentsAsync(ReceivedOrder receivedOrder)
        {
            // The progress indicator stays up until this using block ends, including on both early
            // returns.
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.ForDeleteReceivedOrderLinkedToIssuedOfferYouNeedInternetConnection);
                    return;
                }

                ApiResponse apiResponse;
                // This scope covers only the API delete and the local save; the later resync runs
                // outside it.
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    apiResponse = await SyncManager.DeleteEntityOnApiAndSaveAsync(receivedOrder);
                }

                // On a failed delete the related documents are not resynced.
                if (!apiResponse.IsSuccess)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                    return;
                }

                // With a null original order no removed items are computed, so only templates,
                // registration numbers and linked issued offers are resynced.
                await SynchronizeRelatedEntitiesFromApiAsync(receivedOrder, null);
            }
        }

        public override async Task SynchronizeRelatedEntitiesFromApiAsync(ReceivedOrder receivedOrder, ReceivedOrder originalReceivedOrder)
        {
            var isError = false;
            var originalItems = originalReceivedOrder?.Items;
            // If the order arrives without items, they are loaded by its Guid so that the offer
            // links below can still be collected.
            var receivedOrderItems = receivedOrder.Items ?? await Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetDocumentItemsAsync(receivedOrder.Guid);
            var removedItemsWithInvoiceRelation = new List<System.Guid>();
            var removedItemsWithIssueSlipRelation = new List<System.Guid>();
            EnumerableChanges<ReceivedOrderItem> changedItems = null;

            // For example, items linked to offer items A, A and none give [A], so each issued
            // offer item is synced once.
            var relatedIssuedOfferItemIds = receivedOrderItems
                .Select(x => x.IssuedOfferItemGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();

            // Removed items can only be found against an earlier version. Without one, both
            // relation lists stay empty and their syncs are skipped.
            if (originalReceivedOrder != null)
            {
                changedItems = receivedOrderItems.DetermineChangesFrom(originalReceivedOrder.Items, x => x.Guid);
                var removedDocumentItemGuidList = changedItems.RemovedItems
                    .Select(x => x.Guid)
                    .Distinct()
                    .ToList();

                removedItemsWithInvoiceRelation = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetInvoiceGuidListWithRelationToDocumentAsync<ReceivedOrder>(removedDocumentItemGuidList);
                removedItemsWithIssueSlipRelation = await Mvx.IoCProvider.Resolve<IssueSlipItemService>().GetIssueSlipGuidListRelatedToReceivedOrderItems(removedDocumentItemGuidList);
            }

            if (removedItemsWithInvoiceRelation.Count > 0)
                await SynchronizeRelatedEntities<IssuedInvoice>(removedItemsWithInvoiceRelation);

            if (removedItemsWithIssueSlipRelation.Count > 0)
                await SynchronizeRelatedEntities<IssueSlip>(removedItemsWithIssueSlipRelation);

            // Both syncs run even if the first fails, and their failures are collected into the
            // single alert at the end.
            if (!await SynchronizeRelatedItemTemplatesAndRegistrationNumbers(receivedOrderItems, originalItems, changedItems))
                isError = true;
            if (!(await SynchronizeRelatedDocuments<IssuedOffer, IssuedOfferItem, IssuedOfferItemService, IssuedOfferItemRepository>(relatedIssuedOfferItemIds)).IsOk)
                isError = true;

            if (isError)
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
        }
    }
}
