/*
 * Builds the print and PDF-share menus for an issued invoice, offering the invoice and a bill of
 * delivery, each in a standard and an English version. Each item pairs a label, a category enum
 * value and an async action that calls a print or export method inherited from
 * DocumentPrintServiceBase. Print choices go to the choice dialog service taken from the MvvmCross
 * container, while PDF choices go with the share type to the inherited ShowReportTypePicker.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssuedInvoicePrintService : DocumentPrintServiceBase<IssuedInvoice>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // The standard and English invoice items share PrintTypeChoiceEnum.PrintInvoice, so
            // the action alone separates the languages.
            var printTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.InvoiceFV, PrintTypeChoiceEnum.PrintInvoice, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintInvoiceInEnglish, PrintTypeChoiceEnum.PrintInvoice, async () => await PrintInEnglish()),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDelivery()),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDeliveryInEnglish()));

            var choiceDialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, printTypes, true);
            // The dialog service is resolved per call, and its task is handed back without
            // awaiting it.
            return MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceDialogArgs);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Every lambda captures shareType, so the export picked later uses the share target
            // passed into this method.
            var pdfTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.InvoiceFV, IssuedInvoicePdfTypeToShareChoiceEnum.ShowInvoice, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintInvoiceInEnglish, IssuedInvoicePdfTypeToShareChoiceEnum.ShowInvoice, async () => await ExportPdfInEnglish(shareType)),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, IssuedInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, IssuedInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdfInEnglish(shareType)));

            return ShowReportTypePicker(pdfTypes, shareType);
        }
    }
}
