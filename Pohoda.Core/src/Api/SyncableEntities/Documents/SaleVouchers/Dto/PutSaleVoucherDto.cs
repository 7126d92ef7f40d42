/*
 * Request DTO that sends a sale voucher to the base sale-voucher path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher")]
    public class PutSaleVoucherDto : PutEntityRequestDtoBase<SaleVoucher>
    {
    }
}
