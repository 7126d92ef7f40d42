/*
 * Request DTO for deleting one sale voucher, addressed by {Guid}.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/{Guid}")]
    public class DeleteSaleVoucherRequestDto : DeleteEntityRequestDtoBase
    {
    }
}
