/*
 * Request DTO for one sale voucher, addressed by {Guid}; the delete request uses the same path.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers.Dto
{
    [Route("/salevoucher/{Guid}")]
    public class GetSaleVoucherRequestDto : GetEntityRequestDtoBase<SaleVoucher>
    {
    }
}
