/*
 * Builds the print and PDF-share menus for an issued offer, offering only the offer itself in a
 * standard and an English version, with no bill of delivery. The print menu is shown through the
 * choice dialog service from the MvvmCross container. The PDF menu goes with the share type to the
 * inherited ShowReportTypePicker.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.FileSharing;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.PrintEntity
{
    public class IssuedOfferPrintService : DocumentPrintServiceBase<IssuedOffer>
    {
        /// <summary>
        /// Unlike the other print services, this one awaits the dialog call inside an async method
        /// instead of returning its task directly.
        /// </summary>
        public override async Task ShowPrintReceiptPicker()
        {
            var printTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.IssuedOfferTitle, PrintTypeChoiceEnum.PrintIssuedOffer, async () => await Print()),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedOfferInEnglish, PrintTypeChoiceEnum.PrintIssuedOffer, async () => await PrintInEnglish()));

            var choiceDialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, printTypes, true);
            await MvvmCross.Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceDialogArgs);
        }

        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Both items carry ShowIssuedOffer, and each captures shareType for the export it
            // runs.
            var pdfTypes = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.IssuedOfferTitle, IssuedOfferPdfTypeToShareChoiceEnum.ShowIssuedOffer, async () => await ExportPdf(shareType)),
                ChoiceDialogItem.Create(SharedStrings.PrintIssuedOfferInEnglish, IssuedOfferPdfTypeToShareChoiceEnum.ShowIssuedOffer, async () => await ExportPdfInEnglish(shareType)));

            return ShowReportTypePicker(pdfTypes, shareType);
        }
    }
}
