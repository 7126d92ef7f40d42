/*
 * Runs one complete synchronization of the active company with the backend, as a single ordered
 * sequence inside Sync. It checks the connection and login, refreshes user info, the company list,
 * company changes and license info. It then pushes local changes and deletes, applies server
 * deletes, refreshes numerical series, and downloads reference data, documents, liquidations and
 * record counts. Status and Message are shared properties updated along the way, and Status is
 * read again at several points to decide whether to go on. Most document types are handled only
 * when their feature flag is on, and some depend on the locale.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.SimpleAudioPlayer;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.Api.UserAccount.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using IDeviceDisplayService = Pohoda.Core.Services.DeviceDisplay.IDeviceDisplayService;

namespace Pohoda.Core
{
	/// <summary>
	/// Sync manager takes care of application data synchronization with backend Pohoda services.
	/// Most of the user information exchange is happening behind the scenes without user noticing it.
	/// Whole sync process can take up couple of seconds and minutes depending on amount of data to synchronize.
	/// Sync manager handles whole synchronization routine.
	/// <br>
	/// <br> It takes care of downloading and pushing of changed records on client side as well as deleting those records that were deleted on the client side.
	/// Sync also downloads changes done to reference database. In a positive case, local database object is updated, or deleted with incoming object from backend Pohoda services.
	/// </summary>
	public partial class SyncManager : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// Synchronizes all data for active company.
		/// This includes following:
		/// - sends all created, changed and deleted documents and registered entities to Pohoda services
		/// - downloads all resources like company settings, selling price lists, prices, payment types, storages, ...
		/// - downloads documents and obligations including merged and liquidated changes
		/// - updates registration numbers
		/// - updates license info for active company
		/// </summary>
		/// <returns></returns>
		public async Task Sync()
		{
			// The null-conditional call makes timing optional. With no performance service set,
			// nothing is measured and the sync runs the same way.
			SyncPerformanceService?.StartOverallSyncPerformanceStopwatch();

			// The flag is raised before the try, so the finally block clears it whether the sync
			// ends normally, returns early, is cancelled or fails.
			isExecutingOverallSync = true;

			try
			{
				// From here on, Status is the shared progress signal. The finally block turns a
				// Status still left at InProgress into Failed, so an early return that sets no
				// failure value of its own ends as Failed.
				Status = SyncStatus.InProgress;
				Message = SharedStrings.SyncVerfiyConnection;

				// When the connection check fails, the method returns at once. Unless the check
				// itself changed Status, the finally block then reports Failed.
				if (!CheckConnection())
				{
					return;
				}

				// verify login presence
				Message = SharedStrings.SyncVerfiyAuthentication;
				// A login request is made only when the session holds no login code. It reuses the
				// stored login and password, so an existing code skips this round trip entirely.
				if (string.IsNullOrWhiteSpace(App.Session.UserAuthInfo.LoginCode))
				{
					var loginResult = await Mvx.IoCProvider.Resolve<UserAccountApiClient>().Login(App.Session.UserAuthInfo.Login, App.Session.UserAuthInfo.Password);
					if (!loginResult.IsSuccess)
					{
						// FailedAuth is set before the branches so that, after the return below,
						// the finally block keeps it instead of turning it into Failed.
						Status = SyncStatus.FailedAuth;
						// Data can be null on a failed result, so the error type is read
						// null-conditionally. A null Data never matches here and falls through to
						// the other branches.
						if (loginResult.Data?.ErrorType == LoginResponseErrorTypeEnum.TwoFactorAuthenticationRequired)
						{
							Message = SharedStrings.AuthenticationRequirement;
							await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.TwoFactorAuthenticationEnabledLoginRequired);
							await App.RedirectToLoginPage(false);
						}
						else if (loginResult.ApiErrorCode.In(ErrorCode.UserNotFound))
						{
							Message = loginResult.ErrorMessage;
							await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, loginResult.ErrorMessage);
							// Unlike the two-factor branch, this one passes true to the redirect,
							// as does the FailedCompanyAuth case further down. The API error
							// message is used both as the status message and as the alert text.
							await App.RedirectToLoginPage(true);
						}
						else
						{
							// Gathers every detail the failed result carries into one string for
							// the error log. The G format writes each enum by its name. The
							// null-conditionals let a missing Data or Exception produce empty text
							// in the interpolation instead of throwing.
							var errorMessage = $"Error type: {loginResult.ErrorType:G}, API error code: {loginResult.ApiErrorCode:G}, Error message:{loginResult.ErrorMessage}, " +
							$"Login error type: {loginResult.Data?.ErrorType}, Login error message: {loginResult.Data?.Message}, " +
							$"Exception message: {loginResult.Exception?.Message}, Exception stack trace: {loginResult.Exception?.StackTrace}";
							LogProvider.ErrorLog.LogError(LoggedError.Create(@"Unexpected error occured at the beginning of sync when logging in.", "SyncManager.Sync").WithAdditionalData(errorMessage));
							Message = SharedStrings.SyncUnexpectedError;
							// This branch shows an alert but does not redirect. When the result
							// has no error message, the generic sync error text is shown instead.
							await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, loginResult.ErrorMessage ?? SharedStrings.SyncUnexpectedError);
						}

						// All three login failure branches end here, so no later sync step runs
						// after a failed login.
						return;
					}
				}

				// for optimal time to next sync - create time now - request will be send after a bit
				var currentTime = DateTimeOffset.UtcNow;

				// get up-to-date user info
				if (Status == SyncStatus.InProgress)
				{
					// The message is replaced only while Status is still InProgress, so a status
					// set by an earlier step keeps its own message. The same pattern is used
					// before the company list request.
					Message = SharedStrings.SyncUserInfo;
				}

				// A false result ends the sync here. If Status is still InProgress at that point,
				// the finally block turns it into Failed.
				if (!await SynchronizeUserInfoAndHandleUserRightChange())
				{
					return;
				}

				// The screen is kept on only from this point onward. Every exit from the method,
				// including the earlier returns, passes through the finally block that switches it
				// off again.
				Mvx.IoCProvider.Resolve<IDeviceDisplayService>().KeepScreenOn = true;

				// get up-to-date company list
				if (Status == SyncStatus.InProgress)
				{
					Message = SharedStrings.SyncCompanyList;
				}

				var getUserCompanyListResult = await Mvx.IoCProvider.Resolve<UserAccountApiClient>().GetUserCompanyList();
				// An unsupported app version stops the sync before any data is exchanged: the
				// event is logged, the user is alerted and sent to the login page. Status is left
				// at InProgress, so the finally block reports Failed.
				if (getUserCompanyListResult.HasApiErrorWithCode(ErrorCode.NotSupportedAppVersion))
				{
					LogProvider.EventLog.LogEventNotSupportedAppVersion();
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SyncError, SharedStrings.NotSupportedVersionInfoMessage);
					await App.RedirectToLoginPage(false);
					return;
				}

				var companyList = getUserCompanyListResult.Data;
				// When the result carries no data, SetCompanyList is not called and the stored
				// list stays as it was. Otherwise the list is replaced by one holding only each
				// company's Guid and name.
				if (companyList != null)
				{
					var persistentCompanyList = companyList.Select(r => new CompanyListItemInfo() { Guid = r.Guid, Name = r.CompanyName }).ToList();
					SettingsProvider.UserSettings.SetCompanyList(persistentCompanyList);
				}

				// download company changes
				await DownloadCompanyChanges();

				// Status is read again after the awaited user info, company list and company
				// change steps. A FailedAuth or FailedCompanyAuth value present here shows an
				// alert, redirects and stops the sync, and each keeps its failure status through
				// the finally block.
				if (Status == SyncStatus.FailedAuth)
				{
					// Message may be null at this point, so an empty string is passed to the alert
					// instead.
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SyncError, Message ?? "");
					await App.RedirectToLoginPage(false);
					return;
				}
				if (Status == SyncStatus.FailedCompanyAuth)
				{
					// Only the company case appends the retry hint to the message and redirects
					// with true. The user-level FailedAuth case above redirects with false.
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SyncError, Message + "\n\n" + SharedStrings.RetryLoggingIntoCompany);
					await App.RedirectToLoginPage(true);
					return;
				}

				// load licence info
				Message = SharedStrings.SyncVerifyingLicense;
				// License info is refreshed only after both auth checks pass, and before any local
				// change is sent.
				await Mvx.IoCProvider.Resolve<Licencing.LicenceService>().UpdateLicenseInfoFromApi(true);

				// send changes (entities)
				await SendChanges<BusinessPartner>(SharedStrings.SyncAddressbookSending, SharedStrings.SyncBPSend);
				// Local changes are pushed in a fixed order: business partners, delivery addresses
				// and item templates first, then documents, then liquidations. Every document type
				// other than issued invoices is sent only when its feature flag is on. Issued
				// invoices and their liquidations are sent on every sync.
				await SendChanges<DeliveryAddress>(SharedStrings.SyncDeliveryAddressSending, SharedStrings.SyncBPSend);
				await SendChanges<ItemTemplate>(SharedStrings.SyncItemTemplateSending, SharedStrings.SyncCountedItemTemplateSending);
				await SendChanges<IssuedInvoice>(SharedStrings.SyncIssuedInvoiceSending, SharedStrings.SyncFVSend);

				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					// With the corrective tax document feature on, the Slovak locale sends credit
					// notes and debit notes as two separate types. Any other locale sends the
					// single corrective tax document type. The send, delete and numerical series
					// steps all test IsSlovak for this split.
					if (ApplicationLocale.IsSlovak)
					{
						await SendChanges<IssuedInvoiceCreditNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSend);
						await SendChanges<IssuedInvoiceDebitNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSend);
					}
					else
					{
						await SendChanges<IssuedInvoiceCorrectiveTaxDocument>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSend);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await SendChanges<ReceivedInvoice>(SharedStrings.SyncReceivedInvoiceSending, SharedStrings.SyncReceivedInvoiceDocumentSend);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await SendChanges<AdvanceInvoice>(SharedStrings.SyncIssuedAdvanceInvoiceSending, SharedStrings.SyncZFSend);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await SendChanges<AdvanceInvoiceTaxDocument>(SharedStrings.SyncIssuedAdvanceInvoiceTaxDocumentSending, SharedStrings.SyncAdvanceInvoiceTaxDocumentSend);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported)
				{
					// Receipt and expense cash transactions are sent as separate types under
					// separate flags. Either can be on without the other.
					await SendChanges<ReceiptCashTransaction>(SharedStrings.SyncCashTransactionSending, SharedStrings.SyncPDSend);
				}
				if (AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					await SendChanges<ExpenseCashTransaction>(SharedStrings.SyncCashTransactionSending, SharedStrings.SyncPDSend);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await SendChanges<SaleVoucher>(SharedStrings.SyncSaleVoucherSending, SharedStrings.SyncProdejkySend);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await SendChanges<ReceivedOrder>(SharedStrings.SyncReceivedOrderSending, SharedStrings.SyncReceivedOrderSendingWithCount);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await SendChanges<IssueSlip>(SharedStrings.SyncIssueSlipSending, SharedStrings.SyncIssueSlipSendingWithCount);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await SendChanges<IssuedOffer>(SharedStrings.SyncIssuedOfferSending, SharedStrings.SyncIssuedOfferSendingWithCount);
				}

				// Liquidations are sent only after every document type. The issued invoice one is
				// unconditional, while the received and advance invoice ones use the same flags as
				// their documents.
				await SendChanges<IssuedInvoiceLiquidation>(SharedStrings.SyncIssuedInvoiceLiquidationSending, SharedStrings.SyncLFVSend);

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await SendChanges<ReceivedInvoiceLiquidation>(SharedStrings.SyncReceivedInvoiceLiquidationSending, SharedStrings.SyncReceivedInvoiceDocumentSend);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await SendChanges<AdvanceInvoiceLiquidation>(SharedStrings.SyncIssuedAdvanceInvoiceLiquidationSending, SharedStrings.SyncLZFSend);
				}

				// send deleted items
				await SendDeletes<IssuedInvoice>(SharedStrings.SyncDeletedIssuedInvoiceSending, SharedStrings.SyncFVDelete);

				// Deletes are sent only after all changes, starting with issued invoices just
				// above. The document types then follow the same flags and locale split as the
				// sends.
				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					if (ApplicationLocale.IsSlovak)
					{
						await SendDeletes<IssuedInvoiceCreditNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSend);
						await SendDeletes<IssuedInvoiceDebitNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentSend);
					}
					else
					{
						await SendDeletes<IssuedInvoiceCorrectiveTaxDocument>(SharedStrings.SyncDeletedIssuedInvoiceCorrectiveTaxDocumentSending, SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentDelete);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await SendDeletes<ReceivedInvoice>(SharedStrings.SyncDeletedReceivedInvoiceSending, SharedStrings.SyncReceivedInvoiceDelete);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await SendDeletes<AdvanceInvoice>(SharedStrings.SyncDeletedIssuedAdvanceInvoiceSending, SharedStrings.SyncZFDelete);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await SendDeletes<AdvanceInvoiceTaxDocument>(SharedStrings.SyncDeletedIssuedAdvanceInvoiceTaxDocumentSending, SharedStrings.SyncAdvanceInvoiceTaxDocumentDelete);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported)
				{
					await SendDeletes<ReceiptCashTransaction>(SharedStrings.SyncDeletedCashTransactionSending, SharedStrings.SyncPDDelete);
				}
				if (AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					await SendDeletes<ExpenseCashTransaction>(SharedStrings.SyncDeletedCashTransactionSending, SharedStrings.SyncPDDelete);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await SendDeletes<SaleVoucher>(SharedStrings.SyncDeletedSaleVoucherSending, SharedStrings.SyncProdejkyDelete);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await SendDeletes<ReceivedOrder>(SharedStrings.SyncDeletedReceivedOrderSending, SharedStrings.SyncDeletedReceivedOrderSendingWithCount);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await SendDeletes<IssueSlip>(SharedStrings.SyncDeletedIssueSlipSending, SharedStrings.SyncDeletedIssueSlipSendingWithCount);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await SendDeletes<IssuedOffer>(SharedStrings.SyncDeletedIssuedOfferSending, SharedStrings.SyncDeletedIssuedOfferSendingWithCount);
				}

				// Liquidation deletes follow the document deletes. Business partner and item
				// template deletes are the last ones sent, after every document and liquidation
				// delete.
				await SendDeletes<IssuedInvoiceLiquidation>(SharedStrings.SyncDeletedIssuedInvoiceLiquidationSending, SharedStrings.SyncLFVDelete);

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await SendDeletes<ReceivedInvoiceLiquidation>(SharedStrings.SyncDeletedReceivedInvoiceLiquidationSending, SharedStrings.SyncDeletedReceivedInvoiceLiquidationDeletes);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await SendDeletes<AdvanceInvoiceLiquidation>(SharedStrings.SyncDeletedIssuedAdvanceInvoiceLiquidationSending, SharedStrings.SyncLZFDelete);
				}
				await SendDeletes<BusinessPartner>(SharedStrings.SyncDeletedBusinessPartnesSending, SharedStrings.SyncBPDelete);
				await SendDeletes<ItemTemplate>(SharedStrings.SyncDeletedItemTemplatesSending, SharedStrings.SyncItemTemplateDelete);

				// download references deletes
				await DownloadDeletes<BusinessPartner>(SharedStrings.SyncBPDeleteDownload);
				// Server-side deletes are applied only after all local sends and deletes have gone
				// out. Reference data comes first, then documents, then liquidations.
				await DownloadDeletes<DeliveryAddress>(SharedStrings.SyncBPDeliveryDeleteDownload);
				await DownloadDeletes<RegistrationNumber>(SharedStrings.SyncRegistrationNumberDeleteDownload);
				await DownloadDeletes<ItemTemplate>(SharedStrings.SyncItemTemplateDeleteDownload);
				await DownloadDeletes<SellingPrice>(SharedStrings.SyncSellingPriceDeleteDownload);
				await DownloadDeletes<Storage>(SharedStrings.SyncStorageDeleteDownload);
				await DownloadDeletes<DocumentTemplate>(SharedStrings.SyncDeletedDocumentTemplateDownload);
				await DownloadDeletes<IssuedInvoice>(SharedStrings.SyncFVDeleteDownload);

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadDeletes<ReceivedInvoice>(SharedStrings.SyncDeleteReceivedInvoiceDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadDeletes<AdvanceInvoice>(SharedStrings.SyncZFDeleteDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await DownloadDeletes<AdvanceInvoiceTaxDocument>(SharedStrings.SyncAdvanceInvoiceTaxDocumentDeleteDownload);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported || AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					// Server deletes for cash transactions are downloaded through one shared
					// CashTransaction type, in a single call made when either the receipt or the
					// expense flag is on. The change download later in the sequence works the same
					// way.
					await DownloadDeletes<CashTransaction<CashTransactionItem>>(SharedStrings.SyncPDDeleteDownload);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await DownloadDeletes<SaleVoucher>(SharedStrings.SyncProdejkyDeleteDownload);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await DownloadDeletes<ReceivedOrder>(SharedStrings.SyncDeletedReceivedOrderDownload);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await DownloadDeletes<IssueSlip>(SharedStrings.SyncDeletedIssueSlipDownload);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await DownloadDeletes<IssuedOffer>(SharedStrings.SyncDeletedIssuedOfferDownload);
				}

				await DownloadDeletes<IssuedInvoiceLiquidation>(SharedStrings.SyncLFVDeleteDownload);

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadDeletes<ReceivedInvoiceLiquidation>(SharedStrings.SyncDeleteReceivedInvoiceDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadDeletes<AdvanceInvoiceLiquidation>(SharedStrings.SyncZFDeleteDownload);
				}

				// Deleted IssuedInvoice NumericalSeries
				await DownloadDeletedNumericalSerie<IssuedInvoiceNumericalSerie>(DocumentTypeEnum.IssuedInvoice);

				// Deleted numerical series are downloaded before changed ones, for each type in
				// the same flag and locale order. For example, with only the advance invoice flag
				// on, beyond issued invoices, just the issued invoice and advance invoice series
				// are handled.
				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					if (ApplicationLocale.IsSlovak)
					{
						await DownloadDeletedNumericalSerie<IssuedInvoiceCreditNoteNumericalSerie>(DocumentTypeEnum.IssuedInvoiceCreditNote);
						await DownloadDeletedNumericalSerie<IssuedInvoiceDebitNoteNumericalSerie>(DocumentTypeEnum.IssuedInvoiceDebitNote);
					}
					else
					{
						await DownloadDeletedNumericalSerie<IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>(DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadDeletedNumericalSerie<ReceivedInvoiceNumericalSerie>(DocumentTypeEnum.ReceivedInvoice);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadDeletedNumericalSerie<AdvanceInvoiceNumericalSerie>(DocumentTypeEnum.AdvanceInvoice);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await DownloadDeletedNumericalSerie<AdvanceInvoiceTaxDocumentNumericalSerie>(DocumentTypeEnum.AdvanceInvoiceTaxDocument);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported)
				{
					await DownloadDeletedNumericalSerie<ReceiptCashTransactionNumericalSerie>(DocumentTypeEnum.ReceiptCashTransaction);
				}
				if (AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					await DownloadDeletedNumericalSerie<ExpenseCashTransactionNumericalSerie>(DocumentTypeEnum.ExpenseCashTransaction);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await DownloadDeletedNumericalSerie<SaleVoucherNumericalSerie>(DocumentTypeEnum.SaleVoucher);
					// The sale voucher series type is used for three document types. Only the
					// DocumentTypeEnum argument tells these three calls apart, and the
					// changed-series step below repeats the same three calls.
					await DownloadDeletedNumericalSerie<SaleVoucherNumericalSerie>(DocumentTypeEnum.MoneyCompensationCashTransaction);
					await DownloadDeletedNumericalSerie<SaleVoucherNumericalSerie>(DocumentTypeEnum.MoneyCompensationExpenseCashTransaction);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await DownloadDeletedNumericalSerie<ReceivedOrderNumericalSeries>(DocumentTypeEnum.ReceivedOrder);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await DownloadDeletedNumericalSerie<IssueSlipNumericalSeries>(DocumentTypeEnum.IssueSlip);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await DownloadDeletedNumericalSerie<IssuedOfferNumericalSeries>(DocumentTypeEnum.IssuedOffer);
				}

				// Changed NumericalSeries
				await DownloadNumericalSeries<IssuedInvoiceNumericalSerie>(DocumentTypeEnum.IssuedInvoice);

				// Changed series follow the deletes, with the same flags and the same IsSlovak
				// split for corrective tax documents.
				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					if (ApplicationLocale.IsSlovak)
					{
						await DownloadNumericalSeries<IssuedInvoiceCreditNoteNumericalSerie>(DocumentTypeEnum.IssuedInvoiceCreditNote);
						await DownloadNumericalSeries<IssuedInvoiceDebitNoteNumericalSerie>(DocumentTypeEnum.IssuedInvoiceDebitNote);
					}
					else
					{
						await DownloadNumericalSeries<IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>(DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadNumericalSeries<ReceivedInvoiceNumericalSerie>(DocumentTypeEnum.ReceivedInvoice);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadNumericalSeries<AdvanceInvoiceNumericalSerie>(DocumentTypeEnum.AdvanceInvoice);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await DownloadNumericalSeries<AdvanceInvoiceTaxDocumentNumericalSerie>(DocumentTypeEnum.AdvanceInvoiceTaxDocument);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported)
				{
					await DownloadNumericalSeries<ReceiptCashTransactionNumericalSerie>(DocumentTypeEnum.ReceiptCashTransaction);
				}
				if (AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					await DownloadNumericalSeries<ExpenseCashTransactionNumericalSerie>(DocumentTypeEnum.ExpenseCashTransaction);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await DownloadNumericalSeries<SaleVoucherNumericalSerie>(DocumentTypeEnum.SaleVoucher);
					await DownloadNumericalSeries<SaleVoucherNumericalSerie>(DocumentTypeEnum.MoneyCompensationCashTransaction);
					await DownloadNumericalSeries<SaleVoucherNumericalSerie>(DocumentTypeEnum.MoneyCompensationExpenseCashTransaction);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await DownloadNumericalSeries<ReceivedOrderNumericalSeries>(DocumentTypeEnum.ReceivedOrder);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await DownloadNumericalSeries<IssueSlipNumericalSeries>(DocumentTypeEnum.IssueSlip);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await DownloadNumericalSeries<IssuedOfferNumericalSeries>(DocumentTypeEnum.IssuedOffer);
				}

				// download remaining company resources (which are basically needed for documents to be properly loaded)
				await DownloadGeneralChanges();
				await DownloadPaymentTypeChanges();
				// Selling prices are downloaded here, after general changes and payment types. The
				// session's basic selling price is reloaded on the next line, so the reload
				// happens after these changes are stored.
				await DownloadChanges<SellingPrice>(SharedStrings.SyncSellingPriceDownload);

				// update basic selling price
				await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReloadSessionBasicSellingPrice();

				// Business partners, delivery addresses, document templates and storages are
				// downloaded before item templates and documents. Reference data reached from
				// those records is therefore already stored when they arrive.
				await DownloadChanges<BusinessPartner>(SharedStrings.SyncBPDownload);
				await DownloadChanges<DeliveryAddress>(SharedStrings.SyncBPDeliveryDownload);
				await DownloadChanges<DocumentTemplate>(SharedStrings.SyncDocumentTemplateDownload);
				await DownloadChanges<Storage>(SharedStrings.SyncStorageDownload);

				// update session storages with negative allowed quantity - we need to update this even when backend won't send any new changes,
				// as user can change negative quantity settings on storage when he/she is logged into app
				var sessionStoragesWithNegativeQuantityAllowed = await Mvx.IoCProvider.Resolve<StorageService>().GetStorageNegativeStockQuantityAllowedAsync(_tokenSource.Token);
				// The query runs after the Storage download above, so it covers the storages just
				// received. If cancelling the shared token makes the call throw
				// OperationCanceledException, the catch below ends the sync as Stopped.
				App.Session.StorageWithAllowedNegativeStockQuantityList = sessionStoragesWithNegativeQuantityAllowed;

				await DownloadChanges<ItemTemplate>(SharedStrings.SyncItemTemplateDownload);
				await DownloadChanges<RegistrationNumber>(SharedStrings.SyncRegistrationNumberDownload);
				await DownloadChanges<ItemTemplateSellingPrice>(SharedStrings.SyncSellingPriceDownload);
				// Three of these downloads reuse the same selling price message, so the status
				// text alone does not show which of them is running.
				await DownloadChanges<ItemTemplateToItemTemplateChildSellingPrice>(SharedStrings.SyncSellingPriceDownload);

				var itemTemplateService = Mvx.IoCProvider.Resolve<ItemTemplateService>();
				// The cleanup runs after the item template download, so templates received in this
				// sync are included. The same service instance is reused for the quantity
				// recompute later.
				await itemTemplateService.DeleteItemTemplatesWithStoragePathFilledAndWarehouseDivisionGuidNotFilledAsync(_tokenSource.Token);

				await DownloadChanges<IssuedInvoice>(SharedStrings.SyncFVDownload);
				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					// This download branch tests IsCzech. The Czech locale downloads the single
					// corrective tax document type, and any other locale downloads credit and
					// debit notes separately. The liquidation downloads below use the same test.
					if (ApplicationLocale.IsCzech)
					{
						await DownloadChanges<IssuedInvoiceCorrectiveTaxDocument>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentDownload);
					}
					else
					{
						await DownloadChanges<IssuedInvoiceCreditNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentDownload);
						await DownloadChanges<IssuedInvoiceDebitNote>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentDownload);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadChanges<ReceivedInvoice>(SharedStrings.SyncReceivedInvoiceDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadChanges<AdvanceInvoice>(SharedStrings.SyncZFDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
				{
					await DownloadChanges<AdvanceInvoiceTaxDocument>(SharedStrings.SyncAdvanceInvoiceTaxDocumentDownload);
				}
				if (AppFeatureDetection.IsReceiptCashTransactionSupported || AppFeatureDetection.IsExpenseCashTransactionSupported)
				{
					await DownloadChanges<CashTransaction<CashTransactionItem>>(SharedStrings.SyncPDDownload);
				}
				if (AppFeatureDetection.IsSaleVoucherSupported)
				{
					await DownloadChanges<SaleVoucher>(SharedStrings.SyncProjdekyDownload);
				}
				if (AppFeatureDetection.IsReceivedOrderSupported)
				{
					await DownloadChanges<ReceivedOrder>(SharedStrings.SyncReceivedOrderDownload);
				}
				if (AppFeatureDetection.IsIssueSlipSupported)
				{
					await DownloadChanges<IssueSlip>(SharedStrings.SyncIssueSlipDownload);
				}
				if (AppFeatureDetection.IsIssuedOfferSupported)
				{
					await DownloadChanges<IssuedOffer>(SharedStrings.SyncIssuedOfferDownload);
				}

				var generalDocumentService = Mvx.IoCProvider.Resolve<GeneralDocumentService>();
				// The cleanup is placed after every document download, so it works on the full set
				// of documents stored in this sync.
				await generalDocumentService.DeleteDocumentItemsWithoutBindingToDocumentAsync();

				// Quantities are recomputed only after the documents are downloaded and the
				// unbound items are removed, so documents received in this sync are counted.
				await itemTemplateService.RecomputeItemTemplateAvailableQuantitiesAsync();

				// Liquidation downloads come last among the data, after every document type they
				// can refer to.
				await DownloadChanges<IssuedInvoiceLiquidation>(SharedStrings.SyncLFVDownload);
				if (AppFeatureDetection.IsIssuedInvoiceCorrectiveTaxDocumentSupported)
				{
					if (ApplicationLocale.IsCzech)
					{
						await DownloadChanges<IssuedInvoiceCorrectiveTaxDocumentLiquidation>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentLiquidationDownload);
					}
					else
					{
						await DownloadChanges<IssuedInvoiceCreditNoteLiquidation>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentLiquidationDownload);
						await DownloadChanges<IssuedInvoiceDebitNoteLiquidation>(SharedStrings.SyncIssuedInvoiceCorrectiveTaxDocumentLiquidationDownload);
					}
				}

				if (AppFeatureDetection.IsReceivedInvoiceSupported)
				{
					await DownloadChanges<ReceivedInvoiceLiquidation>(SharedStrings.SyncReceivedInvoiceLiquidationDownload);
				}
				if (AppFeatureDetection.IsAdvanceInvoiceSupported)
				{
					await DownloadChanges<AdvanceInvoiceLiquidation>(SharedStrings.SyncLZFDownload);
				}

				// update records counts (if needed)
				await DownloadRecordCountsByAgenda();

				// A Status that is no longer InProgress after all the steps means a step reported
				// a problem. In that case the method stops without saving the sync date or marking
				// Done, and the finally block leaves that status as it is.
				if (Status != SyncStatus.InProgress)
				{
					return;
				}
				// The saved time is the one captured before the user info request, not the finish
				// time. For example, a sync that starts at 10:00:00 and finishes at 10:03 records
				// 10:00:00.
				SettingsProvider.CompanySettings.SetOverallSyncDate(currentTime);
				// The message shows that start time in local time with the culture's short date
				// and time pattern. For example, 08:30 UTC on a device at UTC+2 appears as 10:30.
				Message = string.Format(SharedStrings.SyncMessage, currentTime.ToLocalTime().ToString("g"));
				Status = SyncStatus.Done;

				// The reload message is published only when some subscriber listens for it.
				if (Messenger.HasSubscriptionsFor<ReloadItemsMessage>())
				{
					Messenger.Publish(new ReloadItemsMessage(this));
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation ends the sync as Stopped rather than Failed, and nothing is logged.
				Status = SyncStatus.Stopped;
				Message = SharedStrings.SyncStop;
			}
			catch (Exception exception)
			{
				// Any other exception is stored in the Exception property, marks the sync Failed
				// and is logged with a fixed tag. The sync date is not saved, because the save at
				// the end of the try block was never reached.
				Exception = exception;
				Status = SyncStatus.Failed;
				Message = SharedStrings.SyncErrorOccurred;
				LogProvider.ErrorLog.LogError(LoggedError.Create(exception, "SyncManager.Sync_unexpected_exception_catch"));
			}
			finally
			{
				// This runs on every exit path, including the early returns, so the screen setting
				// and the overall-sync flag are restored.
				Mvx.IoCProvider.Resolve<IDeviceDisplayService>().KeepScreenOn = false;
				isExecutingOverallSync = false;

				// A path that left Status at InProgress ends as Failed here, as the
				// unsupported-version return does. Done, Stopped, Failed and the two auth failures
				// pass through unchanged.
				if (Status == SyncStatus.InProgress)
				{
					Status = SyncStatus.Failed;
				}
			}

			// This is reached only when the try block runs to its end or an exception is caught.
			// Every return inside the try leaves the method before this stop call.
			SyncPerformanceService?.StopOverallSyncPerformanceStopwatch();
		}
	}
}
