/*
 * Adds nothing to PrintableDocumentBillOfDelivery; its type alone is what differs.
 */
namespace Velsara.Print.Models.Documents
{
    public class PrintableIssueSlipBillOfDelivery : PrintableDocumentBillOfDelivery
    {
    }
}
