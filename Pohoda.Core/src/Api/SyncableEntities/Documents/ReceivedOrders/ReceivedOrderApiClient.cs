/*
 * Connects the shared list API client to received orders and adds three requests for moving data
 * between documents. The six overrides each give the base client a fresh DTO for one operation,
 * including the list-by-Guids request that the received-invoice client does not override. Each
 * extra method builds a request DTO from its arguments and passes it to
 * SendAuthenticatedApiRequest with the caller's token. One lists pending orders for transfer, one
 * asks for a concept built from an issued offer, and one sends an edited concept together with
 * issued offers to add to it.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using System.Threading.Tasks;
using System.Threading;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders
{
    public class ReceivedOrderApiClient : SyncableEntityWithAdditionalInfoListApiClient<ReceivedOrder>
    {
        /// <summary>
        /// Passes both filters through unchanged, including a null partner Guid, and returns the
        /// sending task without awaiting it.
        /// </summary>
        public Task<ApiResponse<List<UnfinishedReceivedOrderTransferGridRow>>> GetPendingReceivedOrdersForTransferIntoDocument(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken token = default)
        {
            var request = new GetPendingReceivedOrdersForTransferIntoDocumentRequestDto { BusinessPartnerGuid = businessPartnerGuid, CurrencyGuid = currencyGuid };
            var response = SendAuthenticatedApiRequest(request, token);

            return response;
        }

        protected override GetEntityListByGuidsRequestDtoBase<ReceivedOrder> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetReceivedOrderListByGuidsRequestDto();
        }

        protected override GetModifiedEntityListRequestDtoBase<ReceivedOrder> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedReceivedOrderListRequestDto();
        }

        protected override GetEntityRequestDtoBase<ReceivedOrder> CreateGetEntityRequestDtoInstance()
        {
            return new GetReceivedOrderRequestDto();
        }

        protected override PutEntityRequestDtoBase<ReceivedOrder> CreatePutEntityRequestDtoInstance()
        {
            return new PutReceivedOrderRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedReceivedOrderListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteReceivedOrderRequestDto();
        }

        /// <summary>
        /// Awaits the send and returns its response, unlike its neighbours, which return the task
        /// directly.
        /// </summary>
        public async Task<ApiResponse<ReceivedOrder>> CreateReceivedOrderConceptFromIssuedOffer(Guid issuedOfferGuid, CancellationToken token = default)
        {
            var request = new CreateReceivedOrderConceptForIssuedOfferTransferRequestDto { SourceIssuedOffer = issuedOfferGuid };
            var response = await SendAuthenticatedApiRequest(request, token);

            return response;
        }

        public Task<ApiResponse<ReceivedOrder>> AddIssuedOffersIntoReceivedOrderConcept(ReceivedOrder receivedOrder, IEnumerable<Guid> issuedOffersIds, CancellationToken token = default)
        {
            // This runs on receivedOrder before it becomes the request's Document. The same object
            // is sent, so the caller also sees whatever this call changes.
            ClearAdditionalInfoList(receivedOrder);
            // Only whole offers are passed, so IssuedOfferItemGuids stays null.
            var request = new AddIssuedOffersIntoReceivedOrderConceptRequest { Document = receivedOrder, IssuedOfferGuids = issuedOffersIds, IssuedOfferItemGuids = null };
            var response = SendAuthenticatedApiRequest(request, token);

            return response;
        }
    }
}
