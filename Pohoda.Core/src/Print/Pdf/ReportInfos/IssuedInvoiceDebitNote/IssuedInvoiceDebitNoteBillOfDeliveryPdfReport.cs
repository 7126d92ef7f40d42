/*
 * Bill-of-delivery PDF report specialised for issued debit notes, with no added members.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceDebitNote
{
    public class IssuedInvoiceDebitNoteBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote>
    {
    }
}
