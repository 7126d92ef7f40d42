/*
 * Request DTO for fetching several sale vouchers in one call, sent to the /list subpath.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/list")]
    public class GetSaleVoucherListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<SaleVoucher>
    {
    }
}
