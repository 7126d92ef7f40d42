/*
 * Bill-of-delivery PDF report specialised for issued corrective tax documents; it adds no members.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument>
    {
    }
}
