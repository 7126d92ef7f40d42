/*
 * Looks up issued-invoice items that are linked to one received-order item or one issue-slip item
 * through their nullable link columns.
 */
using Pohoda.Core.DataModels.DocumentItems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedInvoiceItemRepository : IssuedInvoiceItemRepositoryBase<IssuedInvoiceItem>
    {
        public List<IssuedInvoiceItem> GetInvoiceItemsRelatedToReceivedOrderItem(Guid receivedOrderItemGuid)
        {
            // Items whose link is null never match, so only items actually tied to the given order
            // item are returned.
            return GetQuery().Where(i => i.ReceivedOrderItemGuid != null && i.ReceivedOrderItemGuid == receivedOrderItemGuid).ToList();
        }

        public List<IssuedInvoiceItem> GetInvoiceItemsRelatedToIssueSlipItem(Guid issueSlipItemGuid)
        {
            return GetQuery().Where(i => i.IssueSlipItemGuid != null && i.IssueSlipItemGuid == issueSlipItemGuid).ToList();
        }
    }
}
