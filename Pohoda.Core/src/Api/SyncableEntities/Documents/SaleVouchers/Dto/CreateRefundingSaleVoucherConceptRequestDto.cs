/*
 * GET request for a refunding sale-voucher concept of the voucher whose Guid fills the path.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/refund/{Guid}")]
    public class CreateRefundingSaleVoucherConceptRequestDto : IReturn<SaleVoucher>, IGet
    {
        public Guid Guid { get; set; }
    }
}
