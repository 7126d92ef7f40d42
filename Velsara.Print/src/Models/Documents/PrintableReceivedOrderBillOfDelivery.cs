/*
 * Received-order bill of delivery; adds nothing to its base print model.
 */
using Velsara.Common.Constants.Enums;

namespace Velsara.Print.Models.Documents
{
    public class PrintableReceivedOrderBillOfDelivery : PrintableDocumentBillOfDelivery
    {

    }
}
