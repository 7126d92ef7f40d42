/*
 * Loads issued invoices and their links to received orders, issue slips, advance invoices and
 * corrective tax documents. The relation loaders hand private SQL builders to GetInBatches and
 * return the combined rows as a list. The order and slip queries take table names from connection
 * mappings. The advance-invoice and corrective-document queries instead resolve them through
 * IDatabaseTableNameProvider from the MvvmCross IoC container. The deletion check goes through the
 * overridden GetQuery, while the corrective-document check uses raw SQL.
 */
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.DataModels.DocumentItems;
using MvvmCross;
using Pohoda.Core.Services.DatabaseServices;
using SQLite;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedInvoiceRepository : IssuedInvoiceRepositoryBase<IssuedInvoice, IssuedInvoiceItem>
    {
        /// <summary>
        /// Every query built from this repository, including counts and deletion checks, sees only
        /// rows with InvoiceType IssuedInvoice.
        /// </summary>
        public override TableQuery<IssuedInvoice> GetQuery()
        {
            return base.GetQuery().Where(x => x.InvoiceType == Velsara.Common.Constants.Enums.InvoiceTypeEnum.IssuedInvoice);
        }

        /// <summary>
        /// Invoices are the target here: IssuedInvoiceItem.ReceivedOrderItemGuid points at order
        /// items.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToReceivedOrder(IEnumerable<Guid> invoiceIds)
        {
            return GetInBatches(invoiceIds, GetReceivedOrderRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetReceivedOrderRelationInfo(IEnumerable<Guid> invoiceIds)
        {
            var issueInvoiceItemMapping = GetConnection().GetMapping<IssuedInvoiceItem>();
            var receivedOrderMapping = GetConnection().GetMapping<ReceivedOrder>();
            var receivedOrderItemMapping = GetConnection().GetMapping<ReceivedOrderItem>();

            var invoiceIdsString = invoiceIds.Select(guid => $"'{guid}'");

            // The order header and item tables form the related side; the invoice item table and
            // its ReceivedOrderItemGuid column carry the link.
            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(invoiceIdsString, receivedOrderMapping.TableName, receivedOrderItemMapping.TableName, issueInvoiceItemMapping.TableName, nameof(IssuedInvoiceItem.ReceivedOrderItemGuid));
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;

        }

        /// <summary>
        /// Same pattern as the order loader, but with IssuedInvoiceItem.IssueSlipItemGuid pointing
        /// at slip items, so slip headers and items form the related side.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToIssueSlip(IEnumerable<Guid> invoiceIds)
        {
            return GetInBatches(invoiceIds, GetIssueSlipRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetIssueSlipRelationInfo(IEnumerable<Guid> invoiceIds)
        {
            var issueInvoiceItemMapping = GetConnection().GetMapping<IssuedInvoiceItem>();
            var issueSlipMapping = GetConnection().GetMapping<IssueSlip>();
            var issueSlipItemMapping = GetConnection().GetMapping<IssueSlipItem>();

            var invoiceIdsString = invoiceIds.Select(guid => $"'{guid}'");

            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(invoiceIdsString, issueSlipMapping.TableName, issueSlipItemMapping.TableName, issueInvoiceItemMapping.TableName, nameof(IssuedInvoiceItem.IssueSlipItemGuid));
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;
        }

        /// <summary>
        /// Advance invoices are linked at header level: IssuedInvoiceItem.AdvanceInvoiceGuid names
        /// an AdvanceInvoice directly, so no advance-invoice item table takes part.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToAdvanceInvoice(IEnumerable<Guid> issuedInvoiceIds)
        {
            return GetInBatches(issuedInvoiceIds, GetIssuedInvoiceAdvanceInvoiceRelationInfo).ToList();
        }

        /// <summary>
        /// Count() &gt; 0 is true when at least one given id matches a row that passes both the
        /// InvoiceType filter from GetQuery and WhereNotDeleted.
        /// </summary>
        public bool IsSomeInvoicesNotDeleted(IEnumerable<Guid> issuedInvoiceIds)
        {
            return GetQuery().Where(x => issuedInvoiceIds.Contains(x.Guid)).WhereNotDeleted().Count() > 0;
        }

        /// <summary>
        /// Unlike the other builders, this one receives the raw Guids rather than pre-quoted
        /// strings, and it gets the invoice item table name from the name provider.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> GetIssuedInvoiceAdvanceInvoiceRelationInfo(IEnumerable<Guid> issuedInvoiceIds)
        {
            var tableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            var advanceInvoiceTableName = tableNameProvider.GetTableName<AdvanceInvoice>();
            var regularIssuedInvoiceItemTableName = tableNameProvider.GetTableName<IssuedInvoiceItem>();
            var sql = GetSqlForDocumentRelationInfosByTargetDocumentIdsUsingTargetDocumentItemToSourceDocumentRelation(issuedInvoiceIds, advanceInvoiceTableName, regularIssuedInvoiceItemTableName, nameof(IssuedInvoiceItem.AdvanceInvoiceGuid));
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;
        }

        /// <summary>
        /// True if any row in the IssuedInvoice table names this invoice in CorrectedDocumentGuid.
        /// SELECT EXISTS yields 0 or 1, which ExecuteScalar reads as bool. This raw SQL bypasses
        /// GetQuery, so the InvoiceType filter does not limit which rows count.
        /// </summary>
        public bool HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(Guid invoiceGuid)
        {
            var tableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();

            var sql = "SELECT EXISTS (SELECT * FROM " + tableNameProvider.GetTableName<IssuedInvoice>() + " " +
                $"WHERE {nameof(IssuedInvoiceDbEntity.CorrectedDocumentGuid)} = '{invoiceGuid}' " +
            ")";

            var existsResult = GetConnection().ExecuteScalar<bool>(sql);
            return existsResult;
        }
    }
}
