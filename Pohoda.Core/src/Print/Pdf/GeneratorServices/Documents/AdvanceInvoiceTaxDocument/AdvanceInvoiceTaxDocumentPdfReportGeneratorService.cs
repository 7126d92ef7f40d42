/*
 * Supplies the title format string for the default advance invoice tax document report; the rest
 * of the printing comes from the shared document report base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.AdvanceInvoiceTaxDocument
{

    public class AdvanceInvoiceTaxDocumentPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.AdvanceInvoiceTaxDocument, DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.AdvanceInvoiceTaxDocument> report)
        {
            return SharedStrings.AdvanceInvoiceTaxDocumentNumberOf;
        }
    }
}
