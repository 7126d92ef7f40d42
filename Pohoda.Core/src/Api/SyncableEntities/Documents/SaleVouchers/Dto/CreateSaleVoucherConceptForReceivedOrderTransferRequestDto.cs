/*
 * GET request for a new sale-voucher concept built from the received order in SourceReceivedOrder,
 * which is sent as a query parameter.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/concept")]
    public class CreateSaleVoucherConceptForReceivedOrderTransferRequestDto : IReturn<SaleVoucher>, IGet
    {
        public Guid SourceReceivedOrder { get; set; }
    }
}
