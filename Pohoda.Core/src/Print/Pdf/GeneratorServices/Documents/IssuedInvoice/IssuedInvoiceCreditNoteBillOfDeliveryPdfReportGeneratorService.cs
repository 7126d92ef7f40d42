/*
 * Creates the bill of delivery PDF for an issued credit note through
 * PhPdfIssuedInvoiceCreditNoteBillOfDelivery. Its item type argument is
 * IssuedInvoiceCorrectiveTaxDocumentItem, the same one the corrective tax document service uses.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssuedInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCreditNote;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceCreditNoteBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<
        IssuedInvoiceCreditNoteBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        /// <summary>
        /// The bank account, cash register and VAT rates in the parameters are not passed on.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote> report)
        {
            return Task.FromResult<PrintSet>(new PhPdfIssuedInvoiceCreditNoteBillOfDelivery(report.Data, report.Company, report.Context, report.AdditionalData, report.Language));
        }
    }
}
