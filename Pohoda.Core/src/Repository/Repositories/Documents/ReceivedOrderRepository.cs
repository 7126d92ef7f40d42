/*
 * Serves received orders in several ways. It lists open orders for transfer into other documents.
 * It finds item-level links to issued offers, issued invoices, issue slips and sale vouchers. It
 * sums delivered quantity per order. It also sums the quantity of an item template taken by
 * reserved orders through issued invoices not yet synchronised. Link and sum queries are raw SQL
 * built from table names read off the connection mappings, with ids embedded as quoted literals.
 * Id lists are cut into parts, either through GetInBatches with a private per-part method or by a
 * local Split loop on SqlConstants.QueryParameterMaxCount.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceivedOrderRepository : DocumentRepositoryBase<ReceivedOrder, ReceivedOrderAgendaFilterModel>
    {
        #region Constructors
        public ReceivedOrderRepository() { }
        #endregion

        #region Queries

        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToIssuedOffer(IEnumerable<Guid> issuedOfferIds)
        {
            // Each batch of offer ids goes to GetIssuedOfferRelationInfo, and ToList materialises
            // the combined result.
            return GetInBatches(issuedOfferIds, GetIssuedOfferRelationInfo).ToList();
        }

        /// <summary>
        /// Runs one query for a single batch. Here the offer ids are the target side. The helper
        /// gets the offer and offer item tables first, then the received order item table, and
        /// finally the received order item column that points at offer items.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> GetIssuedOfferRelationInfo(IEnumerable<Guid> issuedOfferIds)
        {
            var tableMappingSource = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingTargetDocument = GetConnection().GetMapping<IssuedOffer>();
            var tableMappingTargetDocumentItem = GetConnection().GetMapping<IssuedOfferItem>();
            // Each Guid is written in its default hyphenated form inside single quotes, ready for
            // an SQL IN list.
            var guidStringsWithMarksToEnd = issuedOfferIds.Select(guid => $"'{guid}'");

            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(guidStringsWithMarksToEnd, tableMappingTargetDocument.TableName, tableMappingTargetDocumentItem.TableName, tableMappingSource.TableName, nameof(ReceivedOrderItem.IssuedOfferItemGuid));

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
        }

        /// <summary>
        /// Lists orders that are neither deleted nor Finished, ordered by Date with DocumentNumber
        /// breaking ties.
        /// </summary>
        public List<ReceivedOrder> LoadGridDataForTransfer(Guid? businessPartnerGuid)
        {
            // A null Guid and Guid.Empty both mean no partner filter, so the second query returns
            // open orders of every partner.
            if (businessPartnerGuid != null
                && businessPartnerGuid != Guid.Empty)
            {
                return GetQuery()
                    .WhereNotDeleted()
                    .Where(x => x.BusinessPartnerGuid == businessPartnerGuid
                        && x.OrderStatus != OrderStatusEnum.Finished)
                    .OrderBy(x => x.Date)
                    .ThenBy(x => x.DocumentNumber)
                    .ToList();
            }

            return GetQuery()
                .WhereNotDeleted()
                .Where(x => x.OrderStatus != OrderStatusEnum.Finished)
                .OrderBy(x => x.Date)
                .ThenBy(x => x.DocumentNumber)
                .ToList();
        }

        /// <summary>
        /// Returns all related Issue invoices
        /// </summary>
        /// <param name="receivedOrderIds"></param>
        /// <returns></returns>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToInvoice(IEnumerable<Guid> receivedOrderIds)
        {
            // Unlike the offer lookup, received order ids are the source side here. The link is
            // carried by IssuedInvoiceItem.ReceivedOrderItemGuid. Mappings are read once, outside
            // the loop.
            var tableMappingSource = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingTargetDocument = GetConnection().GetMapping<IssuedInvoice>();
            var tableMappingTargetDocumentItem = GetConnection().GetMapping<IssuedInvoiceItem>();

            var result = new List<DocumentIntoDocumentRelationInfo>();
            // Split on SqlConstants.QueryParameterMaxCount yields the id parts; one query runs for
            // each part and its rows are appended to result.
            foreach (var idsPart in receivedOrderIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                // ToList quotes the part once before it is handed to the SQL helper.
                var guidStringsWithMarksToEnd = idsPart.Select(guid => $"'{guid}'").ToList();
                var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(guidStringsWithMarksToEnd, tableMappingSource.TableName, tableMappingTargetDocument.TableName, tableMappingTargetDocumentItem.TableName, nameof(IssuedInvoiceItem.ReceivedOrderItemGuid));
                result.AddRange(GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql));
            }
            return result;
        }

        /// <summary>
        /// Follows the same loop as LoadRelationsToInvoice, with the issue slip tables and
        /// IssueSlipItem.ReceivedOrderItemGuid as the link column.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToIssueSlip(IEnumerable<Guid> receivedOrderIds)
        {
            var tableMappingSource = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingTargetDocument = GetConnection().GetMapping<IssueSlip>();
            var tableMappingTargetDocumentItem = GetConnection().GetMapping<IssueSlipItem>();

            var result = new List<DocumentIntoDocumentRelationInfo>();
            foreach (var idsPart in receivedOrderIds.Split(SqlConstants.QueryParameterMaxCount))
            {
                var guidStringsWithMarksToEnd = idsPart.Select(guid => $"'{guid}'").ToList();
                var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(guidStringsWithMarksToEnd, tableMappingSource.TableName, tableMappingTargetDocument.TableName, tableMappingTargetDocumentItem.TableName, nameof(IssueSlipItem.ReceivedOrderItemGuid));
                result.AddRange(GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql));
            }
            return result;
        }

        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToSaleVoucher(IEnumerable<Guid> receivedOrderIds)
        {
            // Batches through GetInBatches like the offer lookup, but the received order ids are
            // on the source side.
            return GetInBatches(receivedOrderIds, GetSaleVoucherRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetSaleVoucherRelationInfo(IEnumerable<Guid> receivedOrderIds)
        {
            var tableMappingSource = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingTargetDocument = GetConnection().GetMapping<SaleVoucher>();
            var tableMappingTargetDocumentItem = GetConnection().GetMapping<SaleVoucherItem>();
            var guidStringsWithMarksToEnd = receivedOrderIds.Select(guid => $"'{guid}'");

            // The link column is SaleVoucherItem.ReceivedOrderItemGuid, so sale voucher items
            // point back at received order items.
            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(guidStringsWithMarksToEnd, tableMappingSource.TableName, tableMappingTargetDocument.TableName, tableMappingTargetDocumentItem.TableName, nameof(SaleVoucherItem.ReceivedOrderItemGuid));

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
        }

        public List<DocumentIntoDocumentRelationInfo> LoadUnfinishedIssueSlipRelationInfo(IEnumerable<Guid> receivedOrderIds)
        {
            // Uses the same tables and link column as LoadRelationsToIssueSlip, but builds the SQL
            // with the Unfinished variant of the helper.
            return GetInBatches(receivedOrderIds, GetUnfinishedIssueSlipRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetUnfinishedIssueSlipRelationInfo(IEnumerable<Guid> receivedOrderIds)
        {
            var tableMappingSource = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingTargetDocument = GetConnection().GetMapping<IssueSlip>();
            var tableMappingTargetDocumentItem = GetConnection().GetMapping<IssueSlipItem>();
            var guidStringsWithMarksToEnd = receivedOrderIds.Select(guid => $"'{guid}'");

            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosUnfinishedTargetBySourceDocumentIds(guidStringsWithMarksToEnd, tableMappingSource.TableName, tableMappingTargetDocument.TableName, tableMappingTargetDocumentItem.TableName, nameof(IssueSlipItem.ReceivedOrderItemGuid));

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
        }

        /// <summary>
        /// Returns one row for each requested order that has items, pairing its MasterGuid with the
        /// SUM of Delivered over those items. Orders without items produce no row. For example,
        /// items delivering 0 and 0 give 0, while items delivering 2 and 0 give 2. Callers decide
        /// from these sums which orders count as undelivered.
        /// </summary>
        public List<DocumentDeliveredSumInfo> GetInfoIfHasAllItemsWithZeroDeliveredQuantity(List<ReceivedOrder> receivedOrders)
        {
            var guids = receivedOrders.Select(x => x.Guid);
            var tableMapping = GetConnection().GetMapping<ReceivedOrderItem>();
            var result = new List<DocumentDeliveredSumInfo>();
            // Ids are split into parts on SqlConstants.QueryParameterMaxCount, and each part gets
            // its own grouped query.
            foreach (var idsPart in guids.Split(SqlConstants.QueryParameterMaxCount))
            {
                var guidsWithMark = idsPart.Select(guid => $"'{guid}'");

                // The column aliases use the DocumentDeliveredSumInfo property names so Query can
                // map the columns onto them. SQL SUM skips NULL Delivered values.
                var sql = $" SELECT {tableMapping.TableName}.{nameof(ReceivedOrderItem.MasterGuid)} AS {nameof(DocumentDeliveredSumInfo.DocumentId)}, " +
                          $"SUM({tableMapping.TableName}.{nameof(ReceivedOrderItem.Delivered)}) AS {nameof(DocumentDeliveredSumInfo.DeliveredQuantity)} " +
                          $"FROM {tableMapping.TableName} AS {tableMapping.TableName} " + 
                          $"WHERE {tableMapping.TableName}.{nameof(ReceivedOrderItem.MasterGuid)} IN ({guidsWithMark.JoinStringsWith(",")}) " +
                          $"GROUP BY {tableMapping.TableName}.{nameof(ReceivedOrderItem.MasterGuid)}";

                // Rows from every part are appended, so result holds one row per matched order.
                result.AddRange(GetConnection().Query<DocumentDeliveredSumInfo>(sql));
            }
            return result;
        }

        /// <summary>
        /// Sums the quantity on issued invoice items for one item template. It counts only items
        /// linked to an item of a reserved received order, where the invoice is in a sync state
        /// that still has to be sent. The result holds at most one row, because grouping is by the
        /// single filtered template.
        /// </summary>
        public List<UnsynchronizedReservedQuantityOfItemTemplateInfo> GetUnsynchronizedReservedQuantityOfItemTemplate(Guid itemTemplateGuid)
        {
            var tableMappingReceivedOrder = GetConnection().GetMapping<ReceivedOrder>();
            var tableMappingReceivedOrderItem = GetConnection().GetMapping<ReceivedOrderItem>();
            var tableMappingIssuedInvoice = GetConnection().GetMapping<IssuedInvoice>();
            var tableMappingIssuedInvoiceItem = GetConnection().GetMapping<IssuedInvoiceItem>();

            // The joins are LEFT JOINs, but requiring a non-null ReceivedOrderItemGuid and
            // IsReserved = 1 drops rows without a matching order. The sync states are written into
            // the SQL as the enum's integer values. For example, two pending invoices with linked
            // quantities 3 and 2 give one row with 5.
            var sql = "SELECT " +
                      $"{tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.ItemTemplateGuid)} AS {nameof(UnsynchronizedReservedQuantityOfItemTemplateInfo.ItemTemplateGuid)}, " +
                      $"SUM({tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.Quantity)}) AS {nameof(UnsynchronizedReservedQuantityOfItemTemplateInfo.InvoiceItemQuantity)} " +
                      $"FROM {tableMappingIssuedInvoice.TableName} AS {tableMappingIssuedInvoice.TableName} " +
                      $"LEFT JOIN {tableMappingIssuedInvoiceItem.TableName} AS {tableMappingIssuedInvoiceItem.TableName} ON " +
                      $"({tableMappingIssuedInvoice.TableName}.Guid={tableMappingIssuedInvoiceItem.TableName}.MasterGuid) " +
                      $"LEFT JOIN {tableMappingReceivedOrderItem.TableName} AS {tableMappingReceivedOrderItem.TableName} ON " +
                      $"({tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.ReceivedOrderItemGuid)}=" +
                      $"{tableMappingReceivedOrderItem.TableName}.Guid) " +
                      $"LEFT JOIN {tableMappingReceivedOrder.TableName} AS {tableMappingReceivedOrder.TableName} ON " +
                      $"({tableMappingReceivedOrderItem.TableName}.MasterGuid=" +
                      $"{tableMappingReceivedOrder.TableName}.Guid)" +
                      $" WHERE ({tableMappingIssuedInvoice.TableName}.{nameof(IssuedInvoice.SyncStatus)} == {(int)ItemSyncStatus.NEW}" +
                      $" OR {tableMappingIssuedInvoice.TableName}.{nameof(IssuedInvoice.SyncStatus)} == {(int)ItemSyncStatus.CHANGED}" +
                      $" OR {tableMappingIssuedInvoice.TableName}.{nameof(IssuedInvoice.SyncStatus)} == {(int)ItemSyncStatus.NEW_AND_DELETED}" +
                      $" OR {tableMappingIssuedInvoice.TableName}.{nameof(IssuedInvoice.SyncStatus)} == {(int)ItemSyncStatus.DELETED_TO_SEND})" +
                      $" AND {tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.ReceivedOrderItemGuid)}" +
                      $" IS NOT NULL" +
                      $" AND {tableMappingReceivedOrder.TableName}.{nameof(ReceivedOrder.IsReserved)} = 1" +
                      $" AND {tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.ItemTemplateGuid)}='{itemTemplateGuid}'" +
                      $" AND {tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.Quantity)} IS NOT NULL" +
                      $" GROUP BY {tableMappingIssuedInvoiceItem.TableName}.{nameof(IssuedInvoiceItem.ItemTemplateGuid)}";
            // With no matching items the query returns an empty list rather than a zero row.
            return GetConnection().Query<UnsynchronizedReservedQuantityOfItemTemplateInfo>(sql);
        }
        #endregion
    }
}
