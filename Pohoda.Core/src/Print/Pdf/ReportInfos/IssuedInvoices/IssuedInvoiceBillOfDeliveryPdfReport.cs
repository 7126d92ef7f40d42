/*
 * Bill-of-delivery PDF report specialised for issued invoice documents.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoices
{
    public class IssuedInvoiceBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<IssuedInvoice>
    {
    }
}
