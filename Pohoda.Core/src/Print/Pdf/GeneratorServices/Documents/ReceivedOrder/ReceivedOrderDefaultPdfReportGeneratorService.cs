/*
 * Standard received order PDF generator. It only supplies the title format, which is filled with
 * the document number.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.ReceivedOrder
{
    public class ReceivedOrderDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.ReceivedOrder, ReceivedOrderItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.ReceivedOrder> report)
        {
            return SharedStrings.ReceivedOrderNumberOf;
        }
    }
}
