/*
 * Creates the received-order bill-of-delivery PDF generator from the parameters' data, company,
 * context, additional data and language. Construction is synchronous, so the generator is wrapped
 * in an already completed task.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Export.ReceivedOrders;
using Pohoda.Core.Print.Pdf.ReportInfos.ReceivedOrders;
using Pohoda.Core.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class ReceivedOrderBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<ReceivedOrderBillOfDeliveryPdfReport, DataModels.Documents.ReceivedOrder, ReceivedOrderItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<DataModels.Documents.ReceivedOrder> parameters)
        {
            PrintSet pdfGenerator = new PhPdfReceivedOrderBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language);

            return Task.FromResult(pdfGenerator);
        }
    }
}
