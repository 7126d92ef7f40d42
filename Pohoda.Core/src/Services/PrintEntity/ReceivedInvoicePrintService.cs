/*
 * Offers no choice menu for a received invoice: printing calls the inherited Print directly, and
 * sharing calls ExportPdf with the given share type.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.FileSharing;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class ReceivedInvoicePrintService : DocumentPrintServiceBase<ReceivedInvoice>
    {
        public override Task ShowPrintReceiptPicker()
        {
            return Print();
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            return ExportPdf(shareType);
        }
    }
}
