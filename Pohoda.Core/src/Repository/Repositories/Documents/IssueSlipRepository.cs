/*
 * Reads how issue slips relate to other documents through item-level link columns. One link runs
 * to issued invoices whose items reference slip items; the other runs to received orders that slip
 * items reference. A third query sums the transferred quantity per slip. The two relation loaders
 * pass their private SQL builders to GetInBatches and flatten the results into a list. The sum
 * query batches on its own with Split. Guids go into the SQL as single-quoted literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssueSlipRepository : DocumentRepositoryBase<IssueSlip, IssueSlipAgendaFilterModel>
    {

        /// <summary>
        /// Slips are the source here: the link column IssueSlipItemGuid lives on the invoice item
        /// table, so the source-document builder is given the invoice header and item tables as the
        /// related side.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToInvoice(IEnumerable<Guid> issueSlipIds)
        {
            return GetInBatches(issueSlipIds, GetIssueSlipRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetIssueSlipRelationInfo(IEnumerable<Guid> issueSlipIds)
        {
            var issueSlipItemMapping = GetConnection().GetMapping<IssueSlipItem>();
            var issuedInvoiceMapping = GetConnection().GetMapping<IssuedInvoice>();
            var issuedInvoiceItemMapping = GetConnection().GetMapping<IssuedInvoiceItem>();

            var issueSlipIdsString = issueSlipIds.Select(guid => $"'{guid}'");

            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(issueSlipIdsString, issueSlipItemMapping.TableName, issuedInvoiceMapping.TableName, issuedInvoiceItemMapping.TableName, nameof(IssuedInvoiceItem.IssueSlipItemGuid));
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;
        }


        /// <summary>
        /// Here slips are the target: IssueSlipItem.ReceivedOrderItemGuid points back at order
        /// items.
        /// </summary>
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToReceivedOrder(IEnumerable<Guid> issueSlipIds)
        {
            return GetInBatches(issueSlipIds, GetReceivedOrderRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetReceivedOrderRelationInfo(IEnumerable<Guid> issueSlipIds)
        {
            var issueSlipItemMapping = GetConnection().GetMapping<IssueSlipItem>();
            var receivedOrderMapping = GetConnection().GetMapping<ReceivedOrder>();
            var receivedOrderItemMapping = GetConnection().GetMapping<ReceivedOrderItem>();

            var issueSlipIdsString = issueSlipIds.Select(guid => $"'{guid}'");

            // The received-order header and item tables are the related side, and the slip item
            // table with its ReceivedOrderItemGuid column carries the link.
            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosByTargetDocumentIds(issueSlipIdsString, receivedOrderMapping.TableName, receivedOrderItemMapping.TableName, issueSlipItemMapping.TableName, nameof(IssueSlipItem.ReceivedOrderItemGuid));
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;
        }

        /// <summary>
        /// Returns only the summed TransferredQuantity per slip; the caller decides what counts as
        /// zero. A slip with no items yields no row at all, so a missing entry is not the same as a
        /// zero sum.
        /// </summary>
        public List<DocumentDeliveredSumInfo> GetInfoIfHasAllItemsWithZeroDeliveredQuantity(List<IssueSlip> issueSlips)
        {
            var issueSlipGuids = issueSlips.Select(x => x.Guid);
            var issueSlipItemMapping = GetConnection().GetMapping<IssueSlipItem>();

            var documentDeliveredSumInfos = new List<DocumentDeliveredSumInfo>();
            // Guids are queried in groups sized by SqlConstants.QueryParameterMaxCount, and each
            // group's rows are appended to the one result list.
            foreach (var issueSlipBatch in issueSlipGuids.Split(SqlConstants.QueryParameterMaxCount))
            {
                var batchGuidsString = issueSlipBatch.Select(guid => $"'{guid}'");
                var sql =
                    $" SELECT {issueSlipItemMapping.TableName}.MasterGuid AS DocumentId, SUM({issueSlipItemMapping.TableName}.TransferredQuantity) AS DeliveredQuantity" +
                    $" FROM {issueSlipItemMapping.TableName} AS {issueSlipItemMapping.TableName}" +
                    $" WHERE {issueSlipItemMapping.TableName}.MasterGuid IN ({batchGuidsString.JoinStringsWith(",")})" +
                    $" GROUP BY {issueSlipItemMapping.TableName}.MasterGuid";

                documentDeliveredSumInfos.AddRange(GetConnection().Query<DocumentDeliveredSumInfo>(sql));
            }

            return documentDeliveredSumInfos;
        }
    }
}
