/*
 * Request DTO for listing deleted sale vouchers under the /deleted subpath.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/deleted")]
    public class GetDeletedSaleVoucherListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
}
