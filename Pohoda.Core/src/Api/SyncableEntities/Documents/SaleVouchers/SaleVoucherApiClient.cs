/*
 * Connects the shared list API client to sale vouchers and adds three concept requests. Each of
 * the six overrides gives the base client a fresh DTO whose route selects the sale-voucher
 * endpoint for that operation. Each extra method builds a request from its arguments and sends it
 * through SendAuthenticatedApiRequest with the caller's token. One merges received orders into an
 * edited voucher concept, one asks for a concept built from a received order, and one asks for a
 * refunding concept of an existing voucher. The merge follows the same pattern as the
 * received-order client's offer merge.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto;
using Pohoda.Core.DataModels.Documents;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using System.Threading;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers
{
    public class SaleVoucherApiClient : SyncableEntityWithAdditionalInfoListApiClient<SaleVoucher>
    {
        protected override GetModifiedEntityListRequestDtoBase<SaleVoucher> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedSaleVoucherListRequestDto();
        }

        protected override GetEntityRequestDtoBase<SaleVoucher> CreateGetEntityRequestDtoInstance()
        {
            return new GetSaleVoucherRequestDto();
        }

        protected override PutEntityRequestDtoBase<SaleVoucher> CreatePutEntityRequestDtoInstance()
        {
            return new PutSaleVoucherDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedSaleVoucherListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteSaleVoucherRequestDto();
        }

        protected override GetEntityListByGuidsRequestDtoBase<SaleVoucher> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetSaleVoucherListByGuidsRequestDto();
        }

        public async Task<ApiResponse<SaleVoucher>> AddReceivedOrdersIntoSaleVoucherConcept(SaleVoucher saleVoucher, IEnumerable<Guid> receivedOrderIds, CancellationToken token = default)
        {
            // This runs on saleVoucher before it becomes the request's Document. The same object
            // is sent, so the caller also sees whatever this call changes.
            ClearAdditionalInfoList(saleVoucher);
            // Only whole orders are passed, so ReceivedOrderItemGuids stays null.
            var request = new AddReceivedOrdersIntoSaleVoucherConceptRequestDto { Document = saleVoucher, ReceivedOrderGuids = receivedOrderIds, ReceivedOrderItemGuids = null };
            var response = await SendAuthenticatedApiRequest(request, token);

            return response;
        }

        public Task<ApiResponse<SaleVoucher>> CreateSaleVoucherConceptFromReceivedOrder(Guid receivedOrderGuid, CancellationToken token = default)
        {
            var request = new CreateSaleVoucherConceptForReceivedOrderTransferRequestDto { SourceReceivedOrder = receivedOrderGuid };
            // The received order Guid goes into SourceReceivedOrder, and the task is returned
            // without awaiting it.
            var response = SendAuthenticatedApiRequest(request, token);

            return response;
        }

        public Task<ApiResponse<SaleVoucher>> CreateRefundingSaleVoucherConcept(Guid saleVoucherGuid, CancellationToken token = default)
        {
            // The voucher Guid fills the {Guid} segment of the refund route.
            var request = new CreateRefundingSaleVoucherConceptRequestDto { Guid = saleVoucherGuid };
            var response = SendAuthenticatedApiRequest(request, token);

            return response;
        }
    }
}
