/*
 * Prints corrective tax documents for issued invoices as full invoice receipts, using the same
 * PrintableInvoice model as issued invoices. The manager comes from the MvvmCross container. The
 * liquidations base fills the header, items, company, symbols, delivery address, bank account and
 * cash register, and the tax date is added last.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using IssuedInvoiceCorrectiveTaxDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCorrectiveTaxDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssuedInvoiceCorrectiveTaxDocumentReceiptPrintService
        : DocumentWithLiquidationsReceiptPrintService<IssuedInvoiceCorrectiveTaxDocument,
            IssuedInvoiceCorrectiveTaxDocumentItem, PrintableInvoice>
    {

        protected override IPrintManager<PrintableInvoice> CreatePrintManager(IssuedInvoiceCorrectiveTaxDocument document)
        {
            return Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentPrintManager>();
        }


        protected override void FillPrintableDocument(IssuedInvoiceCorrectiveTaxDocument document, PrintableInvoice printableDocument)
        {
            // The base fill must run first; DateTax is set after it returns.
            base.FillPrintableDocument(document, printableDocument);
            printableDocument.DateTax = document.DateTax;
        }
    }
}
