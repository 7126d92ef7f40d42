/*
 * Supplies the title format string for the default expense cash transaction report; the rest of
 * the printing comes from the shared document report base.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents.ExpenseCashTransaction
{

    public class ExpenseCashTransactionDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<DataModels.Documents.ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<DataModels.Documents.ExpenseCashTransaction> report)
        {
            return SharedStrings.ExpenseCashTransactionNumberOf;
        }
    }
}
