/*
 * Creates the bill of delivery PDF for an issued invoice by building
 * PhPdfIssuedInvoiceBillOfDelivery from the gathered parameters. The rest of the flow comes from
 * DocumentBillOfDeliveryPdfReportGeneratorServiceBase.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssuedInvoices;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoices;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<IssuedInvoiceBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.IssuedInvoice
        , IssuedInvoiceItem>
    {
        /// <summary>
        /// The bank account, cash register and VAT rate items are not passed to this generator.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Pohoda.Core.DataModels.Documents.IssuedInvoice> parameters)
        {
            return Task.FromResult<PrintSet>(new PhPdfIssuedInvoiceBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language));
        }
    }
}
