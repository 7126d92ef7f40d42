/*
 * Clones a cash-transaction item through the base item factory, then clears its links to invoices,
 * advance invoices and their liquidations, so the copy is not tied to those documents.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
    public class CashTransactionItemFactory : DocumentItemFactory<CashTransaction, CashTransactionItem>
    {
        public async override Task<DocumentItemCloneResult<CashTransactionItem>> CloneDocumentItemInstance(CashTransactionItem originalDocumentItem)
        {
            DocumentItemCloneResult<CashTransactionItem> cloneResult = await base.CloneDocumentItemInstance(originalDocumentItem);

            cloneResult.DocumentItem.InvoiceGuid = null;
            cloneResult.DocumentItem.AdvanceInvoiceGuid = null;
            cloneResult.DocumentItem.InvoiceLiquidationGuid = null;
            cloneResult.DocumentItem.AdvanceInvoiceLiquidationGuid = null;
            // Transferred is set from the original item after the base clone has run.
            cloneResult.DocumentItem.Transferred = originalDocumentItem.Transferred;

            return cloneResult;
        }
    }
}
