/*
 * Repository for sale vouchers with extra raw SQL operations. Relation lookups to received orders
 * and eKasa status lookups both go through GetInBatches, one query per chunk of ids. Two update
 * methods write ModifiedDate as raw ticks. SetModifiedDateAndSyncStatus writes the entity's value
 * unchanged together with SyncStatus. UpdateModifiedDate zone-adjusts the value, adds a fixed
 * offset and writes it to both ModifiedDate and ServerModifiedDate. Table names come from the ORM
 * mapping on each call.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class SaleVoucherRepository : AccountableDocumentRepositoryBase<SaleVoucher, SaleVoucherAgendaFilterModel>
    {
        /// <summary>
        /// This is the offset UpdateModifiedDate adds. For example, an adjusted time of 10:00:00 is
        /// stored as 10:00:05, which raises the stored value by 5 × 10,000,000 = 50,000,000 ticks.
        /// </summary>
        private readonly int addedSecondsComparedToApiVersion = 5;

        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToReceivedOrder(IEnumerable<Guid> saleVoucherIds)
        {
            // Results from every batch are concatenated and materialized into a single list.
            return GetInBatches(saleVoucherIds, GetReceivedOrderRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetReceivedOrderRelationInfo(IEnumerable<Guid> saleVoucherIds)
        {
            var saleVoucherItemTableDefinition = GetConnection().GetMapping<SaleVoucherItem>();
            var receivedOrderTableDefinition = GetConnection().GetMapping<DataModels.Documents.ReceivedOrder>();
            var receivedOrderItemTableDefinition = GetConnection().GetMapping<DataModels.DocumentItems.ReceivedOrderItem>();
            var idsForQuery = saleVoucherIds.Select(guid => $"'{guid}'");
            // ReceivedOrderItemGuid is passed as the column that links a sale voucher item back to
            // its received order item.
            var query = GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(idsForQuery, receivedOrderTableDefinition.TableName, receivedOrderItemTableDefinition.TableName, saleVoucherItemTableDefinition.TableName, nameof(SaleVoucherItem.ReceivedOrderItemGuid));
            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(query);
        }

        /// <summary>
        /// Updates one row chosen by Guid. SyncStatus is stored as its integer value, and
        /// ModifiedDate is written without the zone adjustment and offset used by
        /// UpdateModifiedDate.
        /// </summary>
        public void SetModifiedDateAndSyncStatus(SaleVoucher saleVoucher)
        {
            var saleVoucherTableName = GetSaleVoucherTableName();

            // ModifiedDate goes in as raw ticks, the same form UpdateModifiedDate writes.
            var sql = $"UPDATE {saleVoucherTableName} SET {nameof(DataModels.Documents.SaleVoucher.SyncStatus)} = {(int)saleVoucher.SyncStatus}, " +
                      $"{nameof(DataModels.Documents.SaleVoucher.ModifiedDate)} = {saleVoucher.ModifiedDate.Ticks} " +
                      $"WHERE {nameof(DataModels.Documents.SaleVoucher.Guid)} = '{saleVoucher.Guid}' ";
            // The affected-row count is ignored, so a Guid with no matching row silently changes
            // nothing.
            GetConnection().Execute(sql);
        }

        public IEnumerable<SaleVoucherEkasaStatusHolder> GetSaleVoucherEkasaStatus(IEnumerable<Guid> saleVoucherIds)
        {
            return GetInBatches(saleVoucherIds, GetSaleVoucherEkasaStatusAllAtOnce);
        }

        /// <summary>
        /// Runs one UPDATE per voucher, so an empty list executes nothing. The adjusted date is
        /// written only to the database, and the ModifiedDate on the objects in the list stays
        /// unchanged.
        /// </summary>
        public void UpdateModifiedDate(List<DataModels.Documents.SaleVoucher> saleVouchers)
        {
            var saleVoucherTableName = GetSaleVoucherTableName();

            foreach (var saleVoucher in saleVouchers)
            {
                // The date is zone-adjusted first and only then shifted by the fixed offset.
                var modifiedDate = saleVoucher.ModifiedDate.AdjustZoneForDateWithTime().AddSeconds(addedSecondsComparedToApiVersion);

                var newDateTicks = modifiedDate.Ticks;

                var query =
                    $"UPDATE {saleVoucherTableName} SET {nameof(DataModels.Documents.SaleVoucher.ModifiedDate)} = {newDateTicks}, " +
                    $"{nameof(DataModels.Documents.SaleVoucher.ServerModifiedDate)} = {newDateTicks} " +
                    $"WHERE {nameof(DataModels.Documents.SaleVoucher.Guid)} = {saleVoucher.Guid.ToSqlString()} ";

                GetConnection().Execute(query);
            }
        }

        /// <summary>
        /// The LEFT JOIN keeps vouchers that have no eKasa row, and their status column comes back
        /// NULL. Ids that have no voucher row produce no result at all.
        /// </summary>
        private IEnumerable<SaleVoucherEkasaStatusHolder> GetSaleVoucherEkasaStatusAllAtOnce(
            IEnumerable<Guid> saleVoucherIds)
        {
            var saleVoucherTableName = GetSaleVoucherTableName();
            var saleVoucherEkasaTableName = GetConnection().GetMapping<SaleVoucherEkasa>().TableName;

            // Each Guid is formatted for the query by ToSqlString before being joined into the IN
            // list.
            var idsForQuery = saleVoucherIds.Select(guid => guid.ToSqlString());

            var query =
                $"SELECT sv.{nameof(DataModels.Documents.SaleVoucher.Guid)}, " +
                $"sv.{nameof(DataModels.Documents.SaleVoucher.EkasaGuid)}, " +
                $"sve.{nameof(DataModels.Documents.SaleVoucherEkasa.Status)} AS {nameof(SaleVoucherEkasaStatusHolder.EkasaStatus)} " +
                $"FROM {saleVoucherTableName} AS sv " +
                $"LEFT JOIN {saleVoucherEkasaTableName} AS sve " +
                $"ON sve.{nameof(DataModels.Documents.SaleVoucherEkasa.Guid)}=sv.{nameof(DataModels.Documents.SaleVoucher.EkasaGuid)} " +
                $"WHERE sv.{nameof(DataModels.Documents.SaleVoucher.Guid)} IN " +
                $"({string.Join(",", idsForQuery)});";
            return GetConnection().Query<SaleVoucherEkasaStatusHolder>(query);
        }

        private string GetSaleVoucherTableName()
        {
            // Looks up the mapped table name on every call instead of storing it in a field.
            return GetConnection().GetMapping<SaleVoucher>().TableName;
        }
    }
}
