/*
 * Builds the print and PDF-share menus for an issue slip, offering the slip and a bill of
 * delivery, each in a standard and an English version. Each menu item pairs a label, a category
 * enum value and an async action that calls a print or export method inherited from
 * DocumentPrintServiceBase. Print choices are handed to the choice dialog service from the
 * MvvmCross container. PDF choices go through the inherited ShowReportTypePicker along with the
 * requested share type.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssueSlipPrintService : DocumentPrintServiceBase<IssueSlip>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // The standard and English items share one PrintTypeChoiceEnum value, so only the
            // attached action tells the language apart.
            var printTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.IssueSlipTitle, PrintTypeChoiceEnum.PrintIssueSlip, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintIssueSlipInEnglish, PrintTypeChoiceEnum.PrintIssueSlip, async () => await PrintInEnglish()),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDelivery()),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDeliveryInEnglish()));

            var choiceDialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, printTypes, true);
            // The dialog service is looked up in the container on every call rather than kept in a
            // field, and the task it returns is passed back to the caller unawaited.
            return MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceDialogArgs);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Each lambda captures shareType, so whichever item is picked exports to the same
            // share target that opened the picker.
            var pdfTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.IssueSlipTitle, IssueSlipPdfTypeToShareChoiceEnum.ShowIssueSlip, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintIssueSlipInEnglish, IssueSlipPdfTypeToShareChoiceEnum.ShowIssueSlip, async () => await ExportPdfInEnglish(shareType)),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, IssueSlipPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, IssueSlipPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdfInEnglish(shareType)));

            // The inherited picker receives the share type as well as the items, so it can present
            // them for that target.
            return ShowReportTypePicker(pdfTypes, shareType);
        }
    }
}
