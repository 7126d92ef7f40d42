/*
 * Creates the bill of delivery PDF for a received order. The rest of the flow comes from
 * DocumentBillOfDeliveryPdfReportGeneratorServiceBase.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.ReceivedOrders;
using Pohoda.Core.Print.Pdf.ReportInfos.ReceivedOrders;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.ReceivedOrder
{
    public class ReceivedOrderBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<ReceivedOrderBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.ReceivedOrder
        , ReceivedOrderItem>
    {
        /// <summary>
        /// Only the data, company, context, additional data and language are passed. The bank
        /// account, cash register and VAT rates are not.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Pohoda.Core.DataModels.Documents.ReceivedOrder> parameters)
        {
            return Task.FromResult<PrintSet>(new PhPdfReceivedOrderBillOfDelivery(parameters.Data, parameters.Company, parameters.Context,
                                                                                  parameters.AdditionalData, parameters.Language));
        }
    }
}
