/*
 * Finds the invoice items linked to one received order item or to one issue slip item, and returns
 * each result as a loaded list.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class InvoiceItemRepository : DocumentItemRepositoryBase<InvoiceItem>
    {
        public List<InvoiceItem> GetInvoiceItemsRelatedToReceivedOrderItem(Guid receivedOrderItemGuid)
        {
            // The null check keeps items without a received order link out of the result.
            return GetQuery().Where(i => i.ReceivedOrderItemGuid != null && i.ReceivedOrderItemGuid == receivedOrderItemGuid).ToList();
        }
        
        public List<InvoiceItem> GetInvoiceItemsRelatedToIssueSlipItem(Guid issueSlipItemGuid)
        {
            return GetQuery().Where(i => i.IssueSlipItemGuid != null && i.IssueSlipItemGuid == issueSlipItemGuid).ToList();
        }
    }
}
