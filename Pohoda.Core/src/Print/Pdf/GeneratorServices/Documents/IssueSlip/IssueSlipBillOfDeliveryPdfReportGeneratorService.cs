/*
 * Creates the bill of delivery PDF for an issue slip. The rest of the flow comes from
 * DocumentBillOfDeliveryPdfReportGeneratorServiceBase.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Export.IssueSlips;
using Pohoda.Core.Print.Pdf.ReportInfos.IssueSlips;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssueSlip
{
    public class IssueSlipBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<IssueSlipBillOfDeliveryPdfReport, Pohoda.Core.DataModels.Documents.IssueSlip
        , IssueSlipItem>
    {
        /// <summary>
        /// Only the data, company, context, additional data and language are passed. The bank
        /// account, cash register and VAT rates are not.
        /// </summary>
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<Core.DataModels.Documents.IssueSlip> parameters)
        {
            return Task.FromResult<PrintSet>(new PhPdfIssueSlipBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language));
        }
    }
}
