/*
 * Clones cash transaction items by taking the generic item clone, clearing its links to invoices,
 * advance invoices, received invoices and their liquidations, and keeping the original's
 * Transferred flag.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.Results;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    public class CashTransactionItemFactory<TDocument, TDocumentItem> : DocumentItemFactory<TDocument, TDocumentItem>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
        public override async Task<DocumentItemCloneResult<TDocumentItem>> CloneDocumentItemInstance(TDocumentItem originalDocumentItem)
        {
            var documentItemCloneResult = await base.CloneDocumentItemInstance(originalDocumentItem);

            // The clone starts with none of these six invoice or liquidation references set,
            // whatever the original item held.
            documentItemCloneResult.DocumentItem.InvoiceGuid = null;
            documentItemCloneResult.DocumentItem.AdvanceInvoiceGuid = null;
            documentItemCloneResult.DocumentItem.ReceivedInvoiceGuid = null;
            documentItemCloneResult.DocumentItem.InvoiceLiquidationGuid = null;
            documentItemCloneResult.DocumentItem.AdvanceInvoiceLiquidationGuid = null;
            documentItemCloneResult.DocumentItem.ReceivedInvoiceLiquidationGuid = null;

            // Transferred is taken from the original item, overriding whatever the base clone set.
            documentItemCloneResult.DocumentItem.Transferred = originalDocumentItem.Transferred;

            return documentItemCloneResult;
        }
    }
}
