/*
 * Prints the default issued debit note report. The issued-invoice base computes the amount to pay
 * from debit note liquidations, and this class only supplies the report title string.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.IssuedInvoice
{
    public class IssuedInvoiceDebitNoteDefaultPdfReportGeneratorService :
        IssuedInvoiceDefaultPdfReportGeneratorServiceBase<
        IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, 
        IssuedInvoiceDebitNoteLiquidation>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<IssuedInvoiceDebitNote> report)
        {
            return SharedStrings.IssuedInvoiceDebitNote;
        }
    }
}
