/*
 * Handles expense cash transactions without a choice dialog: printing prints the document
 * directly, and every share type exports its default PDF report.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.FileSharing;

namespace Pohoda.Core.Services.PrintEntity
{
    public class ExpenseCashTransactionPrintService : DocumentPrintServiceBase<ExpenseCashTransaction>
    {
        public override Task ShowPrintReceiptPicker() => Print();

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType) => ExportPdf(shareType);
    }
}
