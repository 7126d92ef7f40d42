/*
 * Turns each issued-invoice operation into a typed request DTO and sends it through the inherited
 * SendAuthenticatedApiRequest, returning a task of ApiResponse. Methods that take an existing
 * invoice concept first run ClearAdditionalInfoList on it, then embed it in the request along with
 * the chosen source Guids. The create methods send only a source Guid and options. The protected
 * overrides give the inherited synchronisation operations their invoice-specific request DTOs.
 * IssuedInvoiceApiClientBase, declared at the end, adds no members and fixes the type constraints
 * that the corrective, credit-note and debit-note clients also derive from.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices
{
    public class IssuedInvoiceApiClient : IssuedInvoiceApiClientBase<IssuedInvoice, IssuedInvoiceItem>
    {

        public Task<ApiResponse<IssuedInvoice>> AddReceivedOrdersIntoInvoiceConcept(IssuedInvoice issuedInvoice, IEnumerable<Guid> receivedOrderIds, CancellationToken token = default)
        {
            // ClearAdditionalInfoList runs on the caller's own instance, and that same reference
            // is then placed in the DTO's Document property.
            ClearAdditionalInfoList(issuedInvoice);
            return SendAuthenticatedApiRequest(new AddReceivedOrdersIntoInvoiceConceptRequestDto()
            {
                Document = issuedInvoice,
                ReceivedOrderGuids = receivedOrderIds,
                ReceivedOrderItemGuids = null
            }, token);
        }

        /// <summary>
        /// Starts a new concept from an advance invoice Guid alone; no existing invoice is sent, so
        /// no additional-info clearing happens here.
        /// </summary>
        public Task<ApiResponse<IssuedInvoice>> CreateInvoiceConceptForAdvanceInvoiceDeduction(Guid advanceInvoiceGuid, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new CreateInvoiceConceptForAdvanceInvoiceDeductionRequestDto
            {
                SourceAdvanceInvoice = advanceInvoiceGuid
            }, token);
        }

        public Task<ApiResponse<IssuedInvoice>> AddAdvanceInvoiceDeductionsIntoInvoiceConcept(IssuedInvoice issuedInvoice, IEnumerable<Guid> advanceInvoiceIds, CancellationToken token = default)
        {
            // Same pattern as the received-order variant, but this DTO has no item-level selector,
            // only the advance invoice Guids.
            ClearAdditionalInfoList(issuedInvoice);
            return SendAuthenticatedApiRequest(new AddAdvanceInvoiceDeductionsIntoInvoiceConceptRequestDto()
            {
                Invoice = issuedInvoice,
                AdvanceInvoiceGuids = advanceInvoiceIds,
            }, token);
        }

        public Task<ApiResponse<IssuedInvoice>> CreateInvoiceConceptFromIssueSlip(Guid issueSlipGuid, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new CreateInvoiceConceptForIssueSlipTransferRequestDto()
            {
                SourceIssueSlip = issueSlipGuid
            },token);
        }

        /// <summary>
        /// Both quantity flags are forwarded as given; the client checks no combination of them.
        /// </summary>
        public Task<ApiResponse<IssuedInvoice>> CreateInvoiceConceptFromReceivedOrder(Guid receivedOrderId, bool isQuantityFromReceivedOrderUsed, bool isQuantityFromIssueSlipUsed, CancellationToken cancellationToken = default)
        {
            return SendAuthenticatedApiRequest(new CreateInvoiceConceptFromReceivedOrderRequestDto()
            {
                SourceReceivedOrder = receivedOrderId,
                IsQuantityFromReceivedOrderUsed = isQuantityFromReceivedOrderUsed,
                IsQuantityFromIssueSlipUsed = isQuantityFromIssueSlipUsed
            }, cancellationToken);
        }

        public Task<ApiResponse<IssuedInvoice>> AddIssueSlipsIntoInvoiceConcept(IssuedInvoice issuedInvoice, IEnumerable<Guid> issueSlipIds, CancellationToken token = default)
        {
            ClearAdditionalInfoList(issuedInvoice);
            return SendAuthenticatedApiRequest(new AddIssueSlipsIntoInvoiceConceptRequestDto()
            {
                Invoice = issuedInvoice,
                IssueSlipGuids = issueSlipIds,
                IssueSlipItemGuids = null
            }, token);
        }

        public Task<ApiResponse<List<IssuedInvoice>>> GetInvoicesWithAdvanceInvoiceDeduction(Guid advanceInvoiceGuid, CancellationToken token = default)
        {
            // The advance invoice Guid travels in the DTO's Guid property, and a list of invoices
            // comes back.
            return SendAuthenticatedApiRequest(new GetInvoicesWithAdvanceInvoiceDeductionRequestDto { Guid = advanceInvoiceGuid }, token);
        }

        /// <summary>
        /// Each override here returns a new invoice-specific request DTO for the matching inherited
        /// operation, so no two calls share a request object.
        /// </summary>
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoice> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssuedInvoiceListRequestDto();
        }

        protected override GetEntityRequestDtoBase<IssuedInvoice> CreateGetEntityRequestDtoInstance()
        {
            return new GetInvoiceRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoice> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssuedInvoiceRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedIssuedInvoiceListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteInvoiceRequestDto();
        }

        protected override GetEntityListByGuidsRequestDtoBase<IssuedInvoice> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetInvoiceListByGuidsRequestDto();
        }
    }

    /// <summary>
    /// Ties TDocument to IssuedInvoiceBase of TDocumentItem and requires parameterless constructors
    /// for both types, so the four invoice-family clients share one generic base.
    /// </summary>
    public class IssuedInvoiceApiClientBase<TDocument, TDocumentItem> : SyncableEntityWithAdditionalInfoListApiClient<TDocument> where TDocument : IssuedInvoiceBase<TDocumentItem>, new() where TDocumentItem : IssuedInvoiceItemBase, new()
    {
    }
}
