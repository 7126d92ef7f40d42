/*
 * Creates the bill-of-delivery PDF generator for an advance invoice from the data, company,
 * context, additional data and language in the parameters. The generator is built synchronously in
 * its constructor, so it is returned in an already completed task.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Export.AdvanceInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.AdvanceInvoice;
using Pohoda.Core.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class AdvanceInvoiceBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<AdvanceInvoiceBillOfDeliveryPdfReport, DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<DataModels.Documents.AdvanceInvoice> parameters)
        {
            PrintSet pdfGenerator = new PhPdfAdvanceInvoiceBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language);

            return Task.FromResult(pdfGenerator);
        }
    }
}
