/*
 * Builds the print and PDF-share menus for an issued invoice debit note, offering the note and a
 * bill of delivery, each in a standard and an English version. Each menu item pairs a label, a
 * category enum value and an async action that calls a print or export method inherited from
 * DocumentPrintServiceBase. Print choices are shown through the choice dialog service resolved
 * from the MvvmCross container. PDF choices are passed with the share type to the inherited
 * ShowReportTypePicker.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssuedInvoiceDebitNotePrintService : DocumentPrintServiceBase<IssuedInvoiceDebitNote>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // Both note items carry PrintIssuedInvoiceDebitNote and both delivery items carry
            // PrintBillOfDelivery, so the language is decided only by which method the action
            // calls.
            var printTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceDebitNote, PrintTypeChoiceEnum.PrintIssuedInvoiceDebitNote, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceDebitNoteEnglish, PrintTypeChoiceEnum.PrintIssuedInvoiceDebitNote, async () => await PrintInEnglish()),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDelivery()),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDeliveryInEnglish()));

            var choiceDialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, printTypes, true);
            // The service is resolved on each call, and its task is returned directly rather than
            // awaited here.
            return MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceDialogArgs);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // The PDF items are tagged with
            // IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum values, and each lambda
            // captures shareType so the chosen export goes to the target that opened the picker.
            var pdfTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceDebitNote, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceDebitNoteEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceDebitNote, async () => await ExportPdfInEnglish(shareType)),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdfInEnglish(shareType)));

            return ShowReportTypePicker(pdfTypes, shareType);
        }
    }
}
