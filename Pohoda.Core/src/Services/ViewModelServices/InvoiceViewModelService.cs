/*
 * Handles invoice actions that reach the backend: online deletion, and refreshing every local
 * record an invoice's items point to. Deletion removes the invoice through SyncManager and then
 * reuses the related-entity refresh. The refresh collects linked ids from the items and pulls
 * those records from the API, type by type. When the previous version of the invoice is known, it
 * also refreshes documents the removed items pointed to, because those links are now gone. It also
 * offers a storage-rights alert and a check for whether a deduction may be added.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.Invoices;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Util;
using ServiceStack;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.ViewModelServices;

public class InvoiceViewModelService : DocumentViewModelServiceBase<Invoice, InvoiceItem>
{
    /// <exception cref="OperationCanceledException">Operation gets cancelled if there is problem with communication with backend.</exception>
    public async Task DeleteInvoiceWithRelationToDocumentsAsync(Invoice invoice)
    {
        // The progress indicator is disposed on every exit from this block, including the early
        // returns below.
        using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
        {
            // The connectivity check comes before any API call, so offline the invoice is neither
            // deleted nor changed locally.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                return;
            }

            ApiResponse response;
            // Entity-changed messages are enabled only for the delete call. The scope ends before
            // the related refresh below runs.
            using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
            {
                response = await SyncManager.DeleteEntityOnApiAndSaveAsync(invoice);
            }

            // On failure the view stays open and related records are not refreshed.
            if (!response.IsSuccess)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                return;
            }

            // Passing default as the original skips the removed-item branch, so only links held by
            // the current items are refreshed.
            await SynchronizeRelatedEntitiesFromApiAsync(invoice, default);
            CurrentViewModel.CloseSelf();
        }
    }

    /// <summary>
    /// Every failed sync only sets isError and the remaining types are still synced. A single alert
    /// reports any failure at the end. Sync order is: documents of removed items, item templates,
    /// received orders, issue slips, then advance invoices.
    /// </summary>
    public override async Task SynchronizeRelatedEntitiesFromApiAsync(Invoice invoice, Invoice originalInvoice)
    {
        var isError = false;
        // With no original invoice this is null, and the whole removed-item branch is skipped.
        var originalItems = originalInvoice?.Items;
        // If the invoice has no items loaded, they are read by its Guid through InvoiceService.
        var items = invoice.Items ?? await Mvx.IoCProvider.Resolve<InvoiceService>().GetDocumentItemsAsync(invoice.Guid);

        // These are item ids of received orders, not document ids. SynchronizeRelatedDocuments
        // maps them to their orders further down.
        var relatedReceivedOrderItemIds = items
                                          .Select(x => x.ReceivedOrderItemGuid)
                                          .WhereNotNull()
                                          .Distinct()
                                          .ToList();

        var relatedItemTemplateIds = items
                                     .Select(x => x.ItemTemplateGuid)
                                     .WhereNotNull()
                                     .Distinct()
                                     .ToList();

        var relatedIssueSlipItemIds = items
                                      .Select(x => x.IssueSlipItemGuid)
                                      .WhereNotNull()
                                      .Distinct()
                                      .ToList();

        if (originalItems != null)
        {
            // Items are matched by Guid. Originals with an empty Guid are excluded because they
            // cannot be matched. Only RemovedItems is used below.
            var changedItems = items.DetermineChangesFrom(originalItems.Where(x => !x.Guid.IsEmpty()), x => x.Guid);

            /* relatedReceivedOrderItemIds for original and for removed, because if the item is changed, then it could removed original related received order item*/
            var relatedReceivedOrderItemIdsFromRemoved = changedItems.RemovedItems
                                                                     .Select(x => x.ReceivedOrderItemGuid)
                                                                     .WhereNotNull()
                                                                     .Distinct();

            // Removed received-order item ids are mapped to the ids of their parent orders, and
            // those orders are synced.
            var receivedOrderIdsFromWhereReceivedOrderItemsWereRemove = await GetRelatedDocumentIds<ReceivedOrderItem, ReceivedOrderItemService, ReceivedOrderItemRepository>(relatedReceivedOrderItemIdsFromRemoved);

            if (receivedOrderIdsFromWhereReceivedOrderItemsWereRemove.Any())
            {
                var synchronizeReceivedOrdersResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<ReceivedOrder>(receivedOrderIdsFromWhereReceivedOrderItemsWereRemove);

                if (!synchronizeReceivedOrdersResponse.IsSuccess)
                {
                    isError = true;
                }
            }


            /* AdvanceInvoiceGuid for original and for removed, because if the item is changed, then it could removed original related advance invoice.*/
            var advanceInvoiceIdsFromRemoved = changedItems.RemovedItems
                                                           .Select(x => x.AdvanceInvoiceGuid)
                                                           .WhereNotNull()
                                                           .Distinct()
                                                           .ToList();

            if (advanceInvoiceIdsFromRemoved.Any())
            {
                // Advance invoice Guids already identify documents, so they are synced directly
                // without mapping through items.
                var synchronizeAdvanceInvoicesFromRemovedResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<AdvanceInvoice>(advanceInvoiceIdsFromRemoved);

                if (!synchronizeAdvanceInvoicesFromRemovedResponse.IsSuccess)
                {
                    isError = true;
                }
            }

            /* IssueSlipItemGuid for original and for removed, because if the item is changed, then it could removed original related issue item.*/
            var relatedIssueSlipItemIdsFromRemoved = changedItems.RemovedItems
                                                                 .Select(x => x.IssueSlipItemGuid)
                                                                 .WhereNotNull()
                                                                 .Distinct()
                                                                 .ToList();

            // As with received orders, issue slip item ids are turned into parent issue slip ids
            // first.
            var issueSlipIdsFromWhereIssueSlipItemsWereRemove = await GetRelatedDocumentIds<IssueSlipItem, IssueSlipItemService, IssueSlipItemRepository>(relatedIssueSlipItemIdsFromRemoved);

            if (issueSlipIdsFromWhereIssueSlipItemsWereRemove.Any())
            {
                var synchronizeIssueSlipsResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<IssueSlip>(issueSlipIdsFromWhereIssueSlipItemsWereRemove);

                if (!synchronizeIssueSlipsResponse.IsSuccess)
                {
                    isError = true;
                }
            }

            /* relatedItemTemplateIds for original, because it could added value to the related item templates or nulled*/
            originalItems.Select(x => x.ItemTemplateGuid)
                         .WhereNotNull()
                         .Distinct()
                         .ToList()
                         .ForEach(x => relatedItemTemplateIds.AddIfNotExists(x));
        }

        // One call covers templates of both the current and the original items.
        if (relatedItemTemplateIds.Any())
        {
            var synchronizeItemsResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<ItemTemplate>(relatedItemTemplateIds);

            if (!synchronizeItemsResponse.IsSuccess)
            {
                isError = true;
            }
        }

        /* receivedOrder */
        var synchronizeReceivedOrderResult = await SynchronizeRelatedDocuments<ReceivedOrder, ReceivedOrderItem, ReceivedOrderItemService, ReceivedOrderItemRepository>(relatedReceivedOrderItemIds);
        if (!synchronizeReceivedOrderResult.IsOk)
        {
            isError = true;
        }

        /* issueSlip */
        var synchronizeIssueSlipResult = await SynchronizeRelatedDocuments<IssueSlip, IssueSlipItem, IssueSlipItemService, IssueSlipItemRepository>(relatedIssueSlipItemIds);
        if (!synchronizeIssueSlipResult.IsOk)
        {
            isError = true;
        }

        /* advanceInvoice */
        var relatedAdvanceInvoiceIds = items
                                       .Select(x => x.AdvanceInvoiceGuid)
                                       .WhereNotNull()
                                       .Distinct()
                                       .ToList();
        if (relatedAdvanceInvoiceIds.Any())
        {
            var synchronizeAdvanceInvoicesResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<AdvanceInvoice>(relatedAdvanceInvoiceIds);

            if (!synchronizeAdvanceInvoicesResponse.IsSuccess)
            {
                isError = true;
            }
        }

        // Only one alert is shown, however many of the syncs failed.
        if (isError)
        {
            await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
        }
    }

    /// <summary>
    /// The dialog appears only when the invoice carries additional info with this code. Otherwise
    /// nothing is shown.
    /// </summary>
    public async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(Invoice invoice, string dialogTitle)
    {
        var additionalStorageRightsInfo = invoice.GetFirstAdditionalInfoByCode("ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights");
        if (additionalStorageRightsInfo != null)
        {
            await UserInteractionService.ShowAlertDialogAsync(dialogTitle, additionalStorageRightsInfo.Message);
        }
    }

    /// <summary>
    /// A null document makes the comparison null == false, which is false, so no deduction is
    /// allowed.
    /// </summary>
    public bool CanAddDeduction(Invoice document)
    {
        return AppFeatureDetection.IsAdvanceInvoiceSupported && document?.IsDocumentInForeignCurrency == false;
    }
}
