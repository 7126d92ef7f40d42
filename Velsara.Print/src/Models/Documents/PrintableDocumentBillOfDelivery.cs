/*
 * Plain document tagged with IPrintableDocumentBillOfDelivery; the advance invoice, invoice and
 * issue slip bill-of-delivery types derive from it.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models.Interfaces;


namespace Velsara.Print.Models.Documents
{
    public class PrintableDocumentBillOfDelivery : PrintableDocument, IPrintableDocumentBillOfDelivery, IPrintDataContainer
    {
    }
}
