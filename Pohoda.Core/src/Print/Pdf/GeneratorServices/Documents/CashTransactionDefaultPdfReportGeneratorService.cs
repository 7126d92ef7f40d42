/*
 * Cash-transaction default PDF report that supplies only its title format string and leaves all
 * other report behavior to the generic base class.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Util;

namespace Pohoda.Core.Print.Pdf.GeneratorServices.Documents
{
    public class CashTransactionDefaultPdfReportGeneratorService : DocumentDefaultPdfReportGeneratorServiceBase<CashTransaction, CashTransactionItem>
    {
        protected override string GetReportTitleFormatString(DefaultDocumentPdfReport<CashTransaction> report)
        {
            return SharedStrings.CashTransactionNumberOf;
        }
    }
}
