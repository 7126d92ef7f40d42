/*
 * Creates the bill of delivery PDF for an issued offer. The rest of the flow comes from
 * DocumentBillOfDeliveryPdfReportGeneratorServiceBase.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssuedOffer;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedOffer;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedOffer
{
    public class IssuedOfferBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<IssuedOfferBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.IssuedOffer
        , IssuedOfferItem>
    {
        /// <summary>
        /// Only the data, company, context, additional data and language reach
        /// PhPdfIssuedOfferBillOfDelivery.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Pohoda.Core.DataModels.Documents.IssuedOffer> report)
        {
            return Task.FromResult<PrintSet>(
                new PhPdfIssuedOfferBillOfDelivery(report.Data, report.Company, report.Context, report.AdditionalData, report.Language));
        }
    }
}
