/*
 * Standard issue slip PDF generator. Everything except the title comes from
 * DocumentDefaultPdfReportGeneratorServiceBase, and the title is the issue slip format string
 * filled with the document number.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;


namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssueSlip
{
    public class IssueSlipDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.IssueSlip, Pohoda.Core.DataModels.DocumentItems.IssueSlipItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.IssueSlip> report)
        {
            return SharedStrings.IssueSlipNumberOf;
        }
    }
}
