/*
 * Produces the bill-of-delivery print set for an issued debit note. The bill-of-delivery base runs
 * the workflow, and this class only constructs the debit note PDF generator from the prepared
 * parameters, returned as a completed task because construction is synchronous.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssuedInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceDebitNote;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceDebitNoteBillOfDeliveryPdfReportGeneratorService :
        DocumentBillOfDeliveryPdfReportGeneratorServiceBase<IssuedInvoiceDebitNoteBillOfDeliveryPdfReport,
            IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<IssuedInvoiceDebitNote> report)
        {
            return Task.FromResult<PrintSet>(new PhPdfIssuedInvoiceDebitNoteBillOfDelivery(
                report.Data, report.Company, report.Context, report.AdditionalData, report.Language));
        }
    }
}
