/*
 * Repository for sale voucher items, extended to carry an optional linked eKasa item record.
 * Reading items attaches those records in bulk after the base load. Insert and update persist the
 * attached record through its own repository from the pre-save hooks. Two raw SQL queries support
 * refunds: one finds items that refund given items, and one reads the refund type of the voucher
 * owning an item.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class SaleVoucherItemRepository : DocumentItemRepositoryBase<SaleVoucherItem>
    {
        private SaleVoucherItemEkasaRepository? saleVoucherItemEkasaRepository;

        /// <summary>
        /// Resolved from the IoC container on first use and then cached in the field.
        /// </summary>
        protected SaleVoucherItemEkasaRepository SaleVoucherItemEkasaRepository => saleVoucherItemEkasaRepository ?? (saleVoucherItemEkasaRepository = Mvx.IoCProvider.Resolve<SaleVoucherItemEkasaRepository>());

        public override List<SaleVoucherItem> GetDocumentItems(Guid documentId)
        {
            // The eKasa records are loaded with one extra query over every item rather than one
            // query per item.
            var items = base.GetDocumentItems(documentId);

            // Items without a link are dropped, and Distinct ensures a record shared by several
            // items is requested once.
            var eKasaItemIds = items.Select(x => x.ItemEkasaGuid).WhereNotNull().Distinct();
            var eKasaItemList = SaleVoucherItemEkasaRepository.GetEntityList(eKasaItemIds).ToDictionary(x => x.Guid);

            // The comparison is with zero, so the pass over the items is skipped when no eKasa
            // record was found.
            if (eKasaItemList.Count > default(int))
            {
                items.ForEach(
                    item =>
                    {
                        if (!item.ItemEkasaGuid.HasValue)
                        {
                            // Items without a link keep whatever ItemEkasa the base load gave
                            // them. So does an item whose GUID matched no returned record.
                            return;
                        }

                        if (eKasaItemList.TryGetValue(item.ItemEkasaGuid.Value, out var itemEkasaDefinition))
                        {
                            item.ItemEkasa = itemEkasaDefinition;
                        }
                    });
            }

            return items;
        }

        protected override void BeforeInsert(SaleVoucherItem entity)
        {
            base.BeforeInsert(entity);

            // A null ItemEkasa writes nothing to the eKasa table. The record is written only after
            // the base hook has run.
            if (entity.ItemEkasa != null)
            {
                SaleVoucherItemEkasaRepository.InsertOrUpdateEntity(entity.ItemEkasa);
            }
        }

        protected override void BeforeUpdate(SaleVoucherItem entity)
        {
            base.BeforeUpdate(entity);

            if (entity.ItemEkasa != null)
            {
                // Same rule as on insert: a non-null record is inserted or updated, so re-saving
                // an item also refreshes its eKasa data.
                SaleVoucherItemEkasaRepository.InsertOrUpdateEntity(entity.ItemEkasa);
            }
        }

        /// <summary>
        /// Returns the distinct Guids of items whose RefundedDocumentItemGuid is one of the given
        /// item ids. In other words, it finds the items that refund them.
        /// </summary>
        public List<Guid> GetRefundingSaleVoucherItemIds(List<Guid> refundedSaleVoucherItemIds)
        {
            // The table name comes from the ORM mapping, so the query follows the mapped name
            // rather than a hard-coded one.
            var saleVoucherItemTableName = GetConnection().GetMapping<SaleVoucherItem>().TableName;

            var query =
                $@"SELECT svi.Guid FROM {saleVoucherItemTableName} AS svi " +
                $@"WHERE svi.RefundedDocumentItemGuid IN ({GetCommaSeparatedQuotedGuidListQueryString(refundedSaleVoucherItemIds)});";

            return GetConnection().Query<DataTypes.GuidHolder>(query).Select(x => x.Guid).Distinct().ToList();
        }

        public Velsara.Common.Constants.Enums.RefundDocumentTypeEnum GetRefundedSaleVoucherRefundType(Guid refundedSaleVoucherItemId)
        {
            var saleVoucherItemTableName = GetConnection().GetMapping<SaleVoucherItem>().TableName;
            var saleVoucherTableName = GetConnection().GetMapping<DataModels.Documents.SaleVoucher>().TableName;

            // Joins the item to its owning voucher through MasterGuid to read that voucher's
            // RefundDocumentType.
            var query =
                $@"SELECT sv.RefundDocumentType FROM {saleVoucherItemTableName} AS svi " +
                $@"JOIN {saleVoucherTableName} AS sv ON svi.MasterGuid = sv.Guid " + 
                $@"WHERE svi.{nameof(DataModels.DocumentItem.Guid)} = '{refundedSaleVoucherItemId}';";

            // The integer column is cast directly to the enum, and the value is not checked
            // against the defined members.
            return (Velsara.Common.Constants.Enums.RefundDocumentTypeEnum)GetConnection().ExecuteScalar<int>(query); 
        }
    }
}
