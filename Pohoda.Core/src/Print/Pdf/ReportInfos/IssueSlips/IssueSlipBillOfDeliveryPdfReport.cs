/*
 * Bill-of-delivery PDF report specialised for issue slip documents.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssueSlips
{
    public class IssueSlipBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<IssueSlip>
    {
    }
}
