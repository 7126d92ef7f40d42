using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models.Interfaces;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Print service for accounting documents.
    /// </summary>
    /// <typeparam name="TDocument">Type of accounting document (AdvanceInvoice, Invoice, IssuedOrder, ...)</typeparam>
    /// <typeparam name="TDocumentItem">Accounting document item (AdvanceInvoiceItem, InvoiceItem, IssuedOrderItem, ...)</typeparam>
    /// <typeparam name="TPrintableAccountableDocument">Printable document for each specific printManager.</typeparam>
    public abstract class AccountableDocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableAccountableDocument> : DocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableAccountableDocument>
        where TDocument : AccountableDocument<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TPrintableAccountableDocument : PrintableAccountableDocument, new()
    {
        /// <summary>
        /// Fills Printable model from original accounting document.
        /// </summary>
        /// <param name="document">Original document.</param>
        /// <param name="printableDocument">Model that will be used for printing.</param>
        protected override void FillPrintableDocument(TDocument document, TPrintableAccountableDocument printableDocument)
        {
            // Base fill runs first so the accountable-document fields are added on top of the
            // common ones.
            base.FillPrintableDocument(document, printableDocument);
            FillPrintableAccountableDocument(document, printableDocument);
        }

        /// <summary>
        /// Fills Printable model from original accounting document.
        /// </summary>
        /// <param name="document">Original document.</param>
        /// <param name="printableAccountableDocument">Model that will be used for printing.</param>
        private void FillPrintableAccountableDocument(TDocument document, TPrintableAccountableDocument printableAccountableDocument)
        {
            // These two lines copy DateOrder and NumberOrder from the original document.
            printableAccountableDocument.DateOrder = document.DateOrder;
            printableAccountableDocument.NumberOrder = document.NumberOrder;

            // fill with reverse charge
            if (printableAccountableDocument is IPrintableDocumentReverseChargeSupport)
            {
                ((IPrintableDocumentReverseChargeSupport)printableAccountableDocument).SumItemWithReverseCharge = DocumentExtensions.GetSumItemWithReverseCharge<TDocument, TDocumentItem>(document);
            }
        }
    }
}
