/*
 * Standard received invoice PDF generator. Everything except the title format comes from
 * DocumentDefaultPdfReportGeneratorServiceBase.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Extensions;


namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.ReceivedInvoice> report)
        {
            return SharedStrings.ReceivedInvoiceNumberOf;
        }
    }
}
