/*
 * Member-less subclass of PrintableDocumentBillOfDelivery, distinguished only by its type.
 */
namespace Velsara.Print.Models.Documents
{
    public class PrintableInvoiceBillOfDelivery : PrintableDocumentBillOfDelivery
    {
    }
}
