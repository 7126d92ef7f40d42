/*
 * Finds the items of one cash transaction that settle an invoice, returned either as a deferred
 * query or as a list.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pohoda.Core.DataModels;
    using Pohoda.Core.DataModels.DocumentItems;

    using SQLite;

    public class CashTransactionItemRepositoryBase<TDocumentItem> : DocumentItemRepositoryBase<TDocumentItem>
where TDocumentItem : CashTransactionItem, new()

    {
        public List<TDocumentItem> GetItemsWithLiquidation(Guid masterGuid)
        {
            return GetItemsWithLiquidationQuery(masterGuid).ToList();
        }

        public TableQuery<TDocumentItem> GetItemsWithLiquidationQuery(Guid masterGuid)
        {
            // Starting from GetQueryExcludingDeleted, an item counts when it belongs to masterGuid
            // and sets at least one of InvoiceGuid, AdvanceInvoiceGuid or ReceivedInvoiceGuid. For
            // example, an item with only ReceivedInvoiceGuid set is included.
            return GetQueryExcludingDeleted().Where(x =>
                    x.MasterGuid == masterGuid &&
                    (x.InvoiceGuid != null ||
                     x.AdvanceInvoiceGuid != null ||
                     x.ReceivedInvoiceGuid != null));
        }
    }
}
