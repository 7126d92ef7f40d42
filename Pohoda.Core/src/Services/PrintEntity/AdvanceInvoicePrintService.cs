/*
 * Offers the user a choice of what to print or export for an advance invoice: the invoice itself
 * or its bill of delivery, each in the default language or in English. Both pickers build four
 * choice items, and each item pairs a label, an enum tag and an asynchronous action; the action
 * attached to the selected item does the work. Printing shows its own choice dialog through
 * IChoiceDialogService, while PDF export hands its items and the requested share type to
 * ShowReportTypePicker from the base class.
 */
namespace Pohoda.Core.Services.PrintEntity
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using MvvmCross;
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
    using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
    using Pohoda.Core.Services.FileSharing;
    using Velsara.Common.Util;

    /// <summary>
    /// Print, PrintInEnglish, the bill-of-delivery variants and the ExportPdf family called below
    /// all come from DocumentPrintServiceBase, typed here to AdvanceInvoice.
    /// </summary>
    public class AdvanceInvoicePrintService : DocumentPrintServiceBase<AdvanceInvoice>
    {
        /// <summary>
        /// Shows available print options for print preview
        /// </summary>
        public override Task ShowPrintReceiptPicker()
        {
            // Each English item reuses the tag of its default-language twin, so
            // PrintAdvanceInvoice and PrintBillOfDelivery each appear twice and only the lambda
            // tells the pair apart.
            var options = Enumerables.Create
            (
                ChoiceDialogItem.Create<PrintTypeChoiceEnum>
                (
                    SharedStrings.AdvanceInvoice,
                    PrintTypeChoiceEnum.PrintAdvanceInvoice,
                    async () => await this.Print()
                ),
                ChoiceDialogItem.Create<PrintTypeChoiceEnum>
                (
                    SharedStrings.PrintAdvanceInvoiceInEnglish,
                    PrintTypeChoiceEnum.PrintAdvanceInvoice,
                    async () => await this.PrintInEnglish()
                ),
                ChoiceDialogItem.Create<PrintTypeChoiceEnum>
                (
                    SharedStrings.BillOfDelivery,
                    PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await this.PrintBillOfDelivery()
                ),
                ChoiceDialogItem.Create<PrintTypeChoiceEnum>
                (
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await this.PrintBillOfDeliveryInEnglish()
                )
            );

            // The title is the print-receipt action string, and the options go in as the list
            // built above.
            var choiceDialogArgs =
                ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, options, true);

            // The dialog service is resolved from the container on every call, and its task is
            // returned directly rather than awaited here.
            return Mvx.IoCProvider.Resolve<IChoiceDialogService>()
                .ShowDialogAndExecuteAction(choiceDialogArgs);
        }

        /// <summary>
        /// Shows available report options for export
        /// </summary>
        protected override Task ShowPdfReportTypePicker(FileShareTypeEnum shareType)
        {
            // Every lambda captures shareType, so whichever report the user picks is exported with
            // that same share type; as in the print picker, the English items share their twin's
            // tag.
            var options = Enumerables.Create
            (
                ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>
                (
                    SharedStrings.AdvanceInvoice,
                    AdvanceInvoicePdfTypeToShareChoiceEnum.ShowAdvanceInvoice,
                    async () => await this.ExportPdf(shareType)
                ),
                ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>
                (
                    SharedStrings.PrintAdvanceInvoiceInEnglish,
                    AdvanceInvoicePdfTypeToShareChoiceEnum.ShowAdvanceInvoice,
                    async () => await this.ExportPdfInEnglish(shareType)
                ),
                ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>
                (
                    SharedStrings.BillOfDelivery,
                    AdvanceInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery,
                    async () => await this.ExportBillOfDeliveryPdf(shareType)
                ),
                ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>
                (
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    AdvanceInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery,
                    async () => await this.ExportBillOfDeliveryPdfInEnglish(shareType)
                )
            );

            return this.ShowReportTypePicker(options, shareType);
        }
    }
}
