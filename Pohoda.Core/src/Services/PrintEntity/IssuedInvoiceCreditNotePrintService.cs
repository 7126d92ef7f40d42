/*
 * Offers an issued invoice credit note in four variants, both for printing and for PDF sharing:
 * the credit note or its bill of delivery, each in the default culture or in English. Each choice
 * item's action calls a base class helper, so the progress indicator, alerts and, for PDF export,
 * the print-rights check are handled there. Printing uses a dialog titled for print receipts, and
 * PDF sharing passes the share type to ShowReportTypePicker, which derives the title from it.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using MvvmCross;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssuedInvoiceCreditNotePrintService : DocumentPrintServiceBase<IssuedInvoiceCreditNote>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // The async wrappers await the print helpers and drop the
            // DocumentPrintProcessingResult they return, so a not-printed outcome shows only
            // through the alert the base class raises.
            var actions = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCreditNote, PrintTypeChoiceEnum.PrintIssuedInvoiceCreditNote, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCreditNoteEnglish, PrintTypeChoiceEnum.PrintIssuedInvoiceCreditNote, async () => await PrintInEnglish()),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDelivery()),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => await PrintBillOfDeliveryInEnglish()));

            var options = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, actions, true);
            return Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(options);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // The items take their values from
            // IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum, and each language pair
            // shares one value, while the captured shareType decides whether the PDF is viewed,
            // emailed or exported.
            var printReportTypeActions = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceCreditNote, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedInvoiceCreditNoteEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowIssuedInvoiceCreditNote, async () => await ExportPdfInEnglish(shareType)),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await ExportBillOfDeliveryPdfInEnglish(shareType)));

            return ShowReportTypePicker(printReportTypeActions, shareType);
        }
    }
}
