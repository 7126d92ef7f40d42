/*
 * Creates the invoice bill-of-delivery PDF generator from the parameters' data, company, context,
 * additional data and language. The generator is built synchronously, so it is wrapped in a
 * completed task.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Export.Invoices;
using Pohoda.Core.Print.Pdf.ReportInfos.Invoices;
using Pohoda.Core.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class InvoiceBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<InvoiceBillOfDeliveryPdfReport, Invoice, InvoiceItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Invoice> parameters)
        {
            PrintSet pdfGenerator = new PhPdfInvoiceBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language);

            return Task.FromResult(pdfGenerator);
        }
    }
}
