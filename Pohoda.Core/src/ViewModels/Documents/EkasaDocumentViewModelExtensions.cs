/*
 * Routes printing of a sale voucher receipt either to the eKasa service or to a receipt picker,
 * then reconciles the printed result with the server copy. PrintFiscalDocumentAutomatically checks
 * the device's automatic-print setting and hands off to HandleEkasaDocumentPrintReceipt. That
 * method checks the printer, reloads the voucher when called from a list, and validates the
 * company's eKasa registration date. Manual eKasa printing first compares the local version with
 * the server's, then prints. It then downloads the server copy again and decides which copy to
 * send back through SynchronizeWithApi.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Ekasa;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Velsara.eKasa.DataModels.Enums;
using MvvmCross;
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Pohoda.Core.Converters;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.ViewModels;
using Pohoda.Core.DataModels.Extensions;

namespace Pohoda.Core.ViewModels.Documents
{
	public static class EkasaDocumentViewModelExtensions
	{
		/// <summary>
		/// When automatic printing is disabled, returns the original voucher as a not-updated but
		/// OK result, so callers treat the skip as success rather than as an error.
		/// </summary>
		public static async Task<DocumentPrintProcessingResult<Pohoda.Core.DataModels.Documents.SaleVoucher>> PrintFiscalDocumentAutomatically(this EntityViewModelBase<Pohoda.Core.DataModels.Documents.SaleVoucher, Messaging.NavigationParentItemDetail> viewModel, Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher)
		{
			if (!App.Session.DeviceSettings.IsAutomaticPrintAllowed)
			{
				//nesmie sa automaticky tlacit, vyskoc z metody a vrat v dojsledku povodny dokument
				return DocumentPrintProcessingResult.NotUpdatedAndIsOk(saleVoucher);
			}
			return await HandleEkasaDocumentPrintReceipt(viewModel, saleVoucher, true);
		}

		/// <summary>
		/// Starts from a not-updated, not-OK result. The early exits, the receipt-picker path and
		/// any exception caught inside the progress scope all return that result unchanged; the
		/// exception is first shown to the user as an alert.
		/// </summary>
		public static async Task<DocumentPrintProcessingResult<Pohoda.Core.DataModels.Documents.SaleVoucher>> HandleEkasaDocumentPrintReceipt(this IViewModel viewModel, Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher, bool isAutomatically = false)
		{
			var result = DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
			var deviceSettings = App.Session.DeviceSettings;
			// With no printer selected nothing can print, so the user is told and the method stops
			// before the progress indicator is shown.
			if (string.IsNullOrEmpty(deviceSettings.SelectedPrinterName))
			{
				await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.PrinterNotSelectedCannotPrint );
				return result;
			}
			using (viewModel.DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
			{
				try
				{
					var saleVoucherToPrint = await GetSaleVoucher(viewModel, saleVoucher);

					// Only a printer whose stored MAC address equals this literal takes the eKasa
					// registration path; every other printer goes to the receipt picker.
					if (deviceSettings.SelectedPrinterMacAddress == "EkasaVx675MacAddress")
					{
						// A voucher can be registered only when the company has an eKasa
						// registration start date and the voucher's date is not before it. For
						// example, a voucher dated one day before the start date is refused, and
						// the start date is shown as d.M.yyyy.
						var registrationStartDate = App.Session.Company.EkasaRegistrationStartDate;
						if (registrationStartDate == null)
						{
							await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.EkasaRegistrationStartDateIsNullDocumentValidation);
							return result;
						}
						if (registrationStartDate > saleVoucher.Date)
						{
							await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, string.Format(SharedStrings.EkasaRegistrationStartDateDocumentValidation, registrationStartDate.Value.ToString("d.M.yyyy")));
							return result;
						}
						//zavolaj registracia automat.
						if (isAutomatically)
						{
							// The automatic path prints the voucher passed in directly. It skips
							// the server version check and the reconciliation that manual printing
							// does. In a sale voucher detail, the toolbar button stays disabled
							// while printing and is re-enabled in finally, even if printing
							// throws.
							if (viewModel is SaleVoucherViewModel svVm)
							{
								//si v editacii, toolbarbutton je uz disabled
								try
								{
									svVm.IsToolbarButtonEnabled = false;
									result = await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);
								}
								finally
								{
									svVm.IsToolbarButtonEnabled = true;
								}
								return result;
							}
							return await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);
						}
						//zavolaj registraciu z tlacidla

						return await EkasaDocumentSaleRegistrationAndPrint(viewModel, saleVoucherToPrint);
					}

					// Non-eKasa printers go through a receipt picker, and the returned result
					// stays the initial not-updated one.
					await viewModel.ShowSaleVoucherPrintReceiptPicker(saleVoucherToPrint);
				}
				catch (Exception ex)
				{
					await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, ex.Message);
				}
			}

			return result;
		}

		/// <summary>
		/// Refuses to print when the server holds a different version. Otherwise it prints,
		/// refreshes the eKasa bindings of a sale voucher view model, and, when printing changed
		/// the document, reconciles it with the server copy.
		/// </summary>
		private static async Task<DocumentPrintProcessingResult<Pohoda.Core.DataModels.Documents.SaleVoucher>> EkasaDocumentSaleRegistrationAndPrint(IViewModel viewModel, Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher)
		{
			if (!await HasLocalEntitySameVersionAsApi(saleVoucher))
			{
				//lokalna/staza verzia neodpoveda verzii na serveri vrat povodny
				return DocumentPrintProcessingResult.NotUpdatedAndIsNotOk(saleVoucher);
			}

			var result = await Mvx.IoCProvider.Resolve<EkasaService>().PrintSaleVoucher(saleVoucher);
			//ak je viewmodel sale voucher, tak notifikuj o zmene ekasy properties
			if (viewModel is SaleVoucherViewModel svVm)
			{
				// Raised right after printing, so the eKasa fields refresh whether or not the
				// later sync succeeds.
				await svVm.SaleVoucherEkasaViewModel.RaiseAllPropertiesChanged();
			}

			if (result.WasDocumentUpdated)
			{
				// Downloading again here shows any eKasa data written to the server since the
				// version check. If the download fails or carries no eKasa data, the local voucher
				// is sent instead.
				var syncDocument = await SyncManager.GetInstance().DownloadItemFromApiAndUpdateSyncStatus<Pohoda.Core.DataModels.Documents.SaleVoucher>(saleVoucher.Guid);
				if (syncDocument?.Data?.Ekasa == null || !syncDocument.IsSuccess)
				{
					//doslo k chybe pri pokuse o stiahnutie posledneho zaznamu zo servra, posli povodny zaznam zo zariadenia na server
					await SynchronizeWithApi(saleVoucher);
					return result;
				}
				// ak vyprodukovana fs uz je inam vytlacena, tak prepis svoj dokument a posli ho naspat na server
				if (syncDocument.Data.Ekasa.IsPrinted())
				{
					//poskladaj poznamku
					syncDocument.Data.InternalNote = GetEkasaPropertiesForInternalNote(saleVoucher, syncDocument.Data);
					// The server copy is kept and sent. Its internal note is replaced, not
					// appended, with the local eKasa values that differ, so the local registration
					// details survive as text.
					await SynchronizeWithApi(syncDocument.Data);
				}
				else
				{
					// ak sa ulozili lokalne data, no server este neviedia o nasej registraci, posli dokument naspat na server
					await SynchronizeWithApi(saleVoucher);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true when the server copy cannot be fetched, so printing still goes ahead
		/// without a connection. Returns false, after an alert, only when ServerModifiedDate or
		/// PhSyncDate differs from the voucher the user sees.
		/// </summary>
		private static async Task<bool> HasLocalEntitySameVersionAsApi(Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher)
		{
			//stiahni si zaznam zo servra
			var syncDocument = await SyncManager.GetInstance().DownloadItemFromApiAndUpdateSyncStatus<Pohoda.Core.DataModels.Documents.SaleVoucher>(saleVoucher.Guid);
			if (syncDocument == null || !syncDocument.IsSuccess)
			{
				//nepodarilo sa stiahnut, alebo zaznam na serveri neexistuje - vytlac aktualny doklad
				return true;
			}

			//porovnaj verzie stiahnuteho dokumentu s tym co uzivatel vidi na karte
			if (!DateTimeOffset.Equals(saleVoucher.ServerModifiedDate, syncDocument.Data.ServerModifiedDate) ||
				 !object.Equals(saleVoucher.PhSyncDate, syncDocument.Data.PhSyncDate))
			{
				await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, SharedStrings.DocumentVersionDoesNotMatchServerVersion);
				//skonci, verzie dokumentov sa nezhoduju
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only a SaleVoucherListViewModel triggers a reload by Guid with items through the
		/// document service; any other view model keeps the voucher passed in.
		/// </summary>
		private static async Task<Pohoda.Core.DataModels.Documents.SaleVoucher> GetSaleVoucher(IViewModel viewModel, Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher)
		{
			if (viewModel is SaleVoucher.SaleVoucherListViewModel)
			{
				var document = await Mvx.IoCProvider.Resolve<IDocumentService<Pohoda.Core.DataModels.Documents.SaleVoucher>>().GetDocumentWithItemsAsync(saleVoucher.Guid);
				return document;
			}
			return saleVoucher;
		}

		/// <summary>
		/// Builds a merge note listing each eKasa value of the source (local) voucher that the
		/// target (server) copy holds differently. Seven of the nine fields are listed only when
		/// the source value is non-empty or non-default; ErrorCode and Status are listed on any
		/// difference. Example: source DocumentUuid "A" against target "B" gives the line "label:
		/// A". With no differing fields, the no-data-lost format is returned.
		/// </summary>
		private static string GetEkasaPropertiesForInternalNote(Pohoda.Core.DataModels.Documents.SaleVoucher sourceSaleVoucher, Pohoda.Core.DataModels.Documents.SaleVoucher targetSaleVoucher)
		{
			var localDateTimeValueConverter = new LocalDateTimeOffsetValueConverter();
			List<string> lines = new List<string>();

			if (!sourceSaleVoucher.Ekasa.DocumentUuid.IsNullOrWhiteSpace() &&
				 targetSaleVoucher.Ekasa.DocumentUuid != sourceSaleVoucher.Ekasa.DocumentUuid)
			{
				lines.Add(SharedStrings.EkasaDocumentUuid + ": " +
				          sourceSaleVoucher.Ekasa.DocumentUuid);
			}

			if (!sourceSaleVoucher.Ekasa.BusinessVerificationCode.IsNullOrWhiteSpace() &&
			    targetSaleVoucher.Ekasa.BusinessVerificationCode != sourceSaleVoucher.Ekasa.BusinessVerificationCode)
			{
				lines.Add(SharedStrings.EkasaBusinessVerificationCode + ": " +
				          sourceSaleVoucher.Ekasa.BusinessVerificationCode);
			}

			if ( !sourceSaleVoucher.Ekasa.DeviceSerialNumber.IsNullOrWhiteSpace() &&
				    targetSaleVoucher.Ekasa.DeviceSerialNumber != sourceSaleVoucher.Ekasa.DeviceSerialNumber)
			{
				lines.Add(SharedStrings.PrinterSerialNumber + ": " +
				          sourceSaleVoucher.Ekasa.DeviceSerialNumber);
			}

			if (sourceSaleVoucher.Ekasa.DeviceType != default(EkasaDeviceTypeEnum) &&
			    targetSaleVoucher.Ekasa.DeviceType != sourceSaleVoucher.Ekasa.DeviceType)
			{
				lines.Add(SharedStrings.EkasaDeviceType + ": " +
				          sourceSaleVoucher.Ekasa.DeviceType);
			}

			if (targetSaleVoucher.Ekasa.ErrorCode != sourceSaleVoucher.Ekasa.ErrorCode)
			{
				lines.Add(SharedStrings.EkasaErrorCode + ": " +
				          sourceSaleVoucher.Ekasa.ErrorCode);
			}

			if (!sourceSaleVoucher.Ekasa.ErrorMessage.IsNullOrWhiteSpace() &&
			    targetSaleVoucher.Ekasa.ErrorMessage != sourceSaleVoucher.Ekasa.ErrorMessage)
			{
				lines.Add(SharedStrings.EkasaPrinterErrorMessage + ": " +
				          sourceSaleVoucher.Ekasa.ErrorMessage);
			}

			if (!sourceSaleVoucher.Ekasa.PrintedByUserFullName.IsNullOrWhiteSpace() &&
			    targetSaleVoucher.Ekasa.PrintedByUserFullName != sourceSaleVoucher.Ekasa.PrintedByUserFullName)
			{
				lines.Add(SharedStrings.EkasaPrintedBy + ": " +
				          sourceSaleVoucher.Ekasa.PrintedByUserFullName);
			}

			if (!sourceSaleVoucher.Ekasa.PrintedDate.IsNullOrMinValue() &&
			    targetSaleVoucher.Ekasa.PrintedDate != sourceSaleVoucher.Ekasa.PrintedDate)
			{
				lines.Add(SharedStrings.EkasaPrintedDate + ": " +
				          sourceSaleVoucher.Ekasa.PrintedDate);
			}

			if (targetSaleVoucher.Ekasa.Status != sourceSaleVoucher.Ekasa.Status)
			{
				lines.Add(SharedStrings.PrintingStatus + ": " +
				          sourceSaleVoucher.Ekasa.Status);
			}

			// The current time is turned into a string through LocalDateTimeOffsetValueConverter
			// with the current culture and is stamped into both note formats.
			var dateTime = localDateTimeValueConverter.Convert(DateTimeOffset.Now, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);

			if (lines.Any())
			{
				// Lines are joined with \n, so each differing property sits on its own line of the
				// note.
				return string.Format(SharedStrings.EkasaDocumentMergeNote, dateTime, string.Join("\n", lines));
			}

			return string.Format(SharedStrings.EkasaDocumentMergeNoteNoDataLost, dateTime);
		}

		/// <summary>
		/// Errors are reported only when the send returns an explicit failure; a null sync result
		/// passes without an alert.
		/// </summary>
		private static async Task SynchronizeWithApi(Pohoda.Core.DataModels.Documents.SaleVoucher saleVoucher)
		{
			saleVoucher.Changed();
			var syncDocument = await SyncManager.GetInstance().SyncSendItem(saleVoucher);
			if (syncDocument?.IsSuccess == false)
			{
				await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.PrintingDocument, syncDocument.ErrorMessage);
			}
		}
	}
}
