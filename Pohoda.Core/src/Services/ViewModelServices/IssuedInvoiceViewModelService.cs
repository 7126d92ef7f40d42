/*
 * Deletes issued invoices online and keeps documents linked to their items up to date: received
 * orders, issue slips and advance invoices. DeleteInvoiceWithRelationToDocumentsAsync checks
 * connectivity and deletes through the sync manager, then calls
 * SynchronizeRelatedEntitiesFromApiAsync with no original invoice. That method gathers links from
 * the current items and adds links from items removed since the original. It syncs each group,
 * carries on after failures and shows a single alert at the end. CanAddDeduction allows deductions
 * only when advance invoices are supported and the document is in domestic currency.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedInvoiceViewModelService : IssuedInvoiceViewModelServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        /// <summary>
        /// The flow matches the issue slip helper: connectivity check, online delete inside the
        /// entity-changed message scope, then a resync of related documents only if the delete
        /// succeeded.
        /// </summary>
        public async Task DeleteInvoiceWithRelationToDocumentsAsync(IssuedInvoice issuedInvoice)
        {
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {
                // When offline, the user is alerted and the invoice is left untouched.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                    return;
                }

                ApiResponse deleteResult;
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    deleteResult = await SyncManager.DeleteEntityOnApiAndSaveAsync(issuedInvoice);
                }

                // On failure a generic sync-failed alert is shown and related documents are not
                // touched.
                if (deleteResult.IsSuccess == false)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                    return;
                }

                // A null original means no removed-item handling, so only links from the deleted
                // invoice's own items are refreshed.
                await SynchronizeRelatedEntitiesFromApiAsync(issuedInvoice, null);
            }
        }

        /// <summary>
        /// Three kinds of link are collected from items. Removed items are original items with a
        /// non-empty Guid that are missing, by Guid, from the current items. Their received orders
        /// and issue slips are synced early and separately, while their advance invoices join the
        /// main advance invoice list. No step is skipped because an earlier one failed.
        /// </summary>
        public override async Task SynchronizeRelatedEntitiesFromApiAsync(IssuedInvoice issuedInvoice, IssuedInvoice originalIssuedInvoice)
        {
            var isError = false;

            var originalItems = originalIssuedInvoice?.Items;
            // When Items is null, the items are loaded by the invoice Guid.
            var invoiceItems = issuedInvoice.Items ?? await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetDocumentItemsAsync(issuedInvoice.Guid);

            var relatedReceivedOrderItemIds = invoiceItems
                .Select(x => x.ReceivedOrderItemGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();
            // Issue slip item links, without nulls or duplicates, feed the final issue slip sync.
            var relatedIssueSlipItemIds = invoiceItems
                .Select(x => x.IssueSlipItemGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();
            // Advance invoice links are used directly as the ids to sync, with no mapping through
            // an item service.
            var relatedAdvanceInvoiceIds = invoiceItems
                .Select(x => x.AdvanceInvoiceGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();

            EnumerableChanges<IssuedInvoiceItem> changedItems = null;
            if (originalItems != null)
            {
                // Items are compared by Guid, and original items with an empty Guid are ignored.
                changedItems = invoiceItems.DetermineChangesFrom(originalItems.Where(x => !x.Guid.IsEmpty()), x => x.Guid);
                var relatedReceivedOrderItemIdsOfRemovedItems = changedItems.RemovedItems
                    .Select(x => x.ReceivedOrderItemGuid)
                    .WhereNotNull()
                    .Distinct();

                // Received orders linked only through removed items are synced here, since the
                // final sync below sees only current items.
                var relatedReceivedOrderItemIdsOfRemovedItemsToSync = await GetRelatedDocumentIds<ReceivedOrderItem, ReceivedOrderItemService
                    , ReceivedOrderItemRepository>(relatedReceivedOrderItemIdsOfRemovedItems);
                if (relatedReceivedOrderItemIdsOfRemovedItemsToSync.Any())
                {
                    var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<ReceivedOrder>(relatedReceivedOrderItemIdsOfRemovedItemsToSync);
                    if (!syncFromApiResponse.IsSuccess)
                    {
                        isError = true;
                    }
                }

                // The two parts are each distinct but are not deduplicated against each other, so
                // current [A] plus removed [A, B] gives [A, A, B].
                relatedAdvanceInvoiceIds = relatedAdvanceInvoiceIds
                    .Concat(changedItems.RemovedItems
                        .Select(x => x.AdvanceInvoiceGuid)
                        .WhereNotNull()
                        .Distinct())
                    .ToList();

                var relatedIssueSlipItemIdsOfRemovedItems = changedItems.RemovedItems
                    .Select(x => x.IssueSlipItemGuid)
                    .WhereNotNull()
                    .Distinct()
                    .ToList();

                // Removed issue slip item Guids are turned into ids synced as IssueSlip entities,
                // in the same way as the received order handling above.
                var relatedIssueSlipItemIdsOfRemovedItemsToSync = await GetRelatedDocumentIds<IssueSlipItem, IssueSlipItemService, IssueSlipItemRepository>(
                    relatedIssueSlipItemIdsOfRemovedItems);
                if (relatedIssueSlipItemIdsOfRemovedItemsToSync.Any())
                {
                    var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<IssueSlip>(relatedIssueSlipItemIdsOfRemovedItemsToSync);
                    if (!syncFromApiResponse.IsSuccess)
                    {
                        isError = true;
                    }
                }
            }

            // Advance invoices from both current and removed items are synced in one call, which
            // is skipped when the list is empty.
            if (relatedAdvanceInvoiceIds.Any())
            {
                var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<AdvanceInvoice>(relatedAdvanceInvoiceIds);
                if (!syncFromApiResponse.IsSuccess)
                {
                    isError = true;
                }
            }

            // changedItems is null when no original invoice was given.
            if (!await SynchronizeRelatedItemTemplatesAndRegistrationNumbers(invoiceItems, originalItems, changedItems))
            {
                isError = true;
            }

            // Received orders and issue slips linked from the current items are always synced,
            // even when no item changed.
            var receivedOrderSyncResponse = await SynchronizeRelatedDocuments<ReceivedOrder, ReceivedOrderItem, ReceivedOrderItemService, ReceivedOrderItemRepository>(relatedReceivedOrderItemIds);
            if (!receivedOrderSyncResponse.IsOk)
            {
                isError = true;
            }

            var issueSlipSyncResponse = await SynchronizeRelatedDocuments<IssueSlip, IssueSlipItem, IssueSlipItemService, IssueSlipItemRepository>(relatedIssueSlipItemIds);
            if (!issueSlipSyncResponse.IsOk)
            {
                isError = true;
            }

            // One alert covers every failed step above.
            if (isError)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
            }
        }

        public bool CanAddDeduction(IssuedInvoice document)
        {
            // The comparison is with a nullable bool, so a null document gives null == false,
            // which is false, and no deduction is offered.
            return AppFeatureDetection.IsAdvanceInvoiceSupported && document?.IsDocumentInForeignCurrency == false;
        }
    }
}
