/*
 * Loads links from issued offers to the received orders built from them, passing offer ids through
 * GetInBatches to a private SQL builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedOfferRepository : DocumentRepositoryBase<IssuedOffer, IssuedOfferAgendaFilterModel>
    {
        public List<DocumentIntoDocumentRelationInfo> LoadRelationsToReceivedOrder(IEnumerable<Guid> issuedOfferIds)
        {
            return GetInBatches(issuedOfferIds, GetIssuedOfferRelationInfo).ToList();
        }

        private List<DocumentIntoDocumentRelationInfo> GetIssuedOfferRelationInfo(IEnumerable<Guid> issueOfferIds)
        {
            var issuedOfferItemMapping = GetConnection().GetMapping<IssuedOfferItem>();
            var receivedOrderMapping = GetConnection().GetMapping<ReceivedOrder>();
            var receivedOrderItemMapping = GetConnection().GetMapping<ReceivedOrderItem>();

            var issueOfferGuidString = issueOfferIds.Select(guid => $"'{guid}'");

            // Offers are the source: received-order items carry the IssuedOfferItemGuid link, so
            // offer items are joined to order headers and items. That column is named by a string
            // literal rather than nameof, so renaming the property will not update this query.
            var sql = GetSqlStatementForGetDocumentIntoDocumentRelationInfosBySourceDocumentIds(issueOfferGuidString, issuedOfferItemMapping.TableName, receivedOrderMapping.TableName, receivedOrderItemMapping.TableName, "IssuedOfferItemGuid");
            var result = GetConnection().Query<DocumentIntoDocumentRelationInfo>(sql);
            return result;
        }
    }
}
