/*
 * Prints an invoice's bill of delivery with the generic BillOfDeliveryPrintManager layout,
 * overriding only the title, which is the localized BillOfDelivery string whatever the document
 * holds.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class AdvanceInvoiceBillOfDeliveryManager : BillOfDeliveryPrintManager<PrintableInvoiceBillOfDelivery>
    {
        public AdvanceInvoiceBillOfDeliveryManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableInvoiceBillOfDelivery document)
        {
            return GetLocalizedString("BillOfDelivery");
        }
    }
}
