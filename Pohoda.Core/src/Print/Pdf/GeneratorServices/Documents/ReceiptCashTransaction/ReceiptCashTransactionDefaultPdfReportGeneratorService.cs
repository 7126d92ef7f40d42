/*
 * Standard receipt cash transaction PDF generator. Everything except the title format comes from
 * DocumentDefaultPdfReportGeneratorServiceBase.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.ReceiptCashTransaction
{
    public class ReceiptCashTransactionDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<Pohoda.Core.DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<Pohoda.Core.DataModels.Documents.ReceiptCashTransaction> report)
        {
            return SharedStrings.ReceiptCashTransactionNumberOf;
        }
    }
}
