/*
 * Client for the issue-slip endpoints: it builds ServiceStack request DTOs and sends them through
 * the inherited SendAuthenticatedApiRequest, which wraps each result in an ApiResponse. Three
 * public methods make the issue-slip-specific calls: listing pending slips for transfer into an
 * invoice, adding received orders to a concept, and creating a concept from one received order.
 * The protected overrides give the base class the issue-slip DTO for each generic get, put, delete
 * and sync query.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips
{
    public class IssueSlipApiClient : SyncableEntityWithAdditionalInfoListApiClient<IssueSlip>
    {
        /// <summary>
        /// A null businessPartnerGuid is copied into the request unchanged, while currencyGuid is
        /// required by its type.
        /// </summary>
        public Task<ApiResponse<List<UnfinishedIssueSlipTransferGridRow>>> GetPendingIssueSlipsForTransferIntoInvoice(
            Guid? businessPartnerGuid,
            Guid currencyGuid,
            CancellationToken token = default(CancellationToken))
        {
            var requestDto = new GetPendingIssueSlipsForTransferToInvoiceRequestDto()
            {
                BusinessPartnerGuid = businessPartnerGuid,
                CurrencyGuid = currencyGuid
            };

            return SendAuthenticatedApiRequest<List<UnfinishedIssueSlipTransferGridRow>>(requestDto, token);
        }

        public async Task<ApiResponse<IssueSlip>> AddReceivedOrdersIntoIssueSlipConcept(IssueSlip issueSlip, 
            IEnumerable<Guid> receivedOrderIds, CancellationToken token = default(CancellationToken))
        {
            // This runs on the caller's own issueSlip object before that object is placed in the
            // request, so any change it makes affects the caller's instance and the posted
            // document alike.
            ClearAdditionalInfoList(issueSlip);

            // Only order-level identifiers are sent, because ReceivedOrderItemGuids is explicitly
            // null, so this method never selects individual order items.
            AddReceivedOrdersIntoIssueSlipConceptRequestDto request = new AddReceivedOrdersIntoIssueSlipConceptRequestDto()
            {
                Document = issueSlip,
                ReceivedOrderGuids = receivedOrderIds,
                ReceivedOrderItemGuids = null
            };

            ApiResponse<IssueSlip> apiResponse = await SendAuthenticatedApiRequest<IssueSlip>(request, token);

            return apiResponse;
        }
        
        /// <summary>
        /// Unlike the add method, this sends a GET that carries only the order guid and no existing
        /// document.
        /// </summary>
        public Task<ApiResponse<IssueSlip>> CreateIssueSlipConceptFromReceivedOrder(Guid receivedOrderGuid, CancellationToken token = default(CancellationToken))
        {
            CreateIssueSlipConceptForReceivedOrderTransferRequestDto request = new CreateIssueSlipConceptForReceivedOrderTransferRequestDto
            {
                SourceReceivedOrder = receivedOrderGuid
            };

            return SendAuthenticatedApiRequest<IssueSlip>(request, token);
        }

        /// <summary>
        /// Each factory builds a new issue-slip DTO on every call, so the inherited operations
        /// never share a request object.
        /// </summary>
        protected override GetEntityListByGuidsRequestDtoBase<IssueSlip> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetIssueSlipListByGuidsRequestDto();
        }
        
        protected override GetModifiedEntityListRequestDtoBase<IssueSlip> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssueSlipListRequestDto();
        }

        protected override GetEntityRequestDtoBase<IssueSlip> CreateGetEntityRequestDtoInstance()
        {
            return new GetIssueSlipRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssueSlip> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssueSlipRequestDto();
        }
        
        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedIssueSlipListRequestDto();
        }
        
        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteIssueSlipRequestDto();
        }
    }
}
