/*
 * Deletes an issued offer online and then refreshes the received orders linked to it. Links to
 * received order items are read from the offer's relation infos before the delete. The offer is
 * then deleted through the sync manager, and on success those received orders are resynced, with
 * one alert if that fails.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedOfferViewModelService : DocumentViewModelServiceBase<IssuedOffer, IssuedOfferItem>
    {
        public override bool IsNotSelectedPaymentTypeSupported => true;

        public async Task DeleteIssuedOfferWithRelationToDocumentsAsync(IssuedOffer issuedOffer)
        {
            // Reads relation infos where this offer is the source and a received order item is the
            // target. This runs before the connectivity check, so it also happens when offline.
            var receivedOrderConnectedRelationInfos = await Mvx.IoCProvider.Resolve<EntityService.Services.Documents.IssuedOfferService>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<ReceivedOrder, ReceivedOrderItem>(issuedOffer.Guid);

            // The target item ids, without nulls or duplicates, decide which received orders are
            // synced after deletion.
            var relatedReceiverOrderItemIds = receivedOrderConnectedRelationInfos.Select(x => x.TargetDocumentItemId)
                .WhereNotNull()
                .Distinct()
                .ToList();

            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {

                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                    return;
                }

                ApiResponse deleteResult;
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    deleteResult = await SyncManager.DeleteEntityOnApiAndSaveAsync(issuedOffer);
                }

                if (deleteResult.IsSuccess == false)
                {
                    // Unlike the other delete helpers, this one shows the API's own error message
                    // rather than a generic one.
                    await UserInteractionService.ShowAlertAsync(deleteResult.ErrorMessage);
                    return;
                }


                // The sync runs only after a successful delete; if it fails, the user gets one
                // alert, but the offer stays deleted.
                var receivedOrderSyncResponse = await SynchronizeRelatedDocuments<ReceivedOrder, ReceivedOrderItem, EntityService.Services.Documents.ReceivedOrderItemService, ReceivedOrderItemRepository>(relatedReceiverOrderItemIds);

                if (!receivedOrderSyncResponse.IsOk)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
                }
            }
        }
    }
}
