/*
 * Finds the distinct issue slips whose items point at any of the given received-order items, by
 * reading item rows and reducing them to their MasterGuid.
 */
using Pohoda.Core.DataModels.DocumentItems;
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssueSlipItemRepository : DocumentItemRepositoryBase<IssueSlipItem>
    {
        public List<Guid> GetIssueSlipGuidListRelatedToReceivedOrderItems(IEnumerable<Guid> receivedOrderItemGuidList)
        {
            var sql = "SELECT MasterGuid AS Guid " +
                " FROM IssueSlipItem " +
                " WHERE ReceivedOrderItemGuid " +
                " IN (" + GetCommaSeparatedQuotedGuidListQueryString(receivedOrderItemGuidList) + ")";

            // One slip can have several matching items, so Distinct collapses repeated MasterGuid
            // values; GuidHolder only carries the aliased Guid column.
            return GetConnection().Query<GuidHolder>(sql).Select(x => x.Guid).Distinct().ToList();
        }
    }
}
