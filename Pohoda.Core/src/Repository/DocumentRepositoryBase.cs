/*
 * Builds the raw SQL used to trace which document items were created from which source documents,
 * and runs filter-driven summary and latest-date queries for one document type. Each relation
 * builder joins a starting table to the other side of the relation through a caller-supplied
 * column name. It keeps only rows whose joined document passes a SyncStatus bit test, then
 * restricts the starting side by an IN list of document ids. Callers pass table names, which are
 * pasted into the SQL unchanged, and either pre-quoted id strings or Guids that the builder quotes
 * itself. The builders only return text; running it is left to the caller.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.DependencyInjection;

namespace Pohoda.Core.Repository {
    /// <summary>
    /// Base class for common document repository providing logic of business document repository.
    /// </summary>
    /// <typeparam name="TDocument">Type of document which repository is.</typeparam>
    /// <typeparam name="TDocumentFilterModel">
    /// Filter model that is used to filter model for agenda. Derived type of <see cref="DocumentAgendaFilterModel"/>
    /// </typeparam>
    public abstract class DocumentRepositoryBase<TDocument, TDocumentFilterModel> :
        FilterableEntityRepositoryBase<TDocument, TDocumentFilterModel>, IDocumentRepository<TDocument>
        where TDocument : SyncableEntityBase, IDocument, new()
        where TDocumentFilterModel : DocumentAgendaFilterModel {

        /// <summary>
        /// Builds a query listing, for each item of the given source documents, the target document
        /// item that points at it and that item's target document, with the four ids aliased as
        /// SourceDocumentId, SourceDocumentItemId, TargetDocumentId and TargetDocumentItemId.
        /// </summary>
        protected string GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(
            IEnumerable<string> quotedSourceDocumentIds, string tableNameSourceDocumentItem, string tableNameTargetDocument, string tableNameTargetDocumentItem,
            string sourceDocumentItemId) {
            // SyncDeletedFlag is formatted with :D as its decimal value, so status & flag <>
            // status keeps a row only when SyncStatus has a bit outside that flag; a status made
            // only of the flag is dropped. Because the test reads the target document's columns,
            // source items without a matching target leave NULLs there and drop out. Ids must
            // arrive quoted, as they are only joined with commas.
            string queryString = "SELECT " + tableNameSourceDocumentItem +
                               ".MasterGuid AS SourceDocumentId, " + tableNameSourceDocumentItem +
                               ".Guid AS SourceDocumentItemId, " + tableNameTargetDocumentItem +
                               ".MasterGuid AS TargetDocumentId, " + tableNameTargetDocumentItem +
                               ".Guid AS TargetDocumentItemId FROM " + tableNameSourceDocumentItem + " AS " +
                               tableNameSourceDocumentItem + " LEFT JOIN " + tableNameTargetDocumentItem + " AS " +
                               tableNameTargetDocumentItem + " ON (" + tableNameTargetDocumentItem + "." +
                               sourceDocumentItemId + "=" + tableNameSourceDocumentItem + ".Guid) LEFT JOIN " + tableNameTargetDocument +
                               " AS " + tableNameTargetDocument + " ON (" + tableNameTargetDocument + ".Guid=" +
                               tableNameTargetDocumentItem + ".MasterGuid)" +
                               $" WHERE {tableNameTargetDocument}.{nameof(ISyncStatusSupport.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {nameof(ISyncStatusSupport.SyncStatus)}" +
                               " AND " + tableNameSourceDocumentItem + ".MasterGuid IN (" + quotedSourceDocumentIds.JoinStringsWith(",") + ")";
            return queryString;
        }

        /// <summary>
        /// Variant for targets whose items point straight at the source document through
        /// documentItemToDocumentRelationColumnName rather than at a source item, so no
        /// SourceDocumentItemId column is produced. The Guids arrive unquoted and are quoted here
        /// by GetCommaSeparatedQuotedGuidListQueryString. The target document status test is the
        /// same bit check as in the item-level query.
        /// </summary>
        protected string GetSqlForDocumentRelationInfosBySourceDocumentIdsUsingTargetDocumentItemToSourceDocumentRelation(IEnumerable<Guid> quotedSourceDocumentIds,
            string tableNameSourceDocument, string tableNameTargetDocument, string tableNameTargetDocumentItem, string documentItemToDocumentRelationColumnName) {
            string selectStatement = "SELECT " + tableNameSourceDocument + ".Guid AS SourceDocumentId, " +
                                   tableNameTargetDocumentItem + ".MasterGuid AS TargetDocumentId, " + tableNameTargetDocumentItem +
                                   ".Guid AS TargetDocumentItemId FROM " + tableNameSourceDocument + " AS " + tableNameSourceDocument +
                                   " LEFT JOIN " + tableNameTargetDocumentItem + " AS " + tableNameTargetDocumentItem +
                                   " ON (" + tableNameTargetDocumentItem + "." + documentItemToDocumentRelationColumnName + "=" +
                                   tableNameSourceDocument + ".Guid) LEFT JOIN " + tableNameTargetDocument + " AS " + tableNameTargetDocument +
                                   " ON (" + tableNameTargetDocument + ".Guid=" + tableNameTargetDocumentItem + ".MasterGuid)" +
                                   $" WHERE {tableNameTargetDocument}.{nameof(ISyncStatusSupport.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {tableNameTargetDocument}.{nameof(ISyncStatusSupport.SyncStatus)}" +
                                   " AND " + tableNameSourceDocument + ".Guid IN (" + GetCommaSeparatedQuotedGuidListQueryString(quotedSourceDocumentIds) + ")";
            return selectStatement;
        }

        /// <summary>
        /// Reverse lookup starting from the items of the given target documents. Each target item's
        /// sourceDocumentItemId column is matched to a source item's Guid, and that source item's
        /// MasterGuid leads to the source document.
        /// </summary>
        protected string GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(
            IEnumerable<string> quotedTargetDocumentIds, string tableNameSourceDocument, string tableNameSourceDocumentItem,
            string tableNameTargetDocumentItem, string sourceDocumentItemId) {
            // The SyncStatus bit test applies here to the source document, so target items without
            // a joined source document that passes it are left out. The target ids must already be
            // quoted.
            string queryString = "SELECT " + tableNameSourceDocumentItem +
                               ".MasterGuid AS SourceDocumentId, " + tableNameSourceDocumentItem +
                               ".Guid AS SourceDocumentItemId, " + tableNameTargetDocumentItem +
                               ".MasterGuid AS TargetDocumentId, " + tableNameTargetDocumentItem +
                               ".Guid AS TargetDocumentItemId FROM " + tableNameTargetDocumentItem + " AS " +
                               tableNameTargetDocumentItem + " LEFT JOIN " + tableNameSourceDocumentItem + " AS " +
                               tableNameSourceDocumentItem + " ON (" + tableNameSourceDocumentItem + ".Guid=" + tableNameTargetDocumentItem + "." +
                               sourceDocumentItemId + ") LEFT JOIN " + tableNameSourceDocument + " AS " +
                               tableNameSourceDocument + " ON (" + tableNameSourceDocument + ".Guid=" + tableNameSourceDocumentItem +
                               ".MasterGuid)" +
                               $" WHERE {tableNameSourceDocument}.{nameof(ISyncStatusSupport.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {tableNameSourceDocument}.{nameof(ISyncStatusSupport.SyncStatus)}" +
                               " AND " + tableNameTargetDocumentItem + ".MasterGuid IN (" +
                               quotedTargetDocumentIds.JoinStringsWith(",") + ")";
            return queryString;
        }

        /// <summary>
        /// Reverse lookup for the document-level relation: items of the given target documents are
        /// joined straight to the source document whose Guid equals their
        /// documentItemToDocumentRelationColumnName column. Rows are filtered on that source
        /// document's SyncStatus, and the Guids are quoted internally.
        /// </summary>
        protected string GetSqlForDocumentRelationInfosByTargetDocumentIdsUsingTargetDocumentItemToSourceDocumentRelation(IEnumerable<Guid> quotedTargetDocumentIds,
            string tableNameSourceDocument, string tableNameTargetDocumentItem, string documentItemToDocumentRelationColumnName) {
            string selectStatement = "SELECT " + tableNameSourceDocument + ".Guid AS SourceDocumentId, " +
                                   tableNameTargetDocumentItem + ".MasterGuid AS TargetDocumentId, " + tableNameTargetDocumentItem +
                                   ".Guid AS TargetDocumentItemId FROM " + tableNameTargetDocumentItem + " AS " +
                                   tableNameTargetDocumentItem + " LEFT JOIN " + tableNameSourceDocument + " AS " + tableNameSourceDocument +
                                   " ON (" + tableNameSourceDocument + ".Guid=" + tableNameTargetDocumentItem + "." +
                                   documentItemToDocumentRelationColumnName + ")" +
                                   $" WHERE {tableNameSourceDocument}.{nameof(ISyncStatusSupport.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {tableNameSourceDocument}.{nameof(ISyncStatusSupport.SyncStatus)}" +
                                   " AND " + tableNameTargetDocumentItem + ".MasterGuid IN (" +
                                   GetCommaSeparatedQuotedGuidListQueryString(quotedTargetDocumentIds) + ")";
            return selectStatement;
        }

        /// <summary>
        /// Same joins, aliases and target status test as the by-source item query, plus a condition
        /// that keeps only target items not yet fully transferred.
        /// </summary>
        protected string GetSqlStatementForGetDocumentIntoDocumentRelationInfosUnfinishedTargetBySourceDocumentIds(
            IEnumerable<string> quotedSourceDocumentIds,
            string tableNameSourceDocumentItem, string tableNameTargetDocument, string tableNameTargetDocumentItem,
            string sourceDocumentItemId) {
            // TransferredQuantity < Quantity compares the target item's own columns; for example
            // an item with Quantity 10 and TransferredQuantity 4 stays, while one with 10 and 10
            // is dropped.
            string queryString = "SELECT " + tableNameSourceDocumentItem +
                               ".MasterGuid AS SourceDocumentId, " + tableNameSourceDocumentItem +
                               ".Guid AS SourceDocumentItemId, " + tableNameTargetDocumentItem +
                               ".MasterGuid AS TargetDocumentId, " + tableNameTargetDocumentItem +
                               ".Guid AS TargetDocumentItemId FROM " + tableNameSourceDocumentItem + " AS " +
                               tableNameSourceDocumentItem + " LEFT JOIN " + tableNameTargetDocumentItem + " AS " +
                               tableNameTargetDocumentItem + " ON (" + tableNameTargetDocumentItem + "." +
                               sourceDocumentItemId + "=" + tableNameSourceDocumentItem + ".Guid) LEFT JOIN " + tableNameTargetDocument +
                               " AS " + tableNameTargetDocument + " ON (" + tableNameTargetDocument + ".Guid=" +
                               tableNameTargetDocumentItem + ".MasterGuid)" +
                               $" WHERE {tableNameTargetDocument}.{nameof(ISyncStatusSupport.SyncStatus)} & {ItemSyncStatusFlags.SyncDeletedFlag:D} <> {nameof(ISyncStatusSupport.SyncStatus)}" +
                               " AND " + tableNameTargetDocumentItem + ".TransferredQuantity < " +
                               tableNameTargetDocumentItem + ".Quantity AND " + tableNameSourceDocumentItem +
                               ".MasterGuid IN (" + quotedSourceDocumentIds.JoinStringsWith(",") + ")";
            return queryString;
        }

        /// <summary>
        /// Gets summarized data for given document filter.
        /// </summary>
        public virtual List<SummaryResultModel> GetDocumentSummaryForFilter(TDocumentFilterModel documentFilterModel) {
            // The SQL generator for this filter model type is resolved from the MvvmCross IoC
            // container on each call. The query it produces is run through
            // GetGridDataWithSpecifiedModel, with rows read as SummaryResultModel.
            var agendaFilterSqlGenerator = Mvx.IoCProvider.Resolve<IDocumentAgendaFilterSqlGenerator<TDocumentFilterModel>>();
            AgendaFilterSqlQueryResult sqlStatementContent = agendaFilterSqlGenerator.GenerateDocumentSummaryQuerySql(documentFilterModel);
            return GetGridDataWithSpecifiedModel<SummaryResultModel>(sqlStatementContent);
        }

        /// <summary>
        /// Gets latests date of given documents.
        /// </summary>
        /// <param name="documentIds">Ids of documents which have to be checked.</param>
        public DateTime GetLatestDateOfDocuments(IEnumerable<Guid> documentIds) {
            var mapping = GetConnection().GetMapping<TDocument>();
            // Selects the Date column of the given documents sorted newest first and limited to
            // one row, so the scalar read below is the greatest Date among them; for three
            // matching documents only the newest one's Date comes back.
            string sql = "SELECT " + nameof(IDocument.Date) + " FROM " + mapping.TableName + " WHERE " + nameof(SyncableEntityBase.Guid) + " IN (" +
                         GetCommaSeparatedQuotedGuidListQueryString(documentIds) +
                         ")ORDER BY " + nameof(IDocument.Date) + " DESC LIMIT 1";
            DateTime latestDate = GetConnection().ExecuteScalar<DateTime>(sql);
            return latestDate;
        }
    }
}
