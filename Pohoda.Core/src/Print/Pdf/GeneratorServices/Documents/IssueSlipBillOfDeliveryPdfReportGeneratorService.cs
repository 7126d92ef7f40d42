/*
 * Creates the issue-slip bill-of-delivery PDF generator from the parameters' data, company,
 * context, additional data and language. The generator is built synchronously, so it is returned
 * inside a completed task.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Export.IssueSlips;
using Pohoda.Core.Print.Pdf.ReportInfos.IssueSlips;
using Pohoda.Core.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class IssueSlipBillOfDeliveryPdfReportGeneratorService : DocumentBillOfDeliveryPdfReportGeneratorServiceBase<IssueSlipBillOfDeliveryPdfReport, DataModels.Documents.IssueSlip, IssueSlipItem>
    {
        protected override Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<DataModels.Documents.IssueSlip> parameters)
        {
            PrintSet pdfGenerator = new PhPdfIssueSlipBillOfDelivery(parameters.Data, parameters.Company, parameters.Context, parameters.AdditionalData, parameters.Language);

            return Task.FromResult(pdfGenerator);
        }
    }
}
