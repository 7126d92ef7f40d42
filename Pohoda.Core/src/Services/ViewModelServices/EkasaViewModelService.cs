/*
 * Prints a sale voucher receipt on either an eKasa fiscal printer or an ordinary printer, choosing
 * the route from the device settings in App.Session. PrintFiscalDocumentAutomatically and
 * HandleEkasaDocumentPrintReceiptWithSynchronizationControl are entry points: each shows a
 * progress indicator and then calls HandleEkasaDocumentPrintReceipt, which checks the voucher and
 * the settings. A manual eKasa print first compares the local voucher with the server copy, then
 * prints, then sends the outcome back through SyncManager. If the server copy already shows a
 * printed receipt, the local eKasa data that differs is written into that copy's internal note
 * instead.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Ekasa;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.PrintEntity;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.eKasa.DataModels.Enums;
using Velsara.Print.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class EkasaViewModelService : SyncableEntityViewModelServiceBase<SaleVoucher>, IEkasaViewModelService
    {
        /// <summary>
        /// SaleVoucherService is resolved from the IoC container on first access and then cached
        /// for the life of this instance.
        /// </summary>
        private SaleVoucherService saleVoucherService;
        public SaleVoucherService SaleVoucherService => saleVoucherService ?? (saleVoucherService = Mvx.IoCProvider.Resolve<SaleVoucherService>());

        /// <summary>
        /// Decides whether automatic printing happens at all. With no eKasa printer address
        /// selected, the general automatic-print setting decides. With an address selected, only
        /// the eKasa automatic-print setting decides. When the setting is off, the method returns
        /// NotUpdatedAndIsOk, so a skipped print counts as success rather than failure.
        /// </summary>
        public async Task<DocumentPrintProcessingResult<SaleVoucher>> PrintFiscalDocumentAutomatically(SaleVoucher saleVoucher)
        {
            if (App.Session.DeviceSettings.SelectedEkasaPrinterMacAddress.IsNullOrWhiteSpace())
            {
                if (!App.Session.DeviceSettings.IsAutomaticPrintAllowed)
                {
                    return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
                }
            }
            else if (!App.Session.DeviceSettings.IsAutomaticEkasaPrintAllowed)
            {
                return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
            }

            // The direct cast throws if the current view model does not implement
            // IProgressIndicatorViewModel. The indicator is removed when the using block ends,
            // which is after printing completes.
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
            {
                // skipAutomaticPrintCheck is false, so the eKasa route then needs
                // IsAutomaticEkasaPrintAllowed and the ordinary route needs
                // IsAutomaticPrintAllowed.
                return await HandleEkasaDocumentPrintReceipt(saleVoucher, isAutomatically: true, skipAutomaticPrintCheck: false);
            }
        }

        public async Task<DocumentPrintProcessingResult<SaleVoucher>> HandleEkasaDocumentPrintReceiptWithSynchronizationControl(SaleVoucher saleVoucher, bool isAutomatically = false, bool skipAutomaticPrintCheck = true)
        {
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
            {
                // A failed download or missing data does not block printing. Only a server copy
                // whose ServerModifiedDate differs from the local one stops the print.
                ApiResponse<SaleVoucher> apiResponse = await SyncManager.DownloadEntityFromApi<SaleVoucher>(saleVoucher.Guid);
                if (!apiResponse.IsSuccess || apiResponse.Data == null ||
                    apiResponse.Data.ServerModifiedDate.Equals(saleVoucher.ServerModifiedDate))
                {
                    return await this.HandleEkasaDocumentPrintReceipt(saleVoucher, isAutomatically, skipAutomaticPrintCheck);
                }
            }

            // This line is reached only when the server copy differs from the local one. The alert
            // appears after the progress indicator has been disposed, and the result reports no
            // update but still OK.
            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.ThereIsNewerVersionOfTheSaleVoucherOnTheServerYouNeedToSyncBeforePrinting);

            return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
        }

        public async Task<DocumentPrintProcessingResult<SaleVoucher>> HandleEkasaDocumentPrintReceipt(SaleVoucher saleVoucher, bool isAutomatically = false, bool skipAutomaticPrintCheck = true)
        {
            // The result starts as NotUpdatedAndIsNotOk, so every early exit and the
            // ordinary-printer route report failure unless an eKasa print replaces the result.
            DocumentPrintProcessingResult<SaleVoucher> result = DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);

            // Any item whose RateVAT equals 3 blocks the whole print with an alert, before user
            // rights or printer settings are checked.
            if (saleVoucher.Items.Any(x => x.RateVAT == 3))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(
                    SharedStrings.PrintToEkasaPrinter, SharedStrings.EkasaPrinterThirdVatRateNotSupportedMessage);
                return result;
            }

            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
            {
                return result;
            }

            var companyDeviceSettings = App.Session.DeviceSettings;
            IViewModel baseViewModel = CurrentViewModel;

            try
            {
                // The eKasa route needs either the automatic eKasa setting or an explicit skip of
                // that check, plus a selected printer address that PrintHelper recognises as
                // eKasa. Otherwise control falls through to the ordinary printer route below.
                if ((App.Session.DeviceSettings.IsAutomaticEkasaPrintAllowed || skipAutomaticPrintCheck) && companyDeviceSettings.SelectedEkasaPrinterMacAddress != null && PrintHelper.IsEkasaPrinter(companyDeviceSettings.SelectedEkasaPrinterMacAddress))
                {
                    if (companyDeviceSettings.SelectedEkasaPrinterName.IsNullOrWhiteSpace())
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.PrinterNotSelectedCannotPrint);
                        return result;
                    }

                    DateTime? registrationDate = App.Session.Company.EkasaRegistrationStartDate;
                    if (registrationDate == null)
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.EkasaRegistrationStartDateIsNullDocumentValidation);
                        return result;
                    }

                    // A voucher dated before the company's eKasa registration start is rejected.
                    // The alert shows the start date as day.month.year without leading zeros.
                    if (registrationDate > saleVoucher.Date)
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, string.Format(SharedStrings.EkasaRegistrationStartDateDocumentValidation, registrationDate.Value.ToString("d.M.yyyy")));
                        return result;
                    }

                    // Automatic prints go straight to EkasaService, without the server version
                    // check or the follow-up synchronization done in
                    // EkasaDocumentSaleRegistrationAndPrint.
                    if (isAutomatically)
                    {
                        if (!(baseViewModel is SaleVoucherViewModel saleVoucherViewModel))
                        {
                            return await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);
                        }

                        // The toolbar button is disabled while printing and re-enabled in finally,
                        // so a print that throws does not leave it disabled. The exception still
                        // reaches the outer catch.
                        try
                        {
                            saleVoucherViewModel.IsToolbarButtonEnabled = false;
                            result = await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);
                        }
                        finally
                        {
                            saleVoucherViewModel.IsToolbarButtonEnabled = true;
                        }

                        return result;
                    }

                    return await this.EkasaDocumentSaleRegistrationAndPrint(baseViewModel, saleVoucher);
                }
                
                // On the ordinary printer route the method only opens the receipt picker, so the
                // result stays NotUpdatedAndIsNotOk here.
                if (companyDeviceSettings.IsAutomaticPrintAllowed || skipAutomaticPrintCheck)
                {
                    if (companyDeviceSettings.SelectedPrinterName.IsNullOrWhiteSpace())
                    {
                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.PrinterNotSelectedCannotPrint);
                        return result;
                    }

                    await Mvx.IoCProvider.Resolve<IDocumentPrintService<SaleVoucher>>()
                        .SetDocument(saleVoucher)
                        .ShowPrintReceiptPicker();
                }
            }
            catch (Exception ex)
            {
                // Any exception from validation, printing or the picker is shown as an alert with
                // its message. The result keeps whatever value it held when the exception
                // occurred.
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Handles a manual eKasa print. It refuses to print when the local voucher differs from
        /// the server copy, then prints and refreshes the eKasa part of the sale voucher screen. If
        /// the print changed the voucher, it sends one of the two copies to the server.
        /// </summary>
        private async Task<DocumentPrintProcessingResult<SaleVoucher>> EkasaDocumentSaleRegistrationAndPrint(IViewModel viewModel, SaleVoucher saleVoucher)
        {
            if (!(await this.HasLocalEntitySameVersionAsApi(saleVoucher)))
            {
                return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
            }

            DocumentPrintProcessingResult<SaleVoucher> result =
                await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);

            if (viewModel is SaleVoucherViewModel vm)
            {
                // The eKasa properties are refreshed whether or not the print updated the voucher,
                // so the screen shows the latest eKasa state even after a failed print.
                await vm.SaleVoucherEkasaViewModel.RaiseAllPropertiesChanged();
            }

            if (result.WasDocumentUpdated)
            {
                saleVoucher.Changed();

                this.SaleVoucherService.SetModifiedDateAndSyncStatus(saleVoucher);

                // By this point the local voucher has been marked changed and its modified date
                // and sync status set. If the server copy cannot be fetched or has no eKasa data,
                // that local voucher is sent as it is.
                var apiResponse = await SyncManager.DownloadItemFromApiAndUpdateSyncStatus<SaleVoucher>(saleVoucher.Guid);
                if (apiResponse?.Data?.Ekasa == null || !apiResponse.IsSuccess)
                {
                    await this.SynchronizeWithApi(saleVoucher);
                    return result;
                }

                // When the server copy already shows a printed receipt, the server copy wins. The
                // local eKasa values that differ from it replace its InternalNote, and the server
                // copy is sent back. Otherwise the local voucher, carrying the new print result,
                // is sent.
                if (apiResponse.Data.Ekasa.IsPrinted())
                {
                    apiResponse.Data.InternalNote = this.GetEkasaPropertiesForInternalNote(saleVoucher, apiResponse.Data);
                    await this.SynchronizeWithApi(apiResponse.Data);
                }
                else
                {
                    await this.SynchronizeWithApi(saleVoucher);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when the server cannot be reached or returns no data, so printing goes
        /// ahead offline. Returns false, with an alert, when ServerModifiedDate or PhSyncDate
        /// differ between the local and server copies.
        /// </summary>
        private async Task<bool> HasLocalEntitySameVersionAsApi(SaleVoucher saleVoucher)
        {
            ApiResponse<SaleVoucher> apiResponse = await SyncManager.DownloadItemFromApiAndUpdateSyncStatus<SaleVoucher>(saleVoucher.Guid);
            if (apiResponse == null || !apiResponse.IsSuccess || apiResponse.Data == null)
            {
                return true;
            }

            if (!DateTimeOffset.Equals(saleVoucher.ServerModifiedDate, apiResponse.Data.ServerModifiedDate) || !Equals(saleVoucher.PhSyncDate, apiResponse.Data.PhSyncDate))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.DocumentVersionDoesNotMatchServerVersion);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the merge note from the eKasa fields of the local voucher (source) that differ
        /// from the server copy (target). Most fields are listed only when the local value is set,
        /// but ErrorCode and Status are listed whenever they differ. For example, a set local
        /// DocumentUuid that differs from the server's adds one line: the EkasaDocumentUuid label,
        /// a colon and the local value.
        /// </summary>
        private string GetEkasaPropertiesForInternalNote(SaleVoucher sourceSaleVoucher, SaleVoucher targetSaleVoucher)
        {
            LocalDateTimeOffsetValueConverter localDateTimeOffsetValueConverter = new LocalDateTimeOffsetValueConverter();
            List<string> ekasaNoteContent = new List<string>();

            if (!sourceSaleVoucher.Ekasa.DocumentUuid.IsNullOrWhiteSpace() && targetSaleVoucher.Ekasa.DocumentUuid != sourceSaleVoucher.Ekasa.DocumentUuid)
            {
                ekasaNoteContent.Add(SharedStrings.EkasaDocumentUuid + ": " + sourceSaleVoucher.Ekasa.DocumentUuid);
            }

            if (!sourceSaleVoucher.Ekasa.BusinessVerificationCode.IsNullOrWhiteSpace() && targetSaleVoucher.Ekasa.BusinessVerificationCode != sourceSaleVoucher.Ekasa.BusinessVerificationCode)
            {
                ekasaNoteContent.Add(SharedStrings.EkasaBusinessVerificationCode + ": " + sourceSaleVoucher.Ekasa.BusinessVerificationCode);
            }

            if (!sourceSaleVoucher.Ekasa.DeviceSerialNumber.IsNullOrWhiteSpace() && targetSaleVoucher.Ekasa.DeviceSerialNumber != sourceSaleVoucher.Ekasa.DeviceSerialNumber)
            {
                ekasaNoteContent.Add(SharedStrings.PrinterSerialNumber + ": " + sourceSaleVoucher.Ekasa.DeviceSerialNumber);
            }

            if (sourceSaleVoucher.Ekasa.DeviceType != EkasaDeviceTypeEnum.Unknown && targetSaleVoucher.Ekasa.DeviceType != sourceSaleVoucher.Ekasa.DeviceType)
            {
                ekasaNoteContent.Add($"{SharedStrings.EkasaDeviceType}{": "}{sourceSaleVoucher.Ekasa.DeviceType}");
            }

            if (targetSaleVoucher.Ekasa.ErrorCode != sourceSaleVoucher.Ekasa.ErrorCode)
            {
                ekasaNoteContent.Add($"{SharedStrings.EkasaErrorCode}{": "}{sourceSaleVoucher.Ekasa.ErrorCode}");
            }

            if (!sourceSaleVoucher.Ekasa.ErrorMessage.IsNullOrWhiteSpace() && targetSaleVoucher.Ekasa.ErrorMessage != sourceSaleVoucher.Ekasa.ErrorMessage)
            {
                ekasaNoteContent.Add(SharedStrings.EkasaPrinterErrorMessage + ": " + sourceSaleVoucher.Ekasa.ErrorMessage);
            }

            if (!sourceSaleVoucher.Ekasa.PrintedByUserFullName.IsNullOrWhiteSpace() && targetSaleVoucher.Ekasa.PrintedByUserFullName != sourceSaleVoucher.Ekasa.PrintedByUserFullName)
            {
                ekasaNoteContent.Add(SharedStrings.EkasaPrintedBy + ": " + sourceSaleVoucher.Ekasa.PrintedByUserFullName);
            }

            if (!sourceSaleVoucher.Ekasa.PrintedDate.IsNullOrMinValue() && targetSaleVoucher.Ekasa.PrintedDate != sourceSaleVoucher.Ekasa.PrintedDate)
            {
                ekasaNoteContent.Add($"{SharedStrings.EkasaPrintedDate}{": "}{sourceSaleVoucher.Ekasa.PrintedDate}");
            }

            if (targetSaleVoucher.Ekasa.Status != sourceSaleVoucher.Ekasa.Status)
            {
                ekasaNoteContent.Add($"{SharedStrings.PrintingStatus}{": "}{sourceSaleVoucher.Ekasa.Status}");
            }

            // The current local time, converted to text, is stamped into both note formats.
            object noteDateTime = localDateTimeOffsetValueConverter.Convert(DateTimeOffset.Now, typeof(string), null, CultureInfo.CurrentCulture);

            if (ekasaNoteContent.Any())
            {
                return string.Format(SharedStrings.EkasaDocumentMergeNote, noteDateTime, string.Join("\n", ekasaNoteContent));
            }

            // With no differing fields, the note only records that no data was lost.
            return string.Format(SharedStrings.EkasaDocumentMergeNoteNoDataLost, noteDateTime);
        }

        /// <summary>
        /// Sends the voucher through SyncManager. A null result is silent, and only an explicit
        /// failure shows its ErrorMessage.
        /// </summary>
        private async Task SynchronizeWithApi(SaleVoucher saleVoucher)
        {
            var result = await SyncManager.SyncSendItem(saleVoucher);
            if (result?.IsSuccess == false)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, result.ErrorMessage);
            }
        }
    }
}
