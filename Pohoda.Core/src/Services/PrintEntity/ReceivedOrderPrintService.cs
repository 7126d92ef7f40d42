/*
 * Offers the print and PDF-share choices for a received order: an order confirmation or a bill of
 * delivery, each in the default language or in English. Each picker builds labelled dialog items
 * whose actions call print or export methods of the document print base class. The print picker
 * shows a titled, cancellable dialog through the choice dialog service. The PDF picker passes its
 * items and share type to the base ShowReportTypePicker.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class ReceivedOrderPrintService : DocumentPrintServiceBase<ReceivedOrder>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // The two language variants of each report share one enum value. The enum names the
            // report kind, and the attached action decides the language.
            IEnumerable<ChoiceDialogItem<PrintTypeChoiceEnum>> items = Velsara.Common.Util.Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.OrderConfirmation, PrintTypeChoiceEnum.PrintReceivedOrder, async () => { await this.Print(); }),
                ChoiceDialogItem.Create(SharedStrings.PrintReceivedOrderInEnglish, PrintTypeChoiceEnum.PrintReceivedOrder, async () => { await PrintInEnglish(); }),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => { await PrintBillOfDelivery(); }),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, PrintTypeChoiceEnum.PrintBillOfDelivery, async () => { await PrintBillOfDeliveryInEnglish(); }));

            ChoiceDialogArgs<PrintTypeChoiceEnum> config = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, items, isCancellable: true);
            return MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(config);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Each lambda captures shareType, so the chosen export goes to the share target the
            // caller asked for.
            IEnumerable<ChoiceDialogItem<ReceivedOrderPdfTypeToShareChoiceEnum>> items = Velsara.Common.Util.Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.OrderConfirmation, ReceivedOrderPdfTypeToShareChoiceEnum.ShowReceivedOrder, async () => { await ExportPdf(shareType); }),
                ChoiceDialogItem.Create(SharedStrings.PrintReceivedOrderInEnglish, ReceivedOrderPdfTypeToShareChoiceEnum.ShowReceivedOrder, async () => { await ExportPdfInEnglish(shareType); }),
                ChoiceDialogItem.Create(SharedStrings.BillOfDelivery, ReceivedOrderPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => { await ExportBillOfDeliveryPdf(shareType); }),
                ChoiceDialogItem.Create(SharedStrings.PrintBillOfDeliveryInEnglish, ReceivedOrderPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => { await ExportBillOfDeliveryPdfInEnglish(shareType); }));

            return ShowReportTypePicker(actions: items, shareType: shareType);
        }
    }
}
