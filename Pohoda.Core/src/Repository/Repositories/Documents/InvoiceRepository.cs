/*
 * Loads relation info that links invoices to the received orders and issue slips their items came
 * from. Each public loader passes the invoice ids and a private builder to GetInBatches and
 * collects the results into one list. Each builder reads the SQLite table names of the source
 * document, the source items and the invoice items. It then has the base class build a SQL
 * statement keyed on the invoice item column that holds the link, and runs that statement on the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.NumericalSeries;
using Pohoda.Core.Services.Settings;
using SQLite;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class InvoiceRepository : AccountableDocumentRepositoryBase<Invoice, InvoiceAgendaFilterModel>
    {
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToReceivedOrder(IEnumerable<Guid> invoiceIds)
        {
            return GetInBatches(invoiceIds, GetReceivedOrderRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetReceivedOrderRelationInfo(IEnumerable<Guid> invoiceIds)
        {
            // Table names come from the connection's mappings rather than from fixed strings, so
            // they match the names the mapped types are stored under.
            TableMapping invoiceItemTableMapping = GetConnection().GetMapping(typeof(InvoiceItem));
            TableMapping receivedOrderTableMapping = GetConnection().GetMapping(typeof(ReceivedOrder));
            TableMapping receivedOrderItemTableMapping = GetConnection().GetMapping(typeof(ReceivedOrderItem));

            // Each id is wrapped in single quotes because the ids are placed directly into the SQL
            // text as string literals.
            IEnumerable<string> quotedGuids = invoiceIds.Select(guid => $"'{guid}'");

            // The final argument names the invoice item column whose value points at a received
            // order item, and that column decides which source the relation follows.
            string query =
                GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(quotedGuids,
                    receivedOrderTableMapping.TableName, receivedOrderItemTableMapping.TableName,
                    invoiceItemTableMapping.TableName, nameof(InvoiceItem.ReceivedOrderItemGuid));

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(query);
        }

        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToIssueSlip(IEnumerable<Guid> invoiceIds)
        {
            return GetInBatches(invoiceIds, GetIssueSlipRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetIssueSlipRelationInfo(IEnumerable<Guid> invoiceIds)
        {
            TableMapping invoiceItemTableMapping = GetConnection().GetMapping(typeof(InvoiceItem));
            TableMapping issueSlipTableMapping = GetConnection().GetMapping(typeof(IssueSlip));
            TableMapping issueSlipItemTableMapping = GetConnection().GetMapping(typeof(IssueSlipItem));

            // Uses the same quoting as the received order builder.
            IEnumerable<string> quotedGuids = invoiceIds.Select(guid => $"'{guid}'");

            // Built the same way as the received order query, but joined through IssueSlipItemGuid
            // to issue slips and their items.
            string query =
                GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(quotedGuids,
                    issueSlipTableMapping.TableName, issueSlipItemTableMapping.TableName,
                    invoiceItemTableMapping.TableName, nameof(InvoiceItem.IssueSlipItemGuid));

            return GetConnection().Query<DocumentIntoDocumentRelationInfo>(query);
        }
    }
}
