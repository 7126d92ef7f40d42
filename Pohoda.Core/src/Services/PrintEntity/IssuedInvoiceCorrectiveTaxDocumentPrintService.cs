/*
 * Offers four variants of an issued invoice corrective tax document, both for printing and for PDF
 * sharing: the document itself and its bill of delivery, each in the default culture or in
 * English. Both pickers build choice items whose actions call the base class helpers, so progress
 * indicators, error alerts and, for PDF export, the print-rights check all come from the base
 * class. The print picker shows its own dialog with the print receipt title, while the PDF picker
 * lets ShowReportTypePicker pick the title from the share type.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using MvvmCross;
using Velsara.Common.Util;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssuedInvoiceCorrectiveTaxDocumentPrintService : DocumentPrintServiceBase<IssuedInvoiceCorrectiveTaxDocument>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // Each language pair shares one PrintTypeChoiceEnum value, and the items differ only
            // by label and action, so the enum value alone does not tell the English choice from
            // the default one.
            var actions = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCorrectiveTaxDocument, PrintTypeChoiceEnum.PrintIssuedInvoiceCorrectiveTaxDocument, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCorrectiveTaxDocumentEnglish, PrintTypeChoiceEnum.PrintIssuedInvoiceCorrectiveTaxDocument, async () => await PrintInEnglish()),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDelivery()),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDeliveryInEnglish()));

            var options = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, actions, true);
            return Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(options);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Each lambda captures shareType, so the selected item exports with the share type
            // that opened this picker; for example, ShowSendByEmailPdfReportTypePicker leads to
            // ExportPdf(SendByEmail).
            var printReportTypeActions = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceCorrectiveTaxDocument, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCorrectiveTaxDocumentEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceCorrectiveTaxDocument, async () => await ExportPdfInEnglish(shareType)),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdfInEnglish(shareType)));

            return ShowReportTypePicker(printReportTypeActions, shareType);
        }
    }
}
