/*
 * Reads sale voucher payments. It can fetch one voucher's payments sorted by their Order field, or
 * the payment Guids for many vouchers at once. For many vouchers, GetInBatches splits the ids and
 * hands each chunk to GetExistingPaymentIdsAllAtOnce, which issues one IN query per chunk.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class SaleVoucherPaymentRepository : EntityRepositoryBase<SaleVoucherPayment>
    {
        public List<SaleVoucherPayment> GetSaleVoucherPaymentsBySaleVoucherGuid(Guid saleVoucherGuid)
        {
            // Sorting by Order gives a stable display sequence. A voucher with no payments yields
            // an empty list.
            return GetQuery()
                .Where(i => i.SaleVoucherGuid == saleVoucherGuid)
                .OrderBy(x => x.Order)
                .ToList();
        }

        public IEnumerable<Guid> GetPaymentIds(IEnumerable<Guid> saleVoucherIds)
        {
            return GetInBatches(saleVoucherIds, GetExistingPaymentIdsAllAtOnce);
        }

        private IEnumerable<Guid> GetExistingPaymentIdsAllAtOnce(IEnumerable<Guid> saleVoucherIds)
        {
            var tableMapping = GetConnection().GetMapping<SaleVoucherPayment>();
            // Each Guid is wrapped in single quotes so it can be compared as a string literal in
            // the IN list.
            var idsForQuery = saleVoucherIds.Select(g => $"'{g}'");
            var query = $"SELECT {nameof(SaleVoucherPayment.Guid)} FROM {tableMapping.TableName} WHERE {nameof(SaleVoucherPayment.SaleVoucherGuid)} IN ({string.Join(",", idsForQuery)})";
            // ToList runs the query immediately, so each batch is read fully before the next one
            // starts.
            return GetConnection().Query<GuidHolder>(query).Select(h => h.Guid).ToList();
        }
    }
}
