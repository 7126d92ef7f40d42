/*
 * Adds a refunded-quantity query to the sale voucher item service, returning the negated sum of
 * item quantities that refund a given item.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class SaleVoucherItemService : DocumentItemServiceBase<SaleVoucherItem, SaleVoucherItemRepository>
    {
        public async Task<decimal> GetRefundedQuantityAsync(Guid guid, CancellationToken token = default)
        {
            return await ExecuteAsync(() => GetRefundedQuantity(guid), token);
        }

        public decimal GetRefundedQuantity(Guid guid)
        {
            // Null quantities count as zero, so a guid with no referring items sums to 0.
            var quantity = Repository.GetQuery().Where(x => x.RefundedDocumentItemGuid == guid).Sum(i => i.Quantity ?? 0);
            // The sum is negated, so referring items summing to -2 return 2.
            return decimal.MinusOne * quantity;
        }
    }
}
