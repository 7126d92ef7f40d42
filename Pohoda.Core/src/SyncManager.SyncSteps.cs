/*
 * These are the individual synchronization steps of the partial SyncManager class. Each step
 * resolves an API client or entity service from the MvvmCross IoC container, stores what the
 * server returns, and reports progress through the shared Status, Message and ErrorType
 * properties. Most steps return early unless Status is InProgress, and they end with
 * CheckCancellation. Once ProcessApiErrorResponse or a cancellation moves Status away from
 * InProgress, the later steps that check it do nothing. The numerical-series helpers download
 * deletions, push next document numbers, detect overlapping validity ranges and replace local
 * series with server copies. DownloadCompanyChanges compares server last-change dates with locally
 * stored sync dates and downloads only the agendas that are out of date.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using ServiceStack;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Plugin.Connectivity;
using Polly;
using Pohoda.Core.Api.CompanyInfo;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Licencing;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Activity = Pohoda.Core.DataModels.Activity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core
{
	public partial class SyncManager : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// Returns null without calling the server when the offline licence check reports a valid
		/// licence, so callers must handle a null result. Otherwise a failed response is logged and
		/// returned without storing anything. A successful response is stored through
		/// AgendaRecordCountService and then returned.
		/// </summary>
		public async Task<ApiResponse<RecordCountsByAgendaDto>> DownloadRecordCountsByAgenda()
		{
			var licenceService = Mvx.IoCProvider.Resolve<LicenceService>();

			// A valid offline licence short-circuits here, so record counts are fetched only when
			// this check does not report a valid licence.
			if (licenceService.CheckLicenseOffline().IsLicenceValid)
			{
				return null;
			}

			var response = await Mvx.IoCProvider.Resolve<CompanyInfoApiClient>().GetCompanyRecordCountsByAgendaAsync(CancellationToken.None);

			if (!response.IsSuccess)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create("Error when downloading record counts by agenda: " + response.ErrorMessage, "SyncManager.DownloadRecordCountsByAgenda"));
				return response;
			}

			await Mvx.IoCProvider.Resolve<AgendaRecordCountService>().InsertOrUpdateRecordCountsByAgendaAsync(response.Data, CancellationToken.None);

			return response;
		}

		/// <summary>
		/// Returns false after alerting the user and redirecting to login when the request fails.
		/// Otherwise it stores the fresh user and rights and returns true.
		/// </summary>
		private async Task<bool> SynchronizeUserInfoAndHandleUserRightChange()
		{
			var response = await Mvx.IoCProvider.Resolve<UserAccountApiClient>().GetCurrentUserWithRights(CancellationToken.None);

			if (!response.IsSuccess)
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SyncError, response.ErrorMessage ?? "");
				// The flag passed to the redirect is true only when the server reported
				// CompanyNotFound.
				await App.RedirectToLoginPage(response.ApiErrorCode.In(ErrorCode.CompanyNotFound));
				return false;
			}

			var userInfoService = Mvx.IoCProvider.Resolve<UserInfoService>();
			// Read before the insert below, so this still holds the previously stored user and
			// rights for the comparison at the end.
			var originalUserInfo = await userInfoService.GetUserInfoWithRightsAsync(App.Session.UserGuid, App.Session.CompanyGuid);

			if (response.Data is not null)
			{
				await userInfoService.InsertOrUpdateUserInfoWithRightsAsync(response.Data, App.Session.CompanyGuid);
				App.Session.UserInfo = response.Data;
			}

			// Runs even when the server returned no data, in which case null is passed as the new
			// user info and nothing was stored.
			await CheckAndHandleUserRightChange(originalUserInfo, response.Data);
			return true;
		}

		/// <summary>
		/// On a lost connection it records the failure in the shared state and returns false, so
		/// the caller must stop the sync itself.
		/// </summary>
		private bool CheckConnection()
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				return true;
			}

			ErrorType = Constants.SyncErrorTypeEnum.NoInternetConnection;
			Message = SharedStrings.SyncMessageNotConnected;
			Status = SyncStatus.Failed;
			return false;
		}

		/// <summary>
		/// Only changes state when a token source exists and cancellation was requested. It does
		/// not throw, so steps stop only by checking Status afterwards.
		/// </summary>
		private void CheckCancellation()
		{
			if (_tokenSource != null && _tokenSource.IsCancellationRequested)
			{
				Status = SyncStatus.Stopped;
				Message = SharedStrings.SyncStop;
			}
		}

		/// <summary>
		/// Copies the error details into the shared properties, then maps the API error code to a
		/// Status and sometimes a more specific Message. Returns true only for InvoiceNotFound and
		/// OrderHasAlreadyBeenFinished, the two codes handled by deleting the local source entity.
		/// </summary>
		private async Task<bool> ProcessApiErrorResponse(ApiResponse response, ISyncableEntity sourceEntity = null)
		{
			var isCheckFullyExecuted = false;
			ErrorType = response.ErrorType;
			Message = SharedStrings.SyncFailed;
			SyncErrorCode = response.ApiErrorCode;
			ApiMessage = response.ErrorMessage;

			switch (response.ApiErrorCode)
			{
				case ErrorCode.COMPANY_INACTIVE:
					Status = SyncStatus.FailedAuth;
					break;
				case ErrorCode.CompanyNotFound:
					Message = SharedStrings.CompanyNotFoundYouWillBeAutomaticallyLoggedOut;
					Status = SyncStatus.FailedCompanyAuth;
					break;
				case ErrorCode.Unauthorized:
					Message = SharedStrings.CurrentAuthenticationExpiredYouWillBeLoggedOut;
					Status = SyncStatus.FailedAuth;
					break;
				case ErrorCode.UserNotFound:
					Status = SyncStatus.FailedAuth;
					Message = SharedStrings.UserNotFound;
					break;
				// Status is left untouched here, so a sync that was InProgress stays InProgress
				// and can continue. The local record is deleted only when the source entity is an
				// IssuedInvoiceLiquidation.
				case ErrorCode.InvoiceNotFound:
					isCheckFullyExecuted = true;

					if (sourceEntity != null && sourceEntity is IssuedInvoiceLiquidation)
					{
						await Mvx.IoCProvider.Resolve<IssuedInvoiceLiquidationService>().DeleteEntityAsync(sourceEntity.Guid);

						// Publishes only when something listens, so no message is created for an
						// empty audience.
						if (Messenger.HasSubscriptionsFor<ItemChangedMessage<ISyncableEntity>>())
						{
							Messenger.Publish(new ItemChangedMessage<ISyncableEntity>(this, ItemActionEnum.DELETE, sourceEntity));
						}
					}

					break;
				// The sync is marked as successfully finished, but response.IsSuccess is forced to
				// false so the caller does not process the response as normal data. Any non-null
				// source entity is then deleted through IssuedInvoiceService.
				case ErrorCode.OrderHasAlreadyBeenFinished:
					UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();
					response.IsSuccess = false;

					isCheckFullyExecuted = true;

					if (sourceEntity != null)
					{
						await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().DeleteEntityAsync(sourceEntity.Guid);

						if (Messenger.HasSubscriptionsFor<ItemChangedMessage<ISyncableEntity>>())
						{
							Messenger.Publish(new ItemChangedMessage<ISyncableEntity>(this, ItemActionEnum.DELETE, sourceEntity));
						}
					}
					break;
				// Every unlisted code, including a missing one, ends the sync as Failed.
				default:
					Status = SyncStatus.Failed;
					break;
			}

			return isCheckFullyExecuted;
		}

		/// <summary>
		/// Removes locally the numerical series that the server reports as deleted since the last
		/// run.
		/// </summary>
		private async Task DownloadDeletedNumericalSerie<T>(DocumentTypeEnum documentType) where T : NumericalSeriesBase, new()
		{
			if (Status != SyncStatus.InProgress)
			{
				CheckCancellation();
				return;
			}

			// If changed series of this type were never downloaded, there is nothing local to
			// delete, so the step is skipped.
			if (GetSyncDateForNumericalSeries<T>(documentType, EntitySyncTypeEnum.DownloadChangedEntities).IsNullOrMinValue())
			{
				return;
			}

			var syncDate = SettingsProvider.CompanySettings.GetSyncDate<T>(EntitySyncTypeEnum.DownloadDeletedEntities);

			var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<T>>()
				.GetDeletedNumericalSeriesList(documentType, syncDate, CancellationToken.None);

			// The deleted-entities sync date advances only on success and only when the server
			// sent its time. A failed run therefore retries from the same date next time.
			if (response.IsSuccess)
			{
				await Mvx.IoCProvider.Resolve<INumericalSerieService<T>>().DeleteNumericalSeriesAsync(response.Data);

				if (response.ServerTime != null)
				{
					SettingsProvider.CompanySettings.SetSyncDate<T>(EntitySyncTypeEnum.DownloadDeletedEntities, (DateTimeOffset)response.ServerTime);
				}
			}
			else
			{
				await ProcessApiErrorResponse(response);
			}

			CheckCancellation();
		}

		/// <summary>
		/// Sends the series so the server updates its next document number, then stores the
		/// server's returned copy locally under the given document type.
		/// </summary>
		private async Task SendNumericalSerie<T>(DocumentTypeEnum documentType, T ns, DateTime? date = null) where T : NumericalSeriesBase
		{
			if (Status != SyncStatus.InProgress)
			{
				CheckCancellation();
				return;
			}

			var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<T>>()
				.UpdateNumericalSeriesNextDocumentNumber(ns, date, CancellationToken.None);

			if (response.IsSuccess)
			{
				await Mvx.IoCProvider.Resolve<INumericalSerieService<T>>()
					.InsertOrUpdateNumericalSeriesAsync(documentType, response.Data);
			}
			else
			{
				await ProcessApiErrorResponse(response);
			}

			CheckCancellation();
		}

		/// <summary>
		/// First checks server series against local ones, then local series against each other. The
		/// || short-circuits, so the second check runs only when the first finds no overlap. A
		/// server series is never flagged against its own local copy because pairs with equal
		/// NsDocumentGuid are skipped.
		/// </summary>
		private async Task<bool> CheckIfSomeSeriesOverlapOthers<TNumericalSeries>(List<TNumericalSeries> apiSeriesList, INumericalSerieService<TNumericalSeries> numericalSeriesService, DocumentTypeEnum documentType)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			var localSeries = await numericalSeriesService.GetAllEntitiesAsync(documentType);

			return IsSeriesOverlap(apiSeriesList, localSeries) || IsSeriesOverlap(localSeries, localSeries);
		}

		/// <summary>
		/// A series never matches itself, so any count above zero means it overlaps at least one
		/// other series. The first list is passed twice to check local series against each other.
		/// </summary>
		private bool IsSeriesOverlap<TNumericalSeries>(List<TNumericalSeries> firstSeriesList, List<TNumericalSeries> secondSeriesList)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			return firstSeriesList.Any(firstSeries => secondSeriesList
				.Count(secondSeries => IsSeriesOverlap(firstSeries, secondSeries)) > 0);
		}


		/// <summary>
		/// Two series overlap only when they are different series on the same cash register with
		/// intersecting validity ranges. The ranges are treated as half-open. For example, one
		/// valid 1 Jan to 1 Feb and another valid 1 Feb to 1 Mar do not overlap, because the first
		/// check below returns false. Each overlapping pair found is logged before returning true.
		/// </summary>
		private bool IsSeriesOverlap<TNumericalSeries>(TNumericalSeries firstSeries, TNumericalSeries secondSeries)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			if (firstSeries.NsDocumentGuid == secondSeries.NsDocumentGuid)
			{
				return false;
			}

			if (firstSeries.ValidFrom >= secondSeries.ValidTo)
			{
				// Starts at or after the other's end, so there is no intersection.
				return false;
			}
			
			if (firstSeries.ValidTo <= secondSeries.ValidFrom)
			{
				// Ends at or before the other's start, so there is no intersection.
				return false;
			}

			if (firstSeries.CashRegisterGuid != secondSeries.CashRegisterGuid)
			{
				// Series on different cash registers never conflict, even when their dates
				// intersect.
				return false;
			}

			var seriesText =
				$"'{firstSeries.NsDocumentGuid}' '{firstSeries.ValidFrom}' - '{firstSeries.ValidTo}', " +
				$"'{secondSeries.NsDocumentGuid}' '{secondSeries.ValidFrom}' - '{secondSeries.ValidTo}'";

			LogProvider.ErrorLog.LogError(LoggedError
				.Create("Synchronization : Some numerical series overlap already existing.", $" {nameof(SyncManager)}.{nameof(IsSeriesOverlap)}")
				.WithAdditionalData(seriesText));

			return true;
		}

		/// <summary>
		/// Downloads every series of the document type, since a null date means no lower bound.
		/// Local series are then replaced wholesale. A failed request returns an error result that
		/// carries the response, and nothing local is touched.
		/// </summary>
		private async Task<CommonOperationResult<ApiResponse<List<TNumericalSeries>>>> ReplaceLocalSeriesWithApiSeries<TNumericalSeries>(INumericalSerieService<TNumericalSeries> numericalSeriesService, DocumentTypeEnum documentType)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>()
				.GetModifiedNumericalSeriesList(documentType, null, token: CancellationToken.None);

			if (!response.IsSuccess)
			{
				return CommonOperationResult.ErrorWithValue(response.ErrorMessage, response);
			}

			var localSeries = await numericalSeriesService.GetAllEntitiesAsync(documentType);

			foreach (var apiSeries in response.Data)
			{
				// Matches the server series to its local copy by NsDocumentGuid. A server series
				// with no local copy is inserted as received.
				var localSeriaSeria = localSeries.FirstOrDefault(x => x.NsDocumentGuid == apiSeries.NsDocumentGuid);

				// When the local copy has issued more numbers, its counters win. For example, if
				// the local order is 12 and the server order is 10, the stored series gets order
				// 12 with the local suffix and document number. With equal orders the server
				// values are kept.
				if (localSeriaSeria == null ||
					localSeriaSeria.DocumentNumberOrder <= apiSeries.DocumentNumberOrder)
				{
					continue;
				}

				apiSeries.DocumentNumberOrder = localSeriaSeria.DocumentNumberOrder;
				apiSeries.SuffixNumber = localSeriaSeria.SuffixNumber;
				apiSeries.DocumentNumber = localSeriaSeria.DocumentNumber;
			}

			await numericalSeriesService.DeleteAllNumericalSeriesAndInsertNewOnesAsync(response.Data, documentType);

			return CommonOperationResult.OkWithValue(response);
		}

		/// <summary>
		/// Does nothing unless Status is InProgress. If the company is missing locally, it is first
		/// initialized and reloaded, and that counts as the company's first sync. Each agenda is
		/// then downloaded only when its local sync date is null or older than the server's
		/// last-change date.
		/// </summary>
		private async Task DownloadCompanyChanges()
		{
			var isCompanyFirstSync = false;

			if (this.Status == SyncStatus.InProgress)
			{
				var companyGuid = App.Session.CompanyGuid;

				var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(companyGuid, this._tokenSource.Token);

				if (company is null)
				{
					this.Message = SharedStrings.SyncCompanyDownload;
					var result = await this.InitializeCompanyInfoAndSettings();

					if (result)
					{
						company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(companyGuid, this._tokenSource.Token);
						isCompanyFirstSync = true;
					}
					else
					{
						// Initialization failed, so the method returns here without reaching the
						// final cancellation check.
						return;
					}

				}

				var wasChanges = false;

				var response = await CompanyInfoApiClient.GetCompanyLastChangeDates(CancellationToken.None);
				if (response.IsSuccess)
				{
					// The pattern below repeats for each agenda. With a local date of 1 March and
					// a server date of 5 March, the agenda is downloaded. If the server date is
					// null and the local date is set, the lifted < comparison is false, so the
					// agenda is skipped. The sync date is stored only after a successful download,
					// and the session list is reloaded from the local store.
					var bankAccountSyncDate = SettingsProvider.CompanySettings.GetSyncDate<BankAccount>(EntitySyncTypeEnum.DownloadChangedEntities);
					var bankAccountApiLastChangeDate = response.Data.BankAccount;
					if (bankAccountSyncDate == null || bankAccountSyncDate < bankAccountApiLastChangeDate)
					{
						Message = SharedStrings.SyncBankAccountDownload;
						if (await DownloadAndReplaceAllSyncableEntities<BankAccount>())
						{
							if (bankAccountApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate<BankAccount>(EntitySyncTypeEnum.DownloadChangedEntities, bankAccountApiLastChangeDate.Value);
							}

							App.Session.BankAccounts = new ObservableCollection<BankAccount>(
								await Mvx.IoCProvider.Resolve<BankAccountService>().GetOrderedBankAccountListAsync());
						}
					}

					var cashRegisterSyncDate = SettingsProvider.CompanySettings.GetSyncDate<CashRegister>(EntitySyncTypeEnum.DownloadChangedEntities);
					var cashRegisterApiLastChangeDate = response.Data.CashRegister;
					if (cashRegisterSyncDate == null || cashRegisterSyncDate < cashRegisterApiLastChangeDate)
					{
						Message = SharedStrings.SyncCashRegisterDownload;
						if (await DownloadAndReplaceAllSyncableEntities<CashRegister>())
						{
							if (cashRegisterApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate<CashRegister>(EntitySyncTypeEnum.DownloadChangedEntities, cashRegisterApiLastChangeDate.Value);
							}

							App.Session.CashRegisters = new ObservableCollection<CashRegister>(
								await Mvx.IoCProvider.Resolve<CashRegisterService>().GetOrderedCashRegisterListAsync());
						}
					}

					var centreSyncDate = SettingsProvider.CompanySettings.GetSyncDate<Centre>(EntitySyncTypeEnum.DownloadChangedEntities);
					var centreApiLastChangeDate = response.Data.Centre;
					if (centreSyncDate == null || centreSyncDate < centreApiLastChangeDate)
					{
						Message = SharedStrings.SyncCentreDownload;
						if (await DownloadAndReplaceAllSyncableEntities<Centre>())
						{
							if (centreApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate<Centre>(EntitySyncTypeEnum.DownloadChangedEntities, centreApiLastChangeDate.Value);
							}

							App.Session.Centres = await Mvx.IoCProvider.Resolve<CentreService>().GetOrderedCentreListAsync();
						}
					}

					// Accounting forms of payment and exchange rate sets are handled by their own
					// steps and are called here without a date check.
					await DownloadAndReplaceAccountingFormOfPayment(response.Data);

					var activitySyncDate = SettingsProvider.CompanySettings.GetSyncDate<Activity>(EntitySyncTypeEnum.DownloadChangedEntities);
					var activityApiLastChangeDate = response.Data.Activity;
					if (activitySyncDate == null || activitySyncDate < activityApiLastChangeDate)
					{
						Message = SharedStrings.SyncActivityDownload;
						if (await DownloadAndReplaceAllSyncableEntities<Activity>())
						{
							if (activityApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate<Activity>(EntitySyncTypeEnum.DownloadChangedEntities, activityApiLastChangeDate.Value);
							}

							App.Session.Activities = await Mvx.IoCProvider.Resolve<ActivityService>().GetOrderedActivityListAsync();
						}
					}

					await SynchronizeExchangeRateSets();

					var currencySyncDate = SettingsProvider.CompanySettings.GetSyncDate<Currency>(EntitySyncTypeEnum.DownloadChangedEntities);
					var currencyApiLastChangeDate = response.Data.Currency;
					if (currencySyncDate == null || currencySyncDate < currencyApiLastChangeDate)
					{
						Message = SharedStrings.SyncCurrencyListDownload;
						if (await DownloadAndReplaceAllEntities<Currency>())
						{
							if (currencyApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate<Currency>(EntitySyncTypeEnum.DownloadChangedEntities, currencyApiLastChangeDate.Value);
							}

							App.Session.Currencies = await Mvx.IoCProvider.Resolve<CurrencyService>().GetOrderedCurrencyList();
							App.Session.HomeCurrency = App.Session.Currencies.Find(x => x.Code == SharedStrings.DefaultCurrencyCode);
						}
					}

					var companySettingsSyncDate = SettingsProvider.CompanySettings.GetSyncDate(CommonDataSyncTypeEnum.CompanySettings);
					var companySettingsApiLastChangeDate = response.Data.Settings;
					if (companySettingsSyncDate == null || companySettingsSyncDate < companySettingsApiLastChangeDate)
					{
						// Keeps the stored record so its logo, stamp and device settings id can be
						// carried onto the downloaded company that replaces it.
						var originalCompany = company;

						Message = SharedStrings.SyncCompanyDownload;

						var downloadedCompany = await DownloadCompany();

						if (downloadedCompany != null)
						{
							if (companySettingsApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate(CommonDataSyncTypeEnum.CompanySettings, companySettingsApiLastChangeDate.Value);
							}
							downloadedCompany.Logo = originalCompany.Logo;
							downloadedCompany.LogoFileType = originalCompany.LogoFileType;
							downloadedCompany.Stamp = originalCompany.Stamp;
							downloadedCompany.StampFileType = originalCompany.StampFileType;
							downloadedCompany.DeviceSettingsId = originalCompany.DeviceSettingsId;
							wasChanges = true;
							company = downloadedCompany;
						}
					}

					var companyLogoSyncDate = SettingsProvider.CompanySettings.GetSyncDate(CommonDataSyncTypeEnum.CompanyLogo);
					var companyLogoApiLastChangeDate = response.Data.Logo;
					if (companyLogoSyncDate == null || companyLogoSyncDate < companyLogoApiLastChangeDate)
					{
						// Settings are processed before the logo and stamp, so a newly downloaded
						// logo or stamp overwrites the values just carried over from the stored
						// company.
						var logoResponse = await CompanyInfoApiClient.GetCompanyLogo(this._tokenSource.Token);
						if (logoResponse.IsSuccess)
						{
							if (companyLogoApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate(CommonDataSyncTypeEnum.CompanyLogo, companyLogoApiLastChangeDate.Value);
							}
							company.Logo = logoResponse.Data;
							wasChanges = true;
						}
					}

					var companyStampSyncDate = SettingsProvider.CompanySettings.GetSyncDate(CommonDataSyncTypeEnum.CompanyStamp);
					var companyStampApiLastChangeDate = response.Data.Stamp;
					if (companyStampSyncDate == null || companyStampSyncDate < companyStampApiLastChangeDate)
					{
						var logoResponse = await CompanyInfoApiClient.GetCompanyStamp(this._tokenSource.Token);
						if (logoResponse.IsSuccess)
						{
							if (companyStampApiLastChangeDate.HasValue)
							{
								SettingsProvider.CompanySettings.SetSyncDate(CommonDataSyncTypeEnum.CompanyStamp, companyStampApiLastChangeDate.Value);
							}
							company.Stamp = logoResponse.Data;
							wasChanges = true;
						}
					}

                    // All company changes are saved in one write, and only when at least one part
                    // was actually downloaded.
                    if (wasChanges)
                    {
						// Captured before the session is updated, so the payer type can be
						// compared after the save.
						var oldPayerType = App.Session.Company.PayerType;

						await Mvx.IoCProvider.Resolve<CompanyService>().InsertOrUpdateEntityAsync(company, _tokenSource.Token);

						// On the company's first sync, the whole in-memory session is initialized
						// instead of only replacing the company object.
						if (isCompanyFirstSync)
						{
							await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().InitializeCompanyMemorySession(App.Session.UserGuid, companyGuid, false);
						}
						else
						{
							App.Session.Company = company;
						}

						// Subscribers are told about a payer type change only when it actually
						// differs.
						if (oldPayerType != App.Session.Company.PayerType)
						{
							Messenger.Publish(new PayerTypeChangedMessage(App.Session.Company.PayerType));
						}
                    }
				}
				else
				{
					// Without the last-change dates nothing can be compared, so no agenda is
					// downloaded.
					await ProcessApiErrorResponse(response);
				}
			}

			// Runs whether or not the step did any work, so a cancellation requested during the
			// downloads is reflected in Status.
			CheckCancellation();
		}
	}
}
