/*
 * Bill-of-delivery PDF report specialised for issued credit notes; it adds no members.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCreditNote
{
    public class IssuedInvoiceCreditNoteBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote>
    {
    }
}
