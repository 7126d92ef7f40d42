/*
 * Shared base for pickers whose source documents are received orders. It fixes the texts shown to
 * the user and fetches the pending orders for a business partner and currency as grid rows. It
 * then loads full orders with their items by item id through ReceivedOrderService. Each subclass
 * adds the target-specific steps for invoices, issue slips or sale vouchers.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.Api.Core;
using Pohoda.Core.EntityService.Services.Documents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    public abstract class ReceivedOrderPickerViewModelBase<TTargetDocument, TTargetDocumentItem> : DocumentPickerViewModelBase<ReceivedOrder, ReceivedOrderItem, TTargetDocument, TTargetDocumentItem, UnfinishedReceivedOrderTransferGridRow> 
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new() 
    {
        protected override string DocumentTransferAgendaTitle => SharedStrings.OrderTransfer;
        protected override string ErrorMessageWhenInternetIsUnavailable => SharedStrings.ForOrdersTransferYouNeedInternetConnection;
        protected override string UnfinishedDocumentText => SharedStrings.PendingOrders;
        protected override string LoadingDocumentsToTransferText => SharedStrings.LoadingOrdersToTransfer;

        /// <summary>
        /// A successful response becomes grid rows. A failed one alerts the user, closes the picker
        /// and returns an empty list. The busy action is finished in all cases, including when the
        /// API call throws, in which case the picker stays open.
        /// </summary>
        protected override async Task<List<DocumentPickerGridRow<UnfinishedReceivedOrderTransferGridRow>>> CreateGridRowListFromPendingDocuments(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken cancellationToken = default)
        {
            try
            {
                ApiResponse<List<UnfinishedReceivedOrderTransferGridRow>> response =
                    await ReceivedOrderApiClient.GetPendingReceivedOrdersForTransferIntoDocument(businessPartnerGuid, currencyGuid, cancellationToken);
                if (response.IsSuccess)
                {
                    // One grid row per pending order returned by the server. An empty server list
                    // gives an empty row list without an alert.
                    return DocumentPickerGridRow<UnfinishedReceivedOrderTransferGridRow>.CreateGridRowListFromDocument(response.Data);
                }

                // Only for a non-success response. It is awaited before the busy action finishes.
                await UserInteractionService.ShowAlertAsync(SharedStrings.UnableToRetrieveListOfPendingOrders);
            }
            finally
            {
                // Always runs before the method returns or throws, so the busy indicator is
                // cleared on every path.
                BusyActionActivatorService.FinishBusyAction();
            }

            // Reached only after a failed response and its alert, so the caller receives an empty
            // list from a picker that is already closing.
            CloseSelf();
            return new List<DocumentPickerGridRow<UnfinishedReceivedOrderTransferGridRow>>();
        }

        protected override async Task<List<ReceivedOrder>> LoadDocumentsWithDocumentItemsByItemIdsAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
        {
            // Lookup is by order item guid, returning every order that contains a picked item,
            // with its items loaded.
            var issuedDocuments = await Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetDocumentsWithItemsByDocumentItemGuidsAsync(ids, cancellationToken);
            return issuedDocuments;
        }
    }
}
