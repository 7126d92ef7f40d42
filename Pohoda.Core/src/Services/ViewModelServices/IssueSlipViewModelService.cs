/*
 * Deletes issue slips online and then refreshes the local copies of documents linked to their
 * items. DeleteIssueSlipWithRelationToDocumentsAsync checks connectivity and deletes through the
 * sync manager. Only when that succeeds does it call SynchronizeRelatedEntitiesFromApiAsync,
 * passing no original slip. That method collects received order item links from the slip's items.
 * It resyncs received orders tied to items removed since the original, then item templates and
 * registration numbers, then every linked received order, and reports all failures in one alert at
 * the end.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Api.Core;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssueSlipViewModelService : DocumentViewModelServiceBase<IssueSlip, IssueSlipItem>
    {
        /// <summary>
        /// Overridden to true, so issue slips report a not-selected payment type as supported.
        /// </summary>
        public override bool IsNotSelectedPaymentTypeSupported => true;

        /// <summary>
        /// The progress indicator lasts until the using block is left, including through the early
        /// returns below.
        /// </summary>
        public async Task DeleteIssueSlipWithRelationToDocumentsAsync(IssueSlip issueSlip)
        {
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {

                // Deletion goes through the server, so with no connection the user is alerted and
                // nothing is deleted.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                    return;
                }

                ApiResponse deleteResult;
                // The delete-and-save call runs inside the scope that enables entity-changed
                // messages, and that scope closes before related documents are synced.
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    deleteResult = await SyncManager.DeleteEntityOnApiAndSaveAsync(issueSlip);
                }

                // A failed delete stops here, so related documents are not resynced.
                if (deleteResult.IsSuccess == false)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                    return;
                }

                // A null original skips the removed-item comparison, so only received orders still
                // linked from the deleted slip's own items are refreshed.
                await SynchronizeRelatedEntitiesFromApiAsync(issueSlip, null);
            }
        }

        /// <summary>
        /// Each step runs even if an earlier one failed; isError only accumulates, and a single
        /// alert reports any failure.
        /// </summary>
        public override async Task SynchronizeRelatedEntitiesFromApiAsync(IssueSlip issueSlip, IssueSlip originalIssueSlip)
        {
            var isError = false;

            var originalItems = originalIssueSlip?.Items;
            // When Items is not loaded, the items are read through the entity service by the
            // slip's Guid.
            var issueSlipItems = issueSlip.Items
                ?? await Mvx.IoCProvider.Resolve<EntityService.Services.Documents.IssueSlipService>().GetDocumentItemsAsync(issueSlip.Guid);

            // Nulls are dropped and duplicates collapsed, so items linking A, A and nothing give
            // [A].
            var relatedReceivedOrderItemIds = issueSlipItems
                .Select(x => x.ReceivedOrderItemGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();

            EnumerableChanges<IssueSlipItem> changedItems = null;
            if (originalItems != null)
            {
                // Items are compared by Guid, and original items with an empty Guid are left out,
                // so they can never count as removed.
                changedItems = issueSlipItems.DetermineChangesFrom(originalItems.Where(x => !x.Guid.IsEmpty()), x => x.Guid);
                var relatedReceivedOrderItemIdsOfRemovedItems = changedItems.RemovedItems
                    .Select(x => x.ReceivedOrderItemGuid)
                    .WhereNotNull()
                    .Distinct();

                // The removed items' received order item Guids are turned into ids, which are then
                // synced as ReceivedOrder entities.
                var relatedReceivedOrderItemIdsOfRemovedItemsToSync = await GetRelatedDocumentIds
                    <ReceivedOrderItem, EntityService.Services.Documents.ReceivedOrderItemService, ReceivedOrderItemRepository>(
                        relatedReceivedOrderItemIdsOfRemovedItems);
                // If no removed item had such a link, the sync call is skipped.
                if (relatedReceivedOrderItemIdsOfRemovedItemsToSync.Any())
                {
                    var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<ReceivedOrder>(relatedReceivedOrderItemIdsOfRemovedItemsToSync);
                    if (!syncFromApiResponse.IsSuccess)
                    {
                        isError = true;
                    }
                }
            }

            // A base helper handles templates and registration numbers, and changedItems is still
            // null when no original was given.
            if (!await SynchronizeRelatedItemTemplatesAndRegistrationNumbers(issueSlipItems, originalItems, changedItems))
            {
                isError = true;
            }

            // Every received order still linked from the current items is synced, whether or not
            // anything changed.
            var receivedOrderSyncResponse =
                await SynchronizeRelatedDocuments<ReceivedOrder, ReceivedOrderItem, EntityService.Services.Documents.ReceivedOrderItemService,
                    ReceivedOrderItemRepository>(relatedReceivedOrderItemIds);
            if (!receivedOrderSyncResponse.IsOk)
            {
                isError = true;
            }

            // Failures from all steps are gathered here, so the user sees one alert instead of one
            // per step.
            if (isError)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
            }
        }
    }
}
