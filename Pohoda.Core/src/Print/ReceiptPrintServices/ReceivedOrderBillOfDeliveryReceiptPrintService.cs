/*
 * Receipt print service for a received order's bill of delivery. Only the print manager choice is
 * overridden: it resolves ReceivedOrderBillOfDeliveryPrintManager from the IoC container, and
 * filling stays with the bill-of-delivery base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using MvvmCross;
using Velsara.Print.Models.Documents;
using Velsara.Print.Managers;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class ReceivedOrderBillOfDeliveryReceiptPrintService : BillOfDeliveryReceiptPrintService<ReceivedOrder, ReceivedOrderItem, PrintableReceivedOrderBillOfDelivery>
    {
        protected override IPrintManager<PrintableReceivedOrderBillOfDelivery> CreatePrintManager(ReceivedOrder receivedOrder)
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderBillOfDeliveryPrintManager>(); 
        }
    }
}
