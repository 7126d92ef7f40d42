/*
 * Creates the bill of delivery PDF for an issued corrective tax document by wrapping the gathered
 * parameters in PhPdfIssuedInvoiceCorrectiveTaxDocumentBillOfDelivery. The rest of the flow comes
 * from DocumentBillOfDeliveryPdfReportGeneratorServiceBase.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssuedInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCorrectiveTaxDocument;
using Velsara.Pdf.PDF;
namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<
        IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument,
        IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        /// <summary>
        /// The argument is named report but holds the gathered parameters. Only the data, company,
        /// context, additional data and language reach the generator.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument> report)
        {
            return Task.FromResult<PrintSet>(new PhPdfIssuedInvoiceCorrectiveTaxDocumentBillOfDelivery(report.Data, report.Company, report.Context,
                                                                                                       report.AdditionalData, report.Language));
        }
    }
}
