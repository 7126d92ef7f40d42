/*
 * Sends sale vouchers, cash deposits, cash withdrawals and report or service commands to an eKasa
 * fiscal printer, and stores the printer's outcome on the voucher. A sale voucher goes through
 * these steps in order: readiness checks, item validation, an optional card charge through the
 * printer, and mapping of payments and items into an EkasaDocument. The voucher is then marked as
 * Error and saved before sending, and the response handler stores the final status and device data
 * and saves again. Printer type, address and port are read from App.Session.DeviceSettings on
 * every call. The cached print service is rebuilt whenever the selected type changes. Voucher
 * results tell the caller whether the voucher was saved (Updated) and whether printing succeeded
 * (Ok), and every failure shows an alert and is logged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.DataModels.Settings;
using Velsara.eKasa.Extensions;
using Velsara.eKasa.Requests;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Services;
using MvvmCross;
using Pohoda.Core.Services;

namespace Pohoda.Core.Ekasa
{
    /// <summary>
    /// Apart from the two lazily created members below, all configuration is read from App.Session
    /// on each call, so a change to the device settings takes effect on the next request without
    /// resetting this instance.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EkasaService
    {
        /// <summary>
        /// Created on first read of the EkasaPrintService property and replaced when its
        /// EkasaPrinterType no longer matches the selected printer.
        /// </summary>
        private EkasaPrintService ekasaPrintService;
        /// <summary>
        /// Resolved from the IoC container on the first use of EkasaCommandsLogger and reused after
        /// that.
        /// </summary>
        private EkasaCommandsLogger ekasaCommandsLogger;

        /// <summary>
        /// The print service is created again whenever the selected printer type changes, so each
        /// request goes to the printer type that is selected at that moment.
        /// </summary>
        public EkasaPrintService EkasaPrintService
        {
            get
            {
                // The printer type is recomputed from App.Session.DeviceSettings on every read,
                // and DeviceSettings is dereferenced without a null check. The print paths
                // therefore run IsEkasaAndPrinterSettingsValid before touching this property.
                if (ekasaPrintService == null)
                {
                    // Initialize is called once for each new instance, with the printer type
                    // currently selected.
                    ekasaPrintService = new EkasaPrintService();
                    ekasaPrintService.Initialize(GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress));
                }
                
                // If user switched printer
                else if (ekasaPrintService.EkasaPrinterType != GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress))
                {
                    // The old instance is dropped rather than reinitialized. For example,
                    // switching the selection from the A8 key to the N86 key gives a fresh service
                    // on the next read.
                    ekasaPrintService = new EkasaPrintService();
                    ekasaPrintService.Initialize(GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress));
                }

                return ekasaPrintService;
            }
        }

        /// <summary>
        /// The ?? assignment stores the first resolved logger, so later reads return the same
        /// object.
        /// </summary>
        public EkasaCommandsLogger EkasaCommandsLogger => ekasaCommandsLogger ?? (ekasaCommandsLogger = Mvx.IoCProvider.Resolve<EkasaCommandsLogger>());

        /// <summary>
        /// Entry point for printing a voucher. It rejects exported vouchers and then routes by
        /// SaleVoucherType to the sale, deposit or withdrawal path; each path reports whether the
        /// voucher was saved and whether printing succeeded.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<SaleVoucher>> PrintSaleVoucher(SaleVoucher saleVoucher)
        {
            // Exported vouchers are never sent to the printer and are left unchanged.
            if (saleVoucher.Exported())
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.CannotPrintToEkasaPrinterBecauseItWasExportedToPohoda);
                // NotUpdated tells the caller that nothing was written to the voucher or the
                // database.
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }

            // Deposit maps to cash in and Withdrawal to cash out; those two paths send neither
            // items nor a card charge.
            switch (saleVoucher.SaleVoucherType)
            {
                case SaleVoucherType.SaleVoucher : return await PrintSaleVoucherDefault(saleVoucher);
                case SaleVoucherType.Deposit : return await PrintCashIn(saleVoucher);
                case SaleVoucherType.Withdrawal : return await PrintCashOut(saleVoucher);
            }

            // Reached only for voucher types other than sale, deposit and withdrawal.
            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ThisTypeOfRetailerDoesNotHaveSupportedPrintEkasaPrinters);
            return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
        }

        /// <summary>
        /// The order of steps matters here. The card charge runs before the voucher is marked, so a
        /// failed charge returns early with only the card state saved. The voucher is saved with
        /// Error status before the printer call, so an attempt that fails during printing still
        /// leaves a stored record of the attempt.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<SaleVoucher>> PrintSaleVoucherDefault(SaleVoucher saleVoucher)
        {
            // The outer try only makes sure the usage event is logged on every exit, including the
            // early returns.
            try
            {
                // The inner catch covers failures before the print call, such as a missing VAT
                // rate or a failing pre-print save, and reports them as NotUpdated.
                try
                {
                    // 1. Check if EKASA printing is allowed
                    if (!await IsEkasaPrintReady(saleVoucher))
                    {
                        // No extra alert is shown here, because IsEkasaPrintReady has already
                        // shown the reason.
                        return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                    }

                    // 2. Validate sale voucher items
                    var validationSaleVoucherContentResult = await CheckSaleVoucherValidity(saleVoucher);
                    // The validation result is returned as it is, so the caller keeps its specific
                    // PrintErrorType.
                    if (validationSaleVoucherContentResult.IsOk == false)
                    {
                        return validationSaleVoucherContentResult;
                    }

                    // 3. Create request for printing
                    var request = new EkasaPrintDocumentRequest();

                    // EkasaDocument
                    var ekasaDocument = new EkasaDocument
                    {
                        DocumentId = saleVoucher.Guid,
                        TotalPriceWithVat = saleVoucher.TotalPriceWithVAT,
                        DocumentNumber = saleVoucher.DocumentNumber,
                    };

                    // Converting credit card payment action, if credit card payments are included, and has not not been processed by payment software yet
                    if (saleVoucher.Ekasa?.IsCardPaymentSuccessful != true)
                    {
                        // This runs only while no earlier charge has succeeded. A successful
                        // charge is saved as IsCardPaymentSuccessful, so reprinting after a failed
                        // print does not charge the card again.
                        var processCreditCardPaymentResult = await ProcessCreditCardPayment(saleVoucher);

                        if (!processCreditCardPaymentResult.IsOk)
                        {
                            // Returned as updated because ProcessCreditCardPayment has already
                            // saved the error state or transaction id on the voucher.
                            return DocumentPrintProcessingResult.UpdatedAndIsNotOk(saleVoucher);
                        }

                        // Value is null when ProcessCreditCardPayment skipped the charge, either
                        // because the printer is not a FiscalPro Android type or because there is
                        // no card payment. The pattern check then leaves CardPaymentResult unset.
                        if (processCreditCardPaymentResult.Value is EkasaPrintCardPaymentResponse printCreditCardResponse)
                        {
                            ekasaDocument.CardPaymentResult = printCreditCardResponse.CardPaymentResult;
                        }
                    }

                    // Payments
                    if (!await AddDocumentPaymentsToEkasaDocument(saleVoucher, ekasaDocument))
                    {
                        // The alert about the unknown payment type was already shown inside
                        // AddDocumentPaymentsToEkasaDocument.
                        return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                    }

                    // Document items
                    var orderedDocumentItems = saleVoucher.Items.OrderByDescending(orderKey => orderKey.TotalPriceWithVat);
                    // Items are sent from the highest to the lowest TotalPriceWithVat. For
                    // example, items of 5.00, -2.00 and 12.00 go as 12.00, 5.00, -2.00, so returns
                    // with negative totals come last.
                    foreach (var documentItem in orderedDocumentItems)
                    {
                        // Items without quantity or unit price stop the whole print, and nothing
                        // is saved yet at this point.
                        if (!documentItem.Quantity.HasValue || !documentItem.UnitPrice.HasValue)
                        {
                            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.SomeDocumentItemsDoNotHaveCompletedQuantityAndUnitPrice);
                            return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                        }

                        // FirstOrDefault can return null when no VAT rate matches the item; the
                        // property access below would then throw and is caught by the outer
                        // handler.
                        VatRateItem vatRate = App.Session.VatRateItems.FirstOrDefault(v => v.VatSort == documentItem.RateVAT);

                        // Every item is sent with the Positive item type. A negative quantity
                        // keeps its sign and travels together with the return type and the
                        // canceled voucher number.
                        EkasaDocumentItem ekasaDocumentItem = new EkasaDocumentItem
                        {
                            TaxRateType = GetVatRateType(vatRate.VatRateType),
                            TaxRateValue = vatRate.VatTariff,

                            Name = documentItem.Text,
                            Unit = documentItem.Unit,

                            Quantity = documentItem.Quantity.Value,
                            UnitPrice = documentItem.UnitPrice.Value,
                            TotalPriceWithVat = documentItem.TotalPriceWithVat,
                            DiscountPercentage = documentItem.DiscountPercentage,

                            IsPriceWithVat = documentItem.PayVAT,
                            CanceledSaleVoucherNumber = documentItem.ItemEkasa?.CanceledSaleVoucherNumber ?? string.Empty,
                            EkasaReturnType = GetEkasaDocumentItemReturnType(documentItem.ItemEkasa),
                            EkasaDocumentItemType = EkasaDocumentItemTypeEnum.Positive,
                        };

                        ekasaDocument.EkasaDocumentItems.Add(ekasaDocumentItem);
                    }

                    // EkasaDocument - update TotalPriceWithVat if 5 cent rounding exist
                    ModifyTotalPriceWithVatIfRoundingExists(ekasaDocument);

                    // A negative total after rounding is sent as a reverse document; zero or
                    // positive totals are sent as a report.
                    request.EkasaDataSettings = new EkasaDataSettings {EkasaDataType = ekasaDocument.TotalPriceWithVat < 0 ? EkasaDataTypeEnum.Cancellation : EkasaDataTypeEnum.SaleDocument};
                    // Printer settings are read again from the session here rather than reused
                    // from the readiness check.
                    request.EkasaPrinterSettings = GetEkasaPrinterSettings();
                    request.EkasaDocument = ekasaDocument;

                    // 4. Update SaleVoucherEkasa
                    PrepareSaleVoucherEkasa(saleVoucher);

                    // 5. Update database
                    await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                    // 6. Print document
                    try
                    {
                        // Reading EkasaPrintService may rebuild the service at this point if the
                        // selected printer type changed since the last call.
                        EkasaResponse printDocumentResponse = await EkasaPrintService.PrintDocument(request);

                        // Response processing stores the outcome on the voucher, saves it again
                        // and shows any messages.
                        return await ProcessEkasaResponseToPrintDocument(saleVoucher, printDocumentResponse);
                    }
                    catch (Exception exceptionPrintDocument)
                    {
                        // This catch covers only the print call and the response processing.
                        // Unlike the outer catch, the voucher saved before printing is saved again
                        // and reported as Updated.
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintingDidNotWorkProperly);
                        LogException(exceptionPrintDocument, nameof(PrintSaleVoucherDefault));

                        // CompleteSaleVoucherByPrintInfo was not reached here, so this saves the
                        // Error status set by PrepareSaleVoucherEkasa.
                        await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                        return DocumentPrintProcessingResult.UpdatedAndIsNotOk(saleVoucher);
                    }
                }
                catch (Exception ex)
                {
                    // Reached for failures before the print call, including a missing VAT rate and
                    // an exception from the pre-print save.
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintFailed);
                    LogException(ex, nameof(PrintSaleVoucherDefault));

                    return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                }
            }
            finally
            {
                // Because this sits in finally, the event is logged on success, on every early
                // return and after either catch.
                Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_PrintsSaleVoucherDefault"));
            }
        }

        /// <summary>
        /// Deposit path: it sends only the total and the payments as a CashIn document. There is no
        /// item validation and no card charge. Unlike sale printing, the voucher is neither marked
        /// nor saved before the printer call, so an exception from the printer leaves it untouched
        /// and reports NotUpdated.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<SaleVoucher>> PrintCashIn(SaleVoucher saleVoucher)
        {
            try
            {
                // 1. Check if EKASA printing is allowed
                if (!await IsEkasaPrintReady(saleVoucher))
                {
                    return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                }

                // 2. Create request for printing
                EkasaPrintCashInRequest request = new EkasaPrintCashInRequest();

                // EkasaDocument
                var ekasaDocument = new EkasaDocument
                {
                    DocumentId = saleVoucher.Guid,
                    TotalPriceWithVat = saleVoucher.TotalPriceWithVAT,
                    DocumentNumber = saleVoucher.DocumentNumber,
                };

                // Payments
                if (!await AddDocumentPaymentsToEkasaDocument(saleVoucher, ekasaDocument))
                {
                    return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                }

                request.EkasaPrinterSettings = GetEkasaPrinterSettings();
                request.EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.CashIn };
                // TotalPriceWithVat is sent unchanged. No rounding adjustment is made here, and
                // AddDocumentPaymentsToEkasaDocument sets FiveCentRounding only for SaleVoucher
                // types.
                request.EkasaDocument = ekasaDocument;

                // The printer call is inside the try, so its exceptions reach the catch below and
                // return NotUpdated.
                var printCashInResponse = await EkasaPrintService.PrintCashIn(request);

                // Shared with PrintCashOut; this handler has no daily-closing special case.
                return await ProcessEkasaResponseToPrintCashInOrCashOut(saleVoucher, printCashInResponse);
            }
            catch (Exception exception)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintFailed);
                LogException(exception, nameof(PrintCashIn));

                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }
            finally
            {
                // Logged on every exit, successful or not, because it sits in finally.
                Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_CashIn"));
            }
        }

        /// <summary>
        /// Mirrors PrintCashIn step for step. Only the request type, the CashOut data type and the
        /// logged event name differ.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<SaleVoucher>> PrintCashOut(SaleVoucher saleVoucher)
        {
            try
            {
                // 1. Check if EKASA printing is allowed
                if (!await IsEkasaPrintReady(saleVoucher))
                {
                    return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                }

                // 2. Create request for printing
                EkasaPrintCashOutRequest request = new EkasaPrintCashOutRequest();

                // EkasaDocument
                var ekasaDocument = new EkasaDocument
                {
                    DocumentId = saleVoucher.Guid,
                    TotalPriceWithVat = saleVoucher.TotalPriceWithVAT,
                    DocumentNumber = saleVoucher.DocumentNumber,
                };

                // Payments
                if (!await AddDocumentPaymentsToEkasaDocument(saleVoucher, ekasaDocument))
                {
                    return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
                }

                request.EkasaPrinterSettings = GetEkasaPrinterSettings();
                request.EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.CashOut };
                request.EkasaDocument = ekasaDocument;

                var printCashOutResponse = await EkasaPrintService.PrintCashOut(request);

                // Response handling is the same as for deposits, so the voucher is saved with the
                // printer's status whether the response is Ok or not.
                return await ProcessEkasaResponseToPrintCashInOrCashOut(saleVoucher, printCashOutResponse);
            }
            catch (Exception exception)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintFailed);
                LogException(exception, nameof(PrintCashOut));

                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }
            finally
            {
                Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_CashOut"));

            }
        }

        /// <summary>
        /// Report and service commands share one pattern: the settings check, a request carrying
        /// only printer settings, then command logging, error logging, the error alert and the
        /// warning alert. Nothing is stored on a voucher. Exceptions from the printer call are not
        /// caught here and reach the caller.
        /// </summary>
        public async Task PrintCopyOfLastDocument()
        {
            if (!await IsEkasaAndPrinterSettingsValid())
            {
                return;
            }

            var printCopyOfLastDocumentResponse = await EkasaPrintService.PrintCopyOfLastDocument(new EkasaPrintCopyOfLastDocumentRequest
            {
                EkasaPrinterSettings = GetEkasaPrinterSettings(),
            });

            await SaveExecutedCommandsToLogFile(printCopyOfLastDocumentResponse, nameof(PrintCopyOfLastDocument));
            LogResponseMessage(printCopyOfLastDocumentResponse);
            // An error alert and a warning alert are awaited one after the other, so a response
            // carrying both gives two dialogs in sequence.
            await ShowResponseMessageIfErrorExist(printCopyOfLastDocumentResponse);
            await ShowResponseWarningMessageIfNeeded(printCopyOfLastDocumentResponse);
            // There is no finally here, so the usage event is logged only when no exception
            // occurred.
            Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_CopyOfLastDocument"));
        }

        /// <summary>
        /// Same flow as PrintCopyOfLastDocument, sending a Z report request instead.
        /// </summary>
        public async Task PrintZReport()
        {
            if (!await IsEkasaAndPrinterSettingsValid())
            {
                return;
            }

            var printZreportResponse = await EkasaPrintService.PrintZreport(new EkasaPrintZreportRequest
            {
                EkasaPrinterSettings = GetEkasaPrinterSettings(),
            });

            await SaveExecutedCommandsToLogFile(printZreportResponse, nameof(PrintZReport));
            LogResponseMessage(printZreportResponse);
            await ShowResponseMessageIfErrorExist(printZreportResponse);
            await ShowResponseWarningMessageIfNeeded(printZreportResponse);
            Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_ZReport"));

        }

        /// <summary>
        /// Same flow as PrintCopyOfLastDocument, sending an X report request instead.
        /// </summary>
        public async Task PrintXReport()
        {
            if (!await IsEkasaAndPrinterSettingsValid())
            {
                return;
            }

            var printXreportResponse = await EkasaPrintService.PrintXreport(new EkasaPrintXreportRequest
            {
                EkasaPrinterSettings = GetEkasaPrinterSettings(),
            });

            await SaveExecutedCommandsToLogFile(printXreportResponse, nameof(PrintXReport));
            LogResponseMessage(printXreportResponse);
            await ShowResponseMessageIfErrorExist(printXreportResponse);
            await ShowResponseWarningMessageIfNeeded(printXreportResponse);
            Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_XReport"));
        }

        /// <summary>
        /// Follows the report pattern, but it rewrites the error text before logging and shows a
        /// success toast only for a clean result.
        /// </summary>
        public async Task PrintUnblockingEkasaWithZeroDocument()
        {
            if (!await IsEkasaAndPrinterSettingsValid())
            {
                return;
            }

            var printUnblockingEkasaWithZeroDocumentResponse = await EkasaPrintService.PrintUnblockingEkasaWithZeroDocument(new EkasaPrintUnblockingEkasaWithZeroDocumentRequest
            {
                EkasaPrinterSettings = GetEkasaPrinterSettings(),
            });

            // Update response
            if (printUnblockingEkasaWithZeroDocumentResponse.PrintErrorType != EkasaPrintErrorTypeEnum.Ok)
            {
                // Worked case: any other error keeps its own text and becomes UnlockFailed
                // followed by ". " and that text. WarningUnblockFailed gets the not-blocked text
                // behind the same prefix.
                if (printUnblockingEkasaWithZeroDocumentResponse.PrintErrorType.In(EkasaPrintErrorTypeEnum.WarningUnblockFailed))
                {
                    printUnblockingEkasaWithZeroDocumentResponse.ErrorMessageForUser = SharedStrings.EkasaIsCurrentlyNotBlockedByDocument;
                }

                // When printing did not start, the message is replaced by one saying eKasa is not
                // blocked; the unlock failure prefix is then added to every error message.
                printUnblockingEkasaWithZeroDocumentResponse.ErrorMessageForUser = SharedStrings.UnlockFailed + ". " + printUnblockingEkasaWithZeroDocumentResponse.ErrorMessageForUser;
            }

            // The rewritten message is the one that is logged and shown to the user.
            await SaveExecutedCommandsToLogFile(printUnblockingEkasaWithZeroDocumentResponse, nameof(PrintUnblockingEkasaWithZeroDocument));
            LogResponseMessage(printUnblockingEkasaWithZeroDocumentResponse);
            await ShowResponseMessageIfErrorExist(printUnblockingEkasaWithZeroDocumentResponse);
            await ShowResponseWarningMessageIfNeeded(printUnblockingEkasaWithZeroDocumentResponse);
            Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_UnblockingEkasaWithZeroDocument"));

            // Show successful only if no warning exists
            if (printUnblockingEkasaWithZeroDocumentResponse.PrintErrorType.In(EkasaPrintErrorTypeEnum.Ok) && printUnblockingEkasaWithZeroDocumentResponse.WarningMessageForUser.IsNullOrWhiteSpace())
            {
                // The Ok check also excludes every error response, so this toast and the error
                // alert above never both appear.
                Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(SharedStrings.UnblockingWasSuccessful);
            }
        }

        /// <summary>
        /// Same flow as PrintCopyOfLastDocument, sending a service info request instead.
        /// </summary>
        public async Task PrintServiceInfo()
        {
            if (!await IsEkasaAndPrinterSettingsValid())
            {
                return;
            }

            var printServiceInfoResponse = await EkasaPrintService.PrintServiceInfo(new EkasaPrintServiceInfoRequest
            {
                EkasaPrinterSettings = GetEkasaPrinterSettings(),
            });

            await SaveExecutedCommandsToLogFile(printServiceInfoResponse, nameof(PrintServiceInfo));
            LogResponseMessage(printServiceInfoResponse);
            await ShowResponseMessageIfErrorExist(printServiceInfoResponse);
            await ShowResponseWarningMessageIfNeeded(printServiceInfoResponse);
            Logging.LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SlovakEkasa_ServiceInfo"));
        }

        /// <summary>
        /// Returns true only when the selected printer key maps to the Vx675 type, and false when
        /// no device settings exist.
        /// </summary>
        public bool IsPrintServiceInformationSupported()
        {
            if (App.Session.DeviceSettings == null)
            {
                return false;
            }

            return GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress) == EkasaPrinterTypeEnum.FiscalProVx675;
        }

        /// <summary>
        /// Returns false without device settings; otherwise the answer depends on the printer type
        /// alone.
        /// </summary>
        public bool IsPrintUnblockingEkasaWithZeroDocumentSupported()
        {
            if (App.Session.DeviceSettings == null)
            {
                return false;
            }

            // Every printer type except Vx675 supports unblocking, including None;
            // IsEkasaAndPrinterSettingsValid rejects None before any print.
            return GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress).NotIn(EkasaPrinterTypeEnum.FiscalProVx675);
        }

        /// <summary>
        /// Charges the card payment through the printer before the receipt is printed and records
        /// the outcome on the voucher. It returns Ok without a value when no charge is needed and
        /// Ok with the response on success. On failure it returns Error with an empty message after
        /// saving the card state, and the caller then returns Updated and not Ok.
        /// </summary>
        private async Task<CommonOperationResult<EkasaResponse>> ProcessCreditCardPayment(SaleVoucher saleVoucher)
        {
            // Card payments go through the printer only on FiscalPro Android printers; other types
            // return Ok with no value, so no card result is added to the document.
            if (!GetEkasaPrinterSettings().PrinterType.IsFiscalProAndroidPrinter())
            {
                return CommonOperationResult.Ok<EkasaResponse>();
            }

            // Get SaleVoucherPayment by credit card
            var saleVoucherPaymentWithCreditCard = GetSaleVoucherPaymentWithCreditCard(saleVoucher);
            // Only one card payment is charged per voucher, as chosen by
            // GetSaleVoucherPaymentWithCreditCard.
            if (saleVoucherPaymentWithCreditCard == null)
            {
                return CommonOperationResult.Ok<EkasaResponse>();
            }

            // EKASA will recognize if request is DIRECT or any retry by itself, sothere is only being sent IsFirstCardPaymentAttempt, on EKASA side
            bool isFirsCardPaymentAttempt = (saleVoucher.Ekasa?.CardPaymentTransactionId).IsNullOrEmpty();

            // The amount charged is the card payment's received amount in home currency, not the
            // voucher total.
            var printCardPaymentRequest = new EkasaPrintCardPaymentRequest
            {
                AmountToPayByCard = saleVoucherPaymentWithCreditCard.ReceivedAmountInHomeCurrency,
                IsFirstCardPaymentAttempt = isFirsCardPaymentAttempt,
            };

            // In this way of creation printCardPaymentRequest, there is possibility to set card payment transaction ID
            printCardPaymentRequest.CardPaymentTransactionId = isFirsCardPaymentAttempt ? Guid.NewGuid() : saleVoucher.Ekasa.CardPaymentTransactionId;

            printCardPaymentRequest.EkasaDataSettings = new EkasaDataSettings { EkasaDataType = EkasaDataTypeEnum.SaleDocument }; // Payment is like report always, cash in and cash outs have no card payments
            printCardPaymentRequest.EkasaPrinterSettings = GetEkasaPrinterSettings();

            EkasaResponse ekasaCardPaymentResponse;

            // Payment processing
            try
            {
                // The command list is logged only when the call returns; an exception skips it.
                ekasaCardPaymentResponse = await EkasaPrintService.PrintCardPayment(printCardPaymentRequest);
                await SaveExecutedCommandsToLogFile(ekasaCardPaymentResponse, nameof(ProcessCreditCardPayment));
            }
            catch (Exception exception)
            {
                // In case of exception, artificial error is created for processing, code will not be generally used (.NET request error, FiscalAgent request error)
                ekasaCardPaymentResponse = new EkasaResponse
                {
                    PrintErrorType = EkasaPrintErrorTypeEnum.ErrorSeparateCardPaymentDenied,
                    DeviceType = EkasaDeviceTypeEnum.Unknown,
                    DeviceSerialNumber = string.Empty,
                    ErrorMessageForUser = SharedStrings.PaymentCardPaymentProcessingWasNotSuccessful,
                };

                // Error handling
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PaymentCardPaymentProcessingWasNotSuccessful);
                LogException(exception, nameof(PrintSaleVoucherDefault));

                // Marks the voucher as Error with ErrorSeparateCardPaymentDenied and the card
                // failure text. The transaction id is left as it was, so a voucher without a
                // stored id is sent as a first attempt again next time.
                CompleteSaleVoucherByPrintInfo(saleVoucher, ekasaCardPaymentResponse);
                await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                // The message is empty because the alert has already been shown above; the caller
                // reports the voucher as updated.
                return CommonOperationResult.Error<EkasaResponse>(string.Empty); // show print failed alert
            }

            // Evaluate payment
            if (ekasaCardPaymentResponse.PrintErrorType == EkasaPrintErrorTypeEnum.Ok)
            {
                // Ekasa can still be null on a first attempt, so it is created before the card
                // fields are set.
                InstantiateSaleVoucherEkasa(saleVoucher);
                saleVoucher.Ekasa.IsCardPaymentSuccessful = true;
                // The stored id is the one that was just sent. A later retry resends this same id
                // with IsFirstCardPaymentAttempt false.
                saleVoucher.Ekasa.CardPaymentTransactionId = printCardPaymentRequest.CardPaymentTransactionId;

                // Update database
                await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                // The response is handed back so that its CardPaymentResult can be placed on the
                // document.
                return CommonOperationResult.OkWithValue(ekasaCardPaymentResponse);
            }
            else
            {
                // Create artificial error code for EKASANET, not relevant ekasa code error, just for processing
                ekasaCardPaymentResponse.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorSeparateCardPaymentDenied;

                // Error handling
                CompleteSaleVoucherByPrintInfo(saleVoucher, ekasaCardPaymentResponse);

                // EKASA will recognize if request is DIRECT or any retry by itself, sothere is only being sent IsFirstCardPaymentAttempt, on EKASA side
                saleVoucher.Ekasa.CardPaymentTransactionId = printCardPaymentRequest.CardPaymentTransactionId;

                // The response's own message is logged and shown, while its error type has already
                // been replaced by ErrorSeparateCardPaymentDenied.
                LogResponseMessage(ekasaCardPaymentResponse);
                await ShowResponseMessageIfErrorExist(ekasaCardPaymentResponse);

                // Update database
                await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                await ShowResponseWarningMessageIfNeeded(ekasaCardPaymentResponse);

                return CommonOperationResult.Error<EkasaResponse>(string.Empty); // show failed alert
            }
        }

        /// <summary>
        /// Returns the first payment whose payment type is a credit card type; further card
        /// payments are ignored, and payments with an unknown payment type are skipped.
        /// </summary>
        private SaleVoucherPayment GetSaleVoucherPaymentWithCreditCard(SaleVoucher saleVoucher)
        {
            foreach (var currentSaleVoucherPayment in saleVoucher.SaleVoucherPayments)
            {
                // Get Payment type of SaleVoucherPayment
                PaymentType currentPaymentType = App.Session.PaymentTypes.FirstOrDefault(p => p.Guid == currentSaleVoucherPayment.PaymentTypeGuid);

                if (currentPaymentType != null && currentPaymentType.IsCreditCardType())
                {
                    return currentSaleVoucherPayment;
                }
            }

            return null;
        }

        /// <summary>
        /// For EKASA to be able to print credit card paymennt after it, and for future tax price evaluation, every converted payment must be also added to EkasaDocument
        /// </summary>
        private async Task<bool> AddDocumentPaymentsToEkasaDocument(SaleVoucher saleVoucher, EkasaDocument ekasaDocument)
        {
            // Set inside the Select lambda, which runs during ToList, so the flag is final only
            // after ToList returns.
            bool hasInvalidPaymentType = false;
            // Makes sure the rounding amount is attached to at most one payment.
            bool isFiveCentRoundingSet = false;

            // Every payment is mapped, including those with an unknown type, so that all are
            // checked before the method fails.
            ekasaDocument.EkasaDocumentPayments = saleVoucher.SaleVoucherPayments
                .Select(saleVoucherPayment =>
                {
                    PaymentType paymentType = App.Session.PaymentTypes.FirstOrDefault(p => p.Guid == saleVoucherPayment.PaymentTypeGuid);

                    if (paymentType == null)
                    {
                        hasInvalidPaymentType = true;
                    }

                    // A payment with an unknown type gets a null PaymentTypeNameForFiscalPrint;
                    // the document keeps it, but the caller stops on the false result.
                    var ekasaDocumentPayment = new EkasaDocumentPayment
                    {
                        PaymentTypeNameForFiscalPrint = paymentType?.EkasaGeneralPaymentTypeCode,
                        ReceivedAmountInHomeCurrency = saleVoucherPayment.ReceivedAmountInHomeCurrency,
                    };

                    // 5 cent rounding
                    if (saleVoucher.RoundingDocument == 10 &&
                        !saleVoucher.RoundingAmount.IsNullOrZero() &&
                        saleVoucher.SaleVoucherType.In(SaleVoucherType.SaleVoucher) &&
                        !isFiveCentRoundingSet && paymentType.IsCash())
                    {
                        // Applies only when RoundingDocument equals 10, the rounding amount is
                        // nonzero, the voucher is a SaleVoucher and the payment is cash. For
                        // example, with RoundingAmount 0.02 and payments card 5.00 then cash 5.02,
                        // only the cash payment gets FiveCentRounding 0.02.
                        isFiveCentRoundingSet = true;
                        ekasaDocumentPayment.FiveCentRounding = saleVoucher.RoundingAmount.Value;
                    }

                    return ekasaDocumentPayment;
                })
                .ToList();

            // Checked after the whole list is built, so one alert covers any number of unknown
            // types.
            if (hasInvalidPaymentType)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.TheFormOfPaymentDoesNotHaveTheSpecifiedTypeOfPaymentForm);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns the printer's answer into the voucher's stored state. A daily-closing response
        /// reports Ok without storing anything new. Any other response gets its status applied and
        /// saved, followed by the error and warning messages.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<SaleVoucher>> ProcessEkasaResponseToPrintDocument(SaleVoucher saleVoucher, EkasaResponse ekasaResponse)
        {
            await SaveExecutedCommandsToLogFile(ekasaResponse, nameof(ProcessEkasaResponseToPrintDocument));

            // Daily closing has to be done before printing
            if (ekasaResponse.PrintErrorType.In(EkasaPrintErrorTypeEnum.WarningNeedToDozReport, EkasaPrintErrorTypeEnum.CannotPrintDocumentNeedZReport))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.DailyClosingIsRequired);
                // CompleteSaleVoucherByPrintInfo is skipped here, so Ekasa keeps the Error status
                // written before printing. The result is still reported Ok, with only the daily
                // closing alert shown.
                return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
            }

            // Runs before the Ok check so that both branches save the status, error and device
            // data it sets.
            CompleteSaleVoucherByPrintInfo(saleVoucher, ekasaResponse);

            if (ekasaResponse.PrintErrorType == EkasaPrintErrorTypeEnum.Ok)
            {
                // An Ok response for a document print is expected to be an
                // EkasaPrintDocumentResponse; any other type would throw here.
                var printDocumentResponse = (EkasaPrintDocumentResponse)ekasaResponse;

                // The alert is shown only when both values are missing; if only one is missing the
                // print still counts as successful with no alert.
                if (printDocumentResponse.DocumentOkp == null && printDocumentResponse.DocumentUid == null)
                {
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintSuccessfullButOkpOrUidFailedToLoad);
                }

                // Values are cut to the StringLength of the target property so they fit the stored
                // column.
                saleVoucher.Ekasa.DocumentUuid = GetCroppedText(saleVoucher.Ekasa.GetType(), nameof(saleVoucher.Ekasa.DocumentUuid), printDocumentResponse.DocumentUid);
                saleVoucher.Ekasa.BusinessVerificationCode = GetCroppedText(saleVoucher.Ekasa.GetType(), nameof(saleVoucher.Ekasa.BusinessVerificationCode), printDocumentResponse.DocumentOkp);

                // Update database
                await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                // The warning is shown only after the save has finished.
                await ShowResponseWarningMessageIfNeeded(ekasaResponse);

                return DocumentPrintProcessingResult.UpdatedAndIsOk(saleVoucher);
            }

            // Error path: the error is logged and shown first, and the voucher is saved with the
            // error status after that.
            LogResponseMessage(ekasaResponse);
            await ShowResponseMessageIfErrorExist(ekasaResponse);

            // Update database
            await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

            await ShowResponseWarningMessageIfNeeded(ekasaResponse);

            return DocumentPrintProcessingResult.UpdatedAndIsNotOk(saleVoucher);
        }

        /// <summary>
        /// Unlike ProcessEkasaResponseToPrintDocument, the voucher status is set before the
        /// commands are logged. There is no daily-closing case, so such a response is stored as an
        /// Error, and no OKP or UID is read.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<SaleVoucher>> ProcessEkasaResponseToPrintCashInOrCashOut(SaleVoucher saleVoucher, EkasaResponse ekasaResponse)
        {
            CompleteSaleVoucherByPrintInfo(saleVoucher, ekasaResponse);

            await SaveExecutedCommandsToLogFile(ekasaResponse, nameof(ProcessEkasaResponseToPrintCashInOrCashOut));

            if (ekasaResponse.PrintErrorType == EkasaPrintErrorTypeEnum.Ok)
            {
                // Update database
                await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

                await ShowResponseWarningMessageIfNeeded(ekasaResponse);

                return DocumentPrintProcessingResult.UpdatedAndIsOk(saleVoucher);
            }

            LogResponseMessage(ekasaResponse);
            await ShowResponseMessageIfErrorExist(ekasaResponse);

            // Update database
            await Mvx.IoCProvider.Resolve<SaleVoucherService>().InsertOrUpdateDocumentAsync(saleVoucher);

            await ShowResponseWarningMessageIfNeeded(ekasaResponse);

            return DocumentPrintProcessingResult.UpdatedAndIsNotOk(saleVoucher);
        }

        /// <summary>
        /// Checks item names and return data before any printer work. The first matching case shows
        /// an alert, and NotUpdatedAndIsNotOk carries a PrintErrorType naming the problem.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<SaleVoucher>> CheckSaleVoucherValidity(SaleVoucher saleVoucher)
        {
            // A voucher with no items, or a null voucher, passes as Ok here, so printing can
            // continue with an empty item list.
            if (saleVoucher?.Items?.Any() != true)
            {
                return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
            }

            // A null Text counts as empty as well.
            var hasDocumentItemEmptyName = saleVoucher.Items.Any(i => i.Text.IsNullOrEmpty());
            // A negative quantity needs either a canceled voucher number or a return type; a
            // missing ItemEkasa always counts as invalid.
            var hasDocumentItemWithNegativeQuantity = saleVoucher.Items.Any(x => x.Quantity < 0 && (x.ItemEkasa == null || x.ItemEkasa.CanceledSaleVoucherNumber.IsNullOrEmpty() && x.ItemEkasa.ReturnType == EkasaReturnType.None));

            // Both problems together give a combined message and error type, so this check must
            // come before the single ones.
            if (hasDocumentItemEmptyName && hasDocumentItemWithNegativeQuantity)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ToPrintDocumentOnEkasaItIsNecessaryToProvideNameOfAllItemsAndEkasaRefIdOrReturnTypeForReturnItems);
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher, PrintErrorTypeEnum.SomeDocumentItemHasEmptyNameOrReturnItemsHasNotFilledRefIdOrReturnType);
            }

            if (hasDocumentItemEmptyName)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ToPrintDocumentOnEkasaItIsNecessaryToEnterNameForAllDocumentIems);
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher, PrintErrorTypeEnum.DocumentItemHasEmptyName);
            }

            if (hasDocumentItemWithNegativeQuantity)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ToPrintDocumentOnEkasaMustSpecifyRefIdOrReturnTypeForEkasReturnItems);
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher, PrintErrorTypeEnum.DocumentItemWithNegativeQuantityHasNotFilledRefIdOrReturnType);
            }

            return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
        }

        /// <summary>
        /// Built fresh on each call, so the current session selection is used. DeviceSettings is
        /// dereferenced without a null check, so callers check it first.
        /// </summary>
        private EkasaPrinterSettings GetEkasaPrinterSettings()
        {
            return new EkasaPrinterSettings
            {
                PrinterIpAddress = App.Session.DeviceSettings.SelectedEkasaPrinterIp,
                PrinterPort = App.Session.DeviceSettings.SelectedEkasaPrinterTcpPort,
                IsNeedToOpenCashDrawer = App.Session.DeviceSettings.IsCashDrawerOpened,
                PrinterType = GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress),
            };
        }

        /// <summary>
        /// Maps the kind of rate, not the percentage, which travels separately as TaxRateValue. Any
        /// kind other than High, Low and Third falls to ZeroVatRate.
        /// </summary>
        private EkasaTaxRateTypeEnum GetVatRateType(VatRateTypeEnum vatRateType)
        {
            if (vatRateType == VatRateTypeEnum.High)
            {
                return EkasaTaxRateTypeEnum.BaseVatRate;
            }

            if (vatRateType == VatRateTypeEnum.Low)
            {
                return EkasaTaxRateTypeEnum.CutVatRate;
            }

            if (vatRateType == VatRateTypeEnum.Third)
            {
                return EkasaTaxRateTypeEnum.CutVatRate2;
            }

            return EkasaTaxRateTypeEnum.ZeroVatRate;
        }

        /// <summary>
        /// A null ItemEkasa and any return type other than the two listed both give None.
        /// </summary>
        private EkasaReturnTypeEnum GetEkasaDocumentItemReturnType(SaleVoucherItemEkasa saleVoucherItemEkasa)
        {
            if (saleVoucherItemEkasa == null)
            {
                return EkasaReturnTypeEnum.None;
            }

            switch (saleVoucherItemEkasa.ReturnType)
            {
                case EkasaReturnType.None: return EkasaReturnTypeEnum.None;
                case EkasaReturnType.PackageReturn: return EkasaReturnTypeEnum.PackageReturn;
                case EkasaReturnType.VoucherReturn: return EkasaReturnTypeEnum.VoucherReturn;
            }

            return EkasaReturnTypeEnum.None;
        }

        /// <summary>
        /// Writes the response's MpohodaMessage, with every AdditionalInfo pair added as an error
        /// property, to the error log under the label eKasa.
        /// </summary>
        private void LogResponseMessage(EkasaResponse ekasaResponse)
        {
            // Responses that need an info message are not written to the error log.
            if (ekasaResponse.IsNeedSendInfoMessage)
            {
                return;
            }

            var loggedError = LoggedError.Create(ekasaResponse.MpohodaMessage, "eKasa");
            foreach (var additionalInfoPair in ekasaResponse.AdditionalInfo)
            {
                loggedError.ErrorProperties.Add(additionalInfoPair.Key, additionalInfoPair.Value);
            }

            Logging.LogProvider.ErrorLog.LogError(loggedError);
        }

        /// <summary>
        /// Null exceptions are ignored. The source is written as class name dot method name, for
        /// example EkasaService.PrintCashIn.
        /// </summary>
        private void LogException(Exception exception, string methodName)
        {
            if (exception == null)
            {
                return;
            }

            var loggedError = LoggedError.Create(exception, $"{GetType().Name}.{methodName}");
            Logging.LogProvider.ErrorLog.LogError(loggedError);
        }

        /// <summary>
        /// Any non-Ok type, warning types included, shows ErrorMessageForUser under the print
        /// title.
        /// </summary>
        private async Task ShowResponseMessageIfErrorExist(EkasaResponse ekasaResponse)
        {
            if (ekasaResponse.PrintErrorType != EkasaPrintErrorTypeEnum.Ok)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, ekasaResponse.ErrorMessageForUser);
            }
        }

        /// <summary>
        /// Independent of the error type, so an Ok response can still show a warning.
        /// </summary>
        private async Task ShowResponseWarningMessageIfNeeded(EkasaResponse ekasaResponse)
        {
            if (!ekasaResponse.WarningMessageForUser.IsNullOrWhiteSpace())
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinterWarning, ekasaResponse.WarningMessageForUser);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so the user sees only one alert.
        /// </summary>
        private async Task<bool> IsEkasaPrintReady(SaleVoucher saleVoucher)
        {
            bool isOk = await IsEkasaPrintAllowed();

            if (isOk)
            {
                // The result is negated: an already printed voucher is not ready.
                isOk = !await IsEkasaAlreadyBeenPrinted(saleVoucher);
            }

            if (isOk)
            {
                isOk = await IsEkasaAndPrinterSettingsValid();
            }

            return isOk;
        }

        /// <summary>
        /// Checks only feature support. IsEkasaAndPrinterSettingsValid repeats the check, but
        /// IsEkasaPrintReady stops at the first failure, so the alert appears only once.
        /// </summary>
        private async Task<bool> IsEkasaPrintAllowed()
        {
            if (!AppFeatureDetection.IsFiscalModuleSupported)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintingOnEkasaIsNotSupported);
                return false;
            }

            return true;
        }

        private async Task<bool> IsEkasaAlreadyBeenPrinted(SaleVoucher saleVoucher)
        {
            // IsPrinted is called on Ekasa even when it may be null, so it must be an extension
            // method that accepts null.
            if (saleVoucher.Ekasa.IsPrinted())
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.DocumentHasAlreadyBeenPrintedOnEkasa);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used by voucher printing and by the report commands alike. The checks run in order:
        /// feature support, device settings, IP, port, printer type. Each failure shows its own
        /// alert and stops; for example, an IP that is set with port 0 gives the port alert.
        /// </summary>
        private async Task<bool> IsEkasaAndPrinterSettingsValid()
        {
            if (!AppFeatureDetection.IsFiscalModuleSupported)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrintingOnEkasaIsNotSupported);
                return false;
            }

            if (App.Session.DeviceSettings == null)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrinterNotSelectedCannotPrint);
                return false;
            }

            // Only null is rejected here; an empty IP string passes this check.
            if (App.Session.DeviceSettings.SelectedEkasaPrinterIp == null)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.IpAddressOfPrinterIsNotSetInSetting);
                return false;
            }

            // Port 0 is treated as not set.
            if (App.Session.DeviceSettings.SelectedEkasaPrinterTcpPort == 0)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ThePrinterPortIsNotSetInTheSettings);
                return false;
            }

            // A MAC value that matches none of the three known keys gives Undefined and the same
            // alert as missing settings.
            if (GetEkasaPrinterTypeEnumFromMacAddress(App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress) == EkasaPrinterTypeEnum.Undefined)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.PrinterNotSelectedCannotPrint);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The factory is tried first; a bare SaleVoucherEkasa with a new Guid is created only when
        /// the factory leaves Ekasa null, and EkasaGuid is kept equal to its Guid.
        /// </summary>
        private void InstantiateSaleVoucherEkasa(SaleVoucher saleVoucher)
        {
            if (saleVoucher.Ekasa == null)
            {
                var saleVoucherFactory = new SaleVoucherFactory();
                // Ekasa can still be null after this call, which is why it is checked again below.
                saleVoucherFactory.InstantiateEkasaIfSupported(saleVoucher);
            }

            if (saleVoucher.Ekasa == null)
            {
                saleVoucher.Ekasa = new SaleVoucherEkasa { Guid = Guid.NewGuid() };
                saleVoucher.EkasaGuid = saleVoucher.Ekasa.Guid;
            }
        }

        /// <summary>
        /// Called before each print and again at the start of CompleteSaleVoucherByPrintInfo, so
        /// PrintedDate and the printing user reflect the latest step of the latest attempt.
        /// ErrorMessage is not cleared here.
        /// </summary>
        private void PrepareSaleVoucherEkasa(SaleVoucher saleVoucher)
        {
            InstantiateSaleVoucherEkasa(saleVoucher);

            // Status starts as Error and the error code is cleared, so only
            // CompleteSaleVoucherByPrintInfo can mark the voucher as printed.
            saleVoucher.Ekasa.Status = EkasaStatusEnum.Error;
            saleVoucher.Ekasa.ErrorCode = EkasaPrintErrorTypeEnum.Unknown;
            // Local time. Because CompleteSaleVoucherByPrintInfo calls this again, the stored date
            // is the time of response handling, not of sending.
            saleVoucher.Ekasa.PrintedDate = DateTime.Now;
            saleVoucher.Ekasa.PrintedByUserGuid = App.Session.UserGuid;
            // App.Session.UserInfo must be set, because FullName is read from it without a null
            // check.
            saleVoucher.Ekasa.PrintedByUserFullName = GetCroppedText(saleVoucher.Ekasa.GetType(), nameof(saleVoucher.Ekasa.PrintedByUserFullName), App.Session.UserInfo.FullName);
        }

        /// <summary>
        /// Resets the printing fields through PrepareSaleVoucherEkasa and then sets the status,
        /// error code and message and the device info from the response.
        /// </summary>
        private void CompleteSaleVoucherByPrintInfo(SaleVoucher saleVoucher, EkasaResponse ekasaResponse)
        {
            // Because this reset runs first, the Ekasa record always exists and carries the
            // current user and time before the response fields are applied.
            PrepareSaleVoucherEkasa(saleVoucher);

            if (ekasaResponse.PrintErrorType == EkasaPrintErrorTypeEnum.Ok)
            {
                saleVoucher.Ekasa.Status = EkasaStatusEnum.Printed;
                // On success the error code goes back to Unknown and any earlier message is
                // cleared. For example, a failed attempt followed by a successful one leaves no
                // stale error text.
                saleVoucher.Ekasa.ErrorCode = EkasaPrintErrorTypeEnum.Unknown;
                saleVoucher.Ekasa.ErrorMessage = null;
            }
            else
            {
                saleVoucher.Ekasa.Status = EkasaStatusEnum.Error;
                saleVoucher.Ekasa.ErrorCode = ekasaResponse.PrintErrorType;
                saleVoucher.Ekasa.ErrorMessage = GetCroppedText(saleVoucher.Ekasa.GetType(), nameof(saleVoucher.Ekasa.ErrorMessage), ekasaResponse.ErrorMessageForUser);
            }

            // Device data is stored for both outcomes.
            saleVoucher.Ekasa.DeviceType = ekasaResponse.DeviceType;
            saleVoucher.Ekasa.DeviceSerialNumber = GetCroppedText(saleVoucher.Ekasa.GetType(), nameof(saleVoucher.Ekasa.DeviceSerialNumber), ekasaResponse.DeviceSerialNumber);
        }

        /// <summary>
        /// Returns the text unchanged when there is no property or StringLength attribute;
        /// otherwise the text is cut to MaximumLength, for example a 60-character text becomes 50
        /// characters when the limit is 50.
        /// </summary>
        private string GetCroppedText(Type type, string propertyName, string text)
        {
            // Returns null text as null; no reflection is done when any input is null.
            if (type == null || propertyName == null || text == null)
            {
                return text;
            }

            var property = type.GetProperty(propertyName);
            if (property == null)
            {
                return text;
            }

            // Text at or under the limit is returned as it is, for example 50 characters with a
            // limit of 50.
            var stringLengthAttribute = property.GetCustomAttribute<StringLengthAttribute>();
            if (stringLengthAttribute != null && text.Length > stringLengthAttribute.MaximumLength)
            {
                return text.Substring(0, stringLengthAttribute.MaximumLength);
            }

            return text;
        }

        /// <summary>
        /// An unknown or null value gives None, which IsEkasaAndPrinterSettingsValid treats as no
        /// printer selected.
        /// </summary>
        private EkasaPrinterTypeEnum GetEkasaPrinterTypeEnumFromMacAddress(string macAddress)
        {
            // Each case is an exact, case-sensitive match against the literal key.
            switch (macAddress)
            {
                case "EkasaA8MacAddress": return EkasaPrinterTypeEnum.FiscalProA8;
                case "EkasaVx675MacAddress": return EkasaPrinterTypeEnum.FiscalProVx675;
                case "EkasaN86MacAddress": return EkasaPrinterTypeEnum.FiscalProN86;
            }

            return EkasaPrinterTypeEnum.Undefined;
        }

        /// <summary>
        /// Runs after payments are mapped; without payments it leaves the total unchanged. The
        /// adjusted total also decides the data type chosen in PrintSaleVoucherDefault.
        /// </summary>
        private void ModifyTotalPriceWithVatIfRoundingExists(EkasaDocument ekasaDocument)
        {
            if (ekasaDocument == null || ekasaDocument.EkasaDocumentPayments.IsNullOrEmpty())
            {
                return;
            }

            // Only the first payment with rounding is used; AddDocumentPaymentsToEkasaDocument
            // sets it on at most one payment. For example, a total of 10.03 with a rounding of
            // 0.03 becomes 10.00.
            if (ekasaDocument.EkasaDocumentPayments.FirstOrDefault(x => x.FiveCentRounding != 0) is { } paymentWithRounding)
            {
                ekasaDocument.TotalPriceWithVat = ekasaDocument.TotalPriceWithVat - paymentWithRounding.FiveCentRounding;
            }
        }

        /// <summary>
        /// Delegates to the command logger, which is resolved on first use.
        /// </summary>
        private async Task SaveExecutedCommandsToLogFile(EkasaResponse ekasaResponse, string actionName) => await EkasaCommandsLogger.LogEkasaCommandList(ekasaResponse, actionName);
    }
}
