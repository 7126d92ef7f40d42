/*
 * Bill-of-delivery PDF report specialised for received orders; it adds no members.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.ReportInfos.ReceivedOrders
{
    public class ReceivedOrderBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<ReceivedOrder>
    {
    }
}
