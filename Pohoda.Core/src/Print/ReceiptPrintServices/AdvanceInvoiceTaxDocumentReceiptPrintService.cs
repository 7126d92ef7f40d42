using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Print service for advance invoice.
    /// </summary>
    public class AdvanceInvoiceTaxDocumentReceiptPrintService : AccountableDocumentReceiptPrintService<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, PrintableAdvanceInvoiceTaxDocument>
    {
        /// <summary>
        /// Creates print manager for advance invoice.
        /// </summary>
        /// <param name="advanceInvoiceTaxDocument">Advance invoice.</param>
        /// <returns>Instance of print manager according to application locale.</returns>
        protected override IPrintManager<PrintableAdvanceInvoiceTaxDocument> CreatePrintManager(AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument)
        {
            // Resolved from the IoC container without looking at the document;
            // AdvanceInvoiceTaxDocumentPrintManager has to be registered.
            return MvvmCross.Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentPrintManager>();
        }

        /// <summary>
        /// Fills Printable model from original accounting document.
        /// </summary>
        /// <param name="advanceInvoiceTaxDocument">Original document.</param>
        /// <param name="printableAdvanceInvoiceTaxDocument">Model that will be used for printing.</param>
        protected override void FillPrintableDocument(AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument, PrintableAdvanceInvoiceTaxDocument printableAdvanceInvoiceTaxDocument)
        {
            // Base fill runs first so the accountable fields, including the reverse-charge sum,
            // are in place before DateTax is added.
            base.FillPrintableDocument(advanceInvoiceTaxDocument, printableAdvanceInvoiceTaxDocument);
            FillPrintableAdvanceInvoiceTaxDocument(advanceInvoiceTaxDocument, printableAdvanceInvoiceTaxDocument);
        }

        /// <summary>
        /// Fills Printable model from original accounting document.
        /// </summary>
        /// <param name="advanceInvoiceTaxDocument">Original document.</param>
        /// <param name="printableAdvanceInvoiceTaxDocument">Model that will be used for printing.</param>
        private void FillPrintableAdvanceInvoiceTaxDocument(AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument, PrintableAdvanceInvoiceTaxDocument printableAdvanceInvoiceTaxDocument)
        {
            // DateTax is copied directly from the source document onto the printable model.
            printableAdvanceInvoiceTaxDocument.DateTax = advanceInvoiceTaxDocument.DateTax;
        }
    }
}
