/*
 * Issue-slip default PDF report that supplies only the release-from-warehouse title string and
 * leaves everything else to its base class.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class IssueSlipDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.IssueSlip, IssueSlipItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.IssueSlip> report)
        {
            return SharedStrings.ReleaseFromWarehouse;
        }
    }
}
