/*
 * Offers print pickers for five document kinds from any IViewModel. Each picker builds a list of
 * choice items, and each item pairs a label and a print type with a deferred print action. The
 * picker then resolves IChoiceDialogService from the MvvmCross container and hands it the titled
 * list. Invoices, received orders, advance invoices and issue slips get four choices: the document
 * and its bill of delivery, each in the default culture and in English. Sale vouchers get only the
 * two document choices. Every action goes through PrintWithProgressIndicator, which wraps the
 * chosen print helper in a progress indicator and turns an exception into an alert and a
 * not-printed result.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Print;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels;
using Velsara.Common.Util;
using MvvmCross;

namespace Pohoda.Core.Extensions
{
    /// <summary>
    /// Extension methods on IViewModel, so a caller writes
    /// viewModel.ShowInvoicePrintReceiptPicker(invoice), and the print actions can use that view
    /// model's progress indicator.
    /// </summary>
    public static class ViewModelPrintExtensions
    {
        /// <summary>
        /// Created once and passed only by the English variants; the other variants pass no
        /// culture, so cultureInfo reaches the print function as null.
        /// </summary>
        private static readonly CultureInfo EnglishCultureInfo = CultureInfo.GetCultureInfo("en-GB");
        
        /// <summary>
        /// Shows print receipt picker for invoice (Faktura).
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="invoice">Invoice.</param>
        /// <returns>Task.</returns>
        public static async Task ShowInvoicePrintReceiptPicker
        (
            this IViewModel viewModel,
            Invoice invoice
        )
        {
            // Four choices in this order: invoice, invoice in English, bill of delivery, bill of
            // delivery in English. The two invoice entries share the PrintInvoice type and the two
            // delivery entries share PrintBillOfDelivery, so only the label and culture tell them
            // apart.
            var choiceItems = Enumerables.Create(new[]
            {
                ChoiceDialogItem.Create(
                    SharedStrings.InvoiceFV,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintInvoice,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<Invoice, InvoiceItem>(invoice)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintInvoiceInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintInvoice,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<Invoice, InvoiceItem>(
                        invoice,
                        EnglishCultureInfo)),

                ChoiceDialogItem.Create(
                    SharedStrings.BillOfDelivery,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<Invoice, InvoiceItem>(
                        invoice)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<Invoice, InvoiceItem>(
                        invoice,
                        EnglishCultureInfo))
            });

            // Uses the print-receipt caption as the dialog title; every picker in this class
            // passes true as the third argument.
            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, choiceItems, true);
            // The dialog service is resolved at call time and awaited, so this method finishes
            // when that service call's task completes.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// Shows print receipt picker for received order (Objednavka prijata).
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="receivedOrder">Received order.</param>
        /// <returns>Task.</returns>
        public static async Task ShowReceivedOrderPrintReceiptPicker
        (
            this IViewModel viewModel,
            ReceivedOrder receivedOrder
        )
        {
            // Same four-choice layout as the invoice picker, typed for ReceivedOrder and
            // ReceivedOrderItem, with the document entries using PrintReceivedOrder.
            var choiceItems = Enumerables.Create(new[]
            {
                ChoiceDialogItem.Create(
                    SharedStrings.OrderConfirmation,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintReceivedOrder,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<ReceivedOrder, ReceivedOrderItem>(receivedOrder)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintReceivedOrderInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintReceivedOrder,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<ReceivedOrder, ReceivedOrderItem>(
                        receivedOrder,
                        EnglishCultureInfo)),

                ChoiceDialogItem.Create(
                    SharedStrings.BillOfDelivery,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<ReceivedOrder, ReceivedOrderItem>(
                        receivedOrder)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<ReceivedOrder, ReceivedOrderItem>(
                        receivedOrder,
                        EnglishCultureInfo))
            });

            // Same title and flag as the other pickers.
            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, choiceItems, true);
            // Same resolve-and-await step as the invoice picker.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// Shows print receipt picker for advance invoice (Zalohova faktura).
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="advanceInvoice">Advance invoice.</param>
        /// <returns>Task.</returns>
        public static async Task ShowAdvanceInvoicePrintReceiptPicker
        (
            this IViewModel viewModel,
            AdvanceInvoice advanceInvoice
        )
        {
            // Same four-choice layout, typed for AdvanceInvoice and AdvanceInvoiceItem, with the
            // document entries using PrintAdvanceInvoice.
            var choiceItems = Enumerables.Create(new[]
            {
                ChoiceDialogItem.Create(
                    SharedStrings.AdvanceInvoice,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintAdvanceInvoice,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<AdvanceInvoice, AdvanceInvoiceItem>(advanceInvoice)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintAdvanceInvoiceInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintAdvanceInvoice,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<AdvanceInvoice, AdvanceInvoiceItem>(
                        advanceInvoice,
                        EnglishCultureInfo)),

                ChoiceDialogItem.Create(
                    SharedStrings.BillOfDelivery,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<AdvanceInvoice, AdvanceInvoiceItem>(
                        advanceInvoice)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<AdvanceInvoice, AdvanceInvoiceItem>(
                        advanceInvoice,
                        EnglishCultureInfo))
            });

            // Same title and flag as the other pickers.
            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, choiceItems, true);
            // Same resolve-and-await step as the invoice picker.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// Shows print receipt picker for sale voucher (Pokladní doklad - PPD).
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="saleVoucher">Sale voucher.</param>
        /// <returns>Task.</returns>
        public static async Task ShowSaleVoucherPrintReceiptPicker
        (
            this IViewModel viewModel,
            SaleVoucher saleVoucher
        )
        {
            // Only two choices, both for the voucher itself; this picker offers no
            // bill-of-delivery entries.
            var choiceItems = Enumerables.Create(new[]
            {
                ChoiceDialogItem.Create(
                    SharedStrings.SaleVoucher,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintSaleVoucher,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<SaleVoucher, SaleVoucherItem>(saleVoucher)),

                ChoiceDialogItem.Create(
                    SharedStrings.SaleVoucherInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintSaleVoucher,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<SaleVoucher, SaleVoucherItem>(
                        saleVoucher,
                        EnglishCultureInfo))
            });

            // Same title and flag as the other pickers, so the dialog looks alike apart from its
            // shorter list.
            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, choiceItems, true);
            // Same resolve-and-await step as the invoice picker.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// Shows print receipt picker for issue slip (Vydejka).
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="issueSlip">Issue slip.</param>
        /// <returns>Task.</returns>
        public static async Task ShowIssueSlipPrintReceiptPicker
        (
            this IViewModel viewModel,
            IssueSlip issueSlip
        )
        {
            // Same four-choice layout, typed for IssueSlip and IssueSlipItem, with the document
            // entries using PrintIssueSlip.
            var choiceItems = Enumerables.Create(new[]
            {
                ChoiceDialogItem.Create(
                    SharedStrings.IssueSlipTitle,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintIssueSlip,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<IssueSlip, IssueSlipItem>(issueSlip)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintIssueSlipInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintIssueSlip,
                    async () => await viewModel.PrintDocumentWithProgressIndicator<IssueSlip, IssueSlipItem>(
                        issueSlip,
                        EnglishCultureInfo)),

                ChoiceDialogItem.Create(
                    SharedStrings.BillOfDelivery,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<IssueSlip, IssueSlipItem>(
                        issueSlip)),

                ChoiceDialogItem.Create(
                    SharedStrings.PrintBillOfDeliveryInEnglish,
                    ChoiceEnums.PrintTypeChoiceEnum.PrintBillOfDelivery,
                    async () => await viewModel.PrintBillOfDeliveryWithProgressIndicator<IssueSlip, IssueSlipItem>(
                        issueSlip,
                        EnglishCultureInfo))
            });

            // Same title and flag as the other pickers.
            var args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, choiceItems, true);
            // Same resolve-and-await step as the invoice picker.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// Prints the document itself by passing MPohodaPrintHelper.PrintDocument to the shared
        /// wrapper. When no culture is given, null is passed through unchanged.
        /// </summary>
        private static Task<DocumentPrintProcessingResult<TDocument>> PrintDocumentWithProgressIndicator<TDocument, TDocumentItem>(
            this IViewModel viewModel, TDocument document, CultureInfo cultureInfo = null) where TDocument : IDocument =>
            viewModel.PrintWithProgressIndicator(document, cultureInfo, MPohodaPrintHelper.PrintDocument);

        /// <summary>
        /// Prints the bill of delivery by passing MPohodaPrintHelper.PrintBillOfDelivery to the
        /// same wrapper, so both paths share one progress-and-error handling.
        /// </summary>
        private static Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDeliveryWithProgressIndicator<TDocument, TDocumentItem>(
            this IViewModel viewModel, TDocument document, CultureInfo cultureInfo = null) where TDocument : IDocument =>
            viewModel.PrintWithProgressIndicator(document, cultureInfo, MPohodaPrintHelper.PrintBillOfDelivery);

        /// <summary>
        /// Shared by both print paths: it runs printFunc under a progress indicator and returns a
        /// result either way. On success that is the print function's own result; if printFunc
        /// throws, the user sees an alert and gets a not-printed result.
        /// </summary>
        private static async Task<DocumentPrintProcessingResult<TDocument>> PrintWithProgressIndicator<TDocument>(this IViewModel viewModel,
            TDocument document, CultureInfo cultureInfo, Func<TDocument, CultureInfo, Task<DocumentPrintProcessingResult<TDocument>>> printFunc)
            where TDocument : IDocument
        {
            // The indicator's disposable is released only when this block exits. On failure that
            // comes after the alert is awaited, so the indicator stays up while the alert is
            // shown.
            using (viewModel.DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    // Awaited inside the try, so a fault in the asynchronous print task reaches
                    // the catch, not only a synchronous throw.
                    return await printFunc(document, cultureInfo);
                }
                catch (Exception e)
                {
                    // The user sees only the exception's message text.
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(e.Message);
                    // The caller gets a not-printed result for this same document instead of an
                    // exception, so the chosen dialog action completes normally.
                    return DocumentPrintProcessingResult.NotPrinted(document);
                }
            }
        }
    }
}
