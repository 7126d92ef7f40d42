/*
 * Prints the bill of delivery of an issued corrective invoice. It reuses the invoice
 * bill-of-delivery model and differs from InvoiceBillOfDeliveryPrintManager only in its title.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPrintManager : BillOfDeliveryPrintManager<PrintableInvoiceBillOfDelivery>
    {
        public IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableInvoiceBillOfDelivery document)
        {
            // The VAT payer version is titled as a corrective tax document, and every other
            // version as a plain corrective document.
            return IsVatPayerPrintVersion(document) ? GetLocalizedString("IssuedInvoiceCorrectiveTaxDocumentBillOfDelivery") : GetLocalizedString("IssuedInvoiceCorrectiveDocumentBillOfDelivery");
        }
    }
}
