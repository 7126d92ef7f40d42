/*
 * Produces the bill-of-delivery print set for an advance invoice. The generic bill-of-delivery
 * base runs the workflow, and this class only builds the concrete PDF generator from the prepared
 * parameters.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.AdvanceInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.AdvanceInvoice;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceBillOfDeliveryPdfReportGeneratorService :
        DocumentBillOfDeliveryPdfReportGeneratorServiceBase<AdvanceInvoiceBillOfDeliveryPdfReport,
            DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<DataModels.Documents.AdvanceInvoice> parameters)
        {
            // The generator is built synchronously, so Task.FromResult hands it back as an already
            // completed task.
            return Task.FromResult<PrintSet>(
                new PhPdfAdvanceInvoiceBillOfDelivery(parameters.Data, parameters.Company,
                    parameters.Context, parameters.AdditionalData,
                    parameters.Language));
        }
    }
}
