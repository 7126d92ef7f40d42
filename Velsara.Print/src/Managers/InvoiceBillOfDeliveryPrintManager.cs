/*
 * Prints an invoice bill of delivery through the shared bill-of-delivery layout and only sets the
 * document title to the localized "InvoiceBillOfDelivery" text.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class InvoiceBillOfDeliveryPrintManager : BillOfDeliveryPrintManager<PrintableInvoiceBillOfDelivery>
    {
        public InvoiceBillOfDeliveryPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableInvoiceBillOfDelivery document)
        {
            return GetLocalizedString("InvoiceBillOfDelivery");
        }
    }
}
