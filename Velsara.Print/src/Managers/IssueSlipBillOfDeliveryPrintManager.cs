/*
 * Prints an issue slip bill of delivery with the shared bill-of-delivery layout, titled with the
 * localized "BillOfDelivery" text.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssueSlipBillOfDeliveryPrintManager : BillOfDeliveryPrintManager<PrintableIssueSlipBillOfDelivery>
    {
        public IssueSlipBillOfDeliveryPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(PrintableIssueSlipBillOfDelivery document)
        {
            return GetLocalizedString("BillOfDelivery");
        }
    }
}
