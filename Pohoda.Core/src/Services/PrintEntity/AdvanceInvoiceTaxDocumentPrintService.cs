/*
 * Prints and exports advance invoice tax documents without asking the user anything. The print
 * picker calls the base Print directly, and the PDF picker calls ExportPdf with the requested
 * share type, so only one report kind is offered.
 */
namespace Pohoda.Core.Services.PrintEntity
{
    using System.Threading.Tasks;
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.Services.FileSharing;

    public class AdvanceInvoiceTaxDocumentPrintService : DocumentPrintServiceBase<AdvanceInvoiceTaxDocument>
    {
        /// <inheritdoc />
        public override Task ShowPrintReceiptPicker()
        {
            return this.Print();
        }

        /// <summary>
        /// Shows available report options for export
        /// </summary>
        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            return this.ExportPdf(shareType);
        }
    }
}
