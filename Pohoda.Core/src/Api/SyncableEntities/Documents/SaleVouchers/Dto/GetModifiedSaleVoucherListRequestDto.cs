/*
 * Request DTO for the list of modified sale vouchers, sent to the base sale-voucher path.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher")]
    public class GetModifiedSaleVoucherListRequestDto : GetModifiedEntityListRequestDtoBase<SaleVoucher>
    {
    }
}
