/*
 * Shares received orders. The bill-of-delivery report wraps the order, and all other steps use the
 * base sharing behavior.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos.ReceivedOrders;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class ReceivedOrderSharingService : BillOfDeliverySharingServiceBase<ReceivedOrder, ReceivedOrderItem,
    ReceivedOrderBillOfDeliveryPdfReport>
{
    public override ReceivedOrderBillOfDeliveryPdfReport GetData(ReceivedOrder receivedOrder)
    {
        return new ReceivedOrderBillOfDeliveryPdfReport
        {
            Data = receivedOrder
        };
    }
}
