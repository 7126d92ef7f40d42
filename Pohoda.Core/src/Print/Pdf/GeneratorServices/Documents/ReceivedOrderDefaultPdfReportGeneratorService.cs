/*
 * Received-order default PDF report that supplies only its title format string and inherits all
 * other report behavior from the generic base class.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class ReceivedOrderDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.ReceivedOrder, ReceivedOrderItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.ReceivedOrder> report)
        {
            return SharedStrings.ReceivedOrderNumberOf;
        }
    }
}
