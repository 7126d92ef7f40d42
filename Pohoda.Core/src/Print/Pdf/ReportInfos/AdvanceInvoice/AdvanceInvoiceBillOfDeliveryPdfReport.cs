/*
 * Binds the bill-of-delivery PDF report base to the advance invoice document type.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.AdvanceInvoice
{
    public class AdvanceInvoiceBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Pohoda.Core.DataModels.Documents.AdvanceInvoice>
    {
    }
}
