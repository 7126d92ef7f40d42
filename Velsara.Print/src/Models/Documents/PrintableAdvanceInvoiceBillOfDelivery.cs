/*
 * Adds no members; only its type differs from PrintableDocumentBillOfDelivery.
 */
namespace Velsara.Print.Models.Documents
{
    public class PrintableAdvanceInvoiceBillOfDelivery : PrintableDocumentBillOfDelivery
    {
    }
}
