using System;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.ReceiptPrintServices.Interfaces;
using Pohoda.Core.Services;
using Pohoda.Core.Services.DocumentSharing;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Velsara.Print.Utils;

namespace Pohoda.Core.Print
{
    /// <summary>
    /// Class that offers quick access to functions for document printing from MVVMCross projects.
    /// </summary>
    public static class MPohodaPrintHelper
    {
        /// <summary>
        /// Prints document
        /// </summary>
        /// <typeparam name="TDocument">Document type</typeparam>
        /// <param name="document">Document to print</param>
        /// <param name="cultureInfo">CultureInfo</param>
        /// <returns>Result of document processing (Printed or NotPrinted)</returns>
        public static async Task<DocumentPrintProcessingResult<TDocument>> PrintDocument<TDocument>(TDocument document, CultureInfo cultureInfo = null)
            where TDocument : IDocument
        {
            // Rights are checked before the printer, so a user without print rights never sees the
            // missing-printer alert.
            var (success, deviceSettings) = await CanPrint();
            if (!success)
            {
                return DocumentPrintProcessingResult.NotPrinted(document);
            }

            // An eKasa printer or a printer on port 4 turns the print into a PDF share action
            // instead of a receipt.
            var (isPdfPrint, printerMacAddress) = IsPdfPrint(document, deviceSettings);
            if (isPdfPrint)
            {
                return await HandlePdfDocument(document, printerMacAddress, cultureInfo);
            }

            // The receipt service is resolved per document type, so every TDocument printed this
            // way needs an IDocumentReceiptPrintService registration.
            var receiptPrintService = MvvmCross.Mvx.IoCProvider.Resolve<IDocumentReceiptPrintService<TDocument>>();
            return await receiptPrintService.PrintDocument(document, deviceSettings, cultureInfo);
        }

        /// <summary>
        /// Prints Bill of delivery document.
        /// </summary>
        /// <typeparam name="TDocument">Document type</typeparam>
        /// <param name="document">Document to print</param>
        /// <param name="cultureInfo">CultureInfo</param>
        /// <returns>Result of document processing (Printed or NotPrinted)</returns>
        public static async Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDelivery<TDocument>(TDocument document, CultureInfo cultureInfo)
            where TDocument : IDocument
        {
            // Same gate as PrintDocument: rights first, then the selected printer.
            var (success, deviceSettings) = await CanPrint();
            if (!success)
            {
                return DocumentPrintProcessingResult.NotPrinted(document);
            }

            var (isPdfPrint, printerMacAddress) = IsPdfPrint(document, deviceSettings);
            if (isPdfPrint)
            {
                // PDF bill of delivery goes through its own sharing service rather than the
                // default document report.
                return await HandlePdfBillOfDeliveryDocument(document, printerMacAddress, cultureInfo);
            }

            // Bill of delivery printing resolves a separate service interface from normal document
            // printing.
            var receiptPrintService = MvvmCross.Mvx.IoCProvider.Resolve<IBillOfDeliveryReceiptPrintService<TDocument>>();
            return await receiptPrintService.PrintBillOfDelivery(document, deviceSettings, cultureInfo);
        }

        /// <summary>
        /// Check user rights and if printer is selected from settings
        /// In case user rights are false or printer is null result will be false
        /// </summary>
        /// <returns>false if  there is user rights issue or printer is missing, true otherwise with current device settings</returns>
        private static async Task<(bool success, CompanyDeviceSettings deviceSettings)> CanPrint()
        {
            var userCompanyRightsCheckService = MvvmCross.Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
            if (!await userCompanyRightsCheckService.CanExecutePrint())
            {
                // No alert here; only the missing-printer case alerts the user.
                return (false, null);
            }

            var deviceSettings = App.Session.DeviceSettings;
            // Only the printer name is checked; an empty name counts as no printer.
            if (string.IsNullOrEmpty(deviceSettings.SelectedPrinterName))
            {
                await MvvmCross.Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.PrinterNotSelectedCannotPrint);
                // Settings are returned even on failure, but callers stop on the false flag.
                return (false, deviceSettings);
            }

            return (true, deviceSettings);
        }

        /// <summary>
        /// Checks if selected printer is pdf printer
        /// </summary>
        /// <param name="document">Current document</param>
        /// <param name="settings">Current settings</param>
        /// <returns>Tuple - isPdf - item1, mac address - item2</returns>
        private static (bool isPdf, string macAddress) IsPdfPrint(IDocument document, CompanyDeviceSettings settings)
        {
            // On an eKasa printer every document except a SaleVoucher is shown as a PDF instead of
            // being sent to the printer.
            if (PrintHelper.IsEkasaPrinter(settings.SelectedPrinterMacAddress) && !(document is SaleVoucher))
            {
                // This value must match a case in GetFileShareActionType, or the switch throws.
                return (true, "PdfPrintMacAddress");
            }

            // For port 4 the stored MAC address doubles as the PDF action key, so it has to be one
            // of the three values GetFileShareActionType accepts.
            return (settings.SelectedPrinterPort == 4,
                settings.SelectedPrinterMacAddress);
        }

        /// <summary>
        /// Detects share action type from mac address and handles pdf print for the given document
        /// </summary>
        /// <typeparam name="TDocument">Type of document</typeparam>
        /// <param name="document">Document to handle</param>
        /// <param name="printerMacAddress">Mac address of printer to determine file share action type</param>
        /// <param name="cultureInfo">Culture info used when document is printed manually</param>
        /// <returns>Document with print result</returns>
        private static async Task<DocumentPrintProcessingResult<TDocument>> HandlePdfDocument<TDocument>(TDocument document, string printerMacAddress, CultureInfo cultureInfo) where TDocument : IDocument
        {
            // Throws ArgumentException before any sharing starts if the address maps to no action.
            FileShareTypeEnum shareActionType = GetFileShareActionType(printerMacAddress);
            var documentSharingService = await DocumentSharingServiceProvider.CreateSharingService(document);
            var commonOperationResult =
                    await documentSharingService.ShareDefaultDocumentReport(shareActionType, cultureInfo);
            // A failed share is reported to the user and counted as NotPrinted rather than thrown.
            if (!commonOperationResult.IsOk)
            {
                await MvvmCross.Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(commonOperationResult.Message);
                return DocumentPrintProcessingResult.NotPrinted(document);
            }

            return DocumentPrintProcessingResult.Printed(document);
        }

        /// <summary>
        /// Detects share action type from mac address and handles document bill of delivery pdf print
        /// </summary>
        /// <typeparam name="TDocument">Document type</typeparam>
        /// <param name="document">Document to deal with</param>
        /// <param name="printerMacAddress">Mac address of printer from settings</param>
        /// <param name="cultureInfo">Culture info used when document is printed manually</param>
        /// <returns>Document with print result</returns>
        private static async Task<DocumentPrintProcessingResult<TDocument>> HandlePdfBillOfDeliveryDocument<TDocument>(TDocument document, string printerMacAddress, CultureInfo cultureInfo) where TDocument : IDocument
        {
            FileShareTypeEnum shareActionType = GetFileShareActionType(printerMacAddress);
            var billOfDeliverySharingService = MvvmCross.Mvx.IoCProvider.Resolve<IBillOfDeliverySharingService<TDocument>>();
            // Success or failure of this path is decided by the sharing service's own result.
            return await billOfDeliverySharingService.ShareBillOfDeliveryPdfReport(document, shareActionType, cultureInfo);
        }

        /// <summary>
        /// Gets share action type from given printer mac address
        /// </summary>
        /// <param name="printerMacAddress">Printer mac address</param>
        /// <returns>Share action type</returns>
        /// <exception cref="ArgumentException">Exception is thrown in case the share action could not be detected</exception>
        private static FileShareTypeEnum GetFileShareActionType(string printerMacAddress)
        {
            // The match is exact and case-sensitive; any other address, including null, ends in
            // the exception.
            switch (printerMacAddress)
            {
                case "PdfPrintMacAddress":
                    return FileShareTypeEnum.View;
                case "PdfShareMacAddress":
                    return FileShareTypeEnum.Export;
                case "PdfSendEmailMacAddress":
                    return FileShareTypeEnum.SendByEmail;
                default:
                    throw new ArgumentException("Cannot determine share action type from settings.");
            }
        }

        /// <summary>
        /// Is tax identification number printed?
        /// </summary>
        /// <typeparam name="TDocument">Document type</typeparam>
        /// <param name="document">Document</param>
        /// <returns>Is tax identification number printed?</returns>
        public static bool IsTaxIdentificationNumberPrinted<TDocument>(TDocument document) where TDocument : IDocument
        {
            var company = App.Session.Company;
            // Outside the Czech locale the tax number is always printed; the checks below apply
            // only there.
            if (!ApplicationLocale.IsCzech)
            {
                return true;
            }

            // A VAT payer always prints it, whatever the items hold.
            if (company.PayerType == PayerTypeEnum.VatPayer)
            {
                return true;
            }

            // For a non-payer, one item with a non-zero VAT rate is enough to print it; an empty
            // item list does not count.
            if (document.Items.Any(x => x.RateVAT != 0))
            {
                return true;
            }

            // Documents dated before 1 March 2018 still print it; a non-payer's zero-rate document
            // from that day on does not.
            if (document.Date < new DateTime(2018, 03, 01))
            {
                return true;
            }

            return false;
        }
    }
}
