/*
 * Offers the print and PDF-share choices for a sale voucher, in the default language or in
 * English. The print picker shows a titled, cancellable dialog through the choice dialog service.
 * The PDF picker passes its items and share type to the base ShowReportTypePicker. Each item's
 * action calls a print or export method of the document print base class.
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
    public class SaleVoucherPrintService : DocumentPrintServiceBase<SaleVoucher>
    {
        public override Task ShowPrintReceiptPicker()
        {
            // Both items carry PrintSaleVoucher, so the enum value names the report and the action
            // picks the language.
            IEnumerable<ChoiceDialogItem<PrintTypeChoiceEnum>> items = Velsara.Common.Util.Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.SaleVoucher, PrintTypeChoiceEnum.PrintSaleVoucher, async () => { await this.Print(); }),
                ChoiceDialogItem.Create(SharedStrings.SaleVoucherInEnglish, PrintTypeChoiceEnum.PrintSaleVoucher, async () => { await PrintInEnglish(); }));

            ChoiceDialogArgs<PrintTypeChoiceEnum> config = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, items, isCancellable: true);
            return MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(config);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            IEnumerable<ChoiceDialogItem<SaleVoucherPdfTypeToShareChoiceEnum>> items = Velsara.Common.Util.Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.SaleVoucher, SaleVoucherPdfTypeToShareChoiceEnum.ShowSaleVoucher, async () => { await ExportPdf(shareType); }),
                ChoiceDialogItem.Create(SharedStrings.SaleVoucherInEnglish, SaleVoucherPdfTypeToShareChoiceEnum.ShowSaleVoucher, async () => { await ExportPdfInEnglish(shareType); }));

            return ShowReportTypePicker(actions: items, shareType: shareType);
        }
    }
}
