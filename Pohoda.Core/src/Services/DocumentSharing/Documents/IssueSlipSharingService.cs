/*
 * Shares issue slips. The bill-of-delivery report simply wraps the issue slip, with no
 * liquidation, QR code or ISDOC handling.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos.IssueSlips;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class IssueSlipSharingService : BillOfDeliverySharingServiceBase<IssueSlip, IssueSlipItem,
    IssueSlipBillOfDeliveryPdfReport>
{
    public override IssueSlipBillOfDeliveryPdfReport GetData(IssueSlip issueSlip)
    {
        return new IssueSlipBillOfDeliveryPdfReport
        {
            Data = issueSlip
        };
    }
}
