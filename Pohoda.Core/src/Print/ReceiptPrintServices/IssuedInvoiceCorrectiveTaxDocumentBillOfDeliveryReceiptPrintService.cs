/*
 * Prints corrective tax documents for issued invoices as a bill of delivery. It uses the same
 * PrintableInvoiceBillOfDelivery model as issued invoice delivery bills, but resolves its own
 * IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPrintManager from the MvvmCross container. The
 * aliases tie the document and item types to the Pohoda data models.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using IssuedInvoiceCorrectiveTaxDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCorrectiveTaxDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryReceiptPrintService :
        BillOfDeliveryReceiptPrintService<IssuedInvoiceCorrectiveTaxDocument,IssuedInvoiceCorrectiveTaxDocumentItem, PrintableInvoiceBillOfDelivery>
    {
        protected override IPrintManager<PrintableInvoiceBillOfDelivery> CreatePrintManager(IssuedInvoiceCorrectiveTaxDocument document)
        {
            return Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPrintManager>();
        }
    }
}
