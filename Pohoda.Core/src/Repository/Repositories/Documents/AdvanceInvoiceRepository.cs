/*
 * Finds documents linked to advance invoices in two directions: advance invoice tax documents that
 * point at the advance invoice from their header, and issued invoices that point at it from their
 * items. Each public method feeds the ids through GetInBatches to a private method. That method
 * builds SQL from table names resolved through the MvvmCross IoC container and maps the rows onto
 * DocumentIntoDocumentRelationInfo, with the advance invoice as source and the other document as
 * target.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using Pohoda.Core.DataTypes;
    using Pohoda.Core.Filters.AgendaFilterModels;
    using Pohoda.Core.Services.DatabaseServices;
    using MvvmCross;

    public class AdvanceInvoiceRepository : AccountableDocumentRepositoryBase<AdvanceInvoice, AdvanceInvoiceAgendaFilterModel>
    {
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToAdvanceInvoiceTaxDocument(
            IEnumerable<Guid> advanceInvoiceIds)
        {
            // Batch results are concatenated as returned; no Distinct is applied.
            return GetInBatches(advanceInvoiceIds, this.GetAdvanceInvoiceTaxDocumentRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetAdvanceInvoiceTaxDocumentRelationInfo(IEnumerable<Guid> advanceInvoiceIds)
        {
            IDatabaseTableNameProvider tableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            string tableNameSourceDocument = tableNameProvider.GetTableName<AdvanceInvoice>();
            string tableNameTargetDocument = tableNameProvider.GetTableName<AdvanceInvoiceTaxDocument>();
            string sqlExpression = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(advanceInvoiceIds, tableNameSourceDocument, tableNameTargetDocument);
            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sqlExpression);
        }

        /// <summary>
        /// Builds SQL that links each listed advance invoice to its tax documents; the ids go into
        /// an IN list produced by the base class helper.
        /// </summary>
        protected string GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(
            IEnumerable<Guid> advanceInvoiceIds,
            string tableNameSourceDocument,
            string tableNameTargetDocument)
        {
            // The left join pairs each advance invoice with every tax document whose
            // AdvanceInvoiceGuid equals its Guid. The {2:D} format writes SyncDeletedFlag as its
            // integer value. A row passes only when SyncStatus has some bit outside that flag, so
            // a status of zero, or one made only of the flag's bits, is left out. Because this
            // test reads the joined table, an advance invoice with no tax document gets NULL there
            // and yields no row.
            return $@"SELECT {tableNameSourceDocument}.Guid AS SourceDocumentId, {tableNameTargetDocument}.Guid AS TargetDocumentId " +
                $" FROM {tableNameSourceDocument} AS {tableNameSourceDocument}" +
                $" LEFT JOIN {tableNameTargetDocument} AS {tableNameTargetDocument} ON ({tableNameSourceDocument}.Guid={tableNameTargetDocument}.AdvanceInvoiceGuid)" +
                string.Format(
                    " WHERE {0}.{1} & {2:D} <> {3}.{4}",
                    tableNameTargetDocument,
                    nameof(AdvanceInvoiceTaxDocument.SyncStatus),
                    DataModels.Enums.ItemSyncStatusFlags.SyncDeletedFlag,
                    tableNameTargetDocument,
                    nameof(AdvanceInvoiceTaxDocument.SyncStatus)) +
                $" AND {tableNameSourceDocument}.Guid IN ({GetCommaSeparatedQuotedGuidListQueryString(advanceInvoiceIds)})";
        }

        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToIssuedInvoice(
            IEnumerable<Guid> advanceInvoiceIds)
        {
            return GetInBatches(advanceInvoiceIds, this.GetAdvanceInvoiceIssuedInvoiceRelationInfo).ToList();
        }

        /// <summary>
        /// The link column name is taken from IssuedInvoiceItem.AdvanceInvoiceGuid, the column
        /// on the issued invoice items.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> GetAdvanceInvoiceIssuedInvoiceRelationInfo(IEnumerable<Guid> advanceInvoiceIds)
        {
            IDatabaseTableNameProvider tableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            string tableNameSourceDocument = tableNameProvider.GetTableName<AdvanceInvoice>();
            string tableNameTargetDocument = tableNameProvider.GetTableName<IssuedInvoice>();
            string tableNameTargetDocumentItem = tableNameProvider.GetTableName<IssuedInvoiceItem>();
            string sqlExpression = GetSqlForDocumentRelationInfosBySourceDocumentIdsUsingTargetDocumentItemToSourceDocumentRelation(
                advanceInvoiceIds,
                tableNameSourceDocument,
                tableNameTargetDocument,
                tableNameTargetDocumentItem,
                nameof(IssuedInvoiceItem.AdvanceInvoiceGuid));
            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(sqlExpression);
        }
    }
}
