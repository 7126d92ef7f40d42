/*
 * Runs the overall synchronization with the server, and the single-entity sends beside it, and
 * exposes their status, message and error as notifying properties. Most agenda steps check Status
 * before they start, then either send local changes or deletes one by one or download server
 * changes in pages of DownloadPageSize, and end by calling CheckCancellation. StopSync sets Status
 * to Stopping and cancels the shared token source, which the steps and page loops check;
 * SynchronizeAsync creates a fresh source for each run. Per-entity sync dates live in the company
 * settings and move only after a download succeeds, so a failed or cancelled step is asked again
 * next time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Plugin.Connectivity;
using Pohoda.Core.Api.CompanyInfo;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.DownloadableEntities;
using Pohoda.Core.Api.DownloadableEntities.ExchangeRateSets;
using Pohoda.Core.Api.DownloadableEntities.PaymentTypes;
using Pohoda.Core.Api.GeneralLists.Clients;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core
{
    /// <summary>
    /// State of the synchronization and the transfers it is made of: local changes and deletes are
    /// sent first, then the deletes and changes made on the server since the last synchronization
    /// date are downloaded, page by page. A date moves only after its download succeeded.
    /// </summary>
    public partial class SyncManager
    {
        /// <summary>
        /// A page shorter than this ends the paging loops. With 1000 changes the server is asked
        /// three times: skip 0 and skip 500 return full pages, so a third request is made, returns
        /// 0 rows and ends the loop.
        /// </summary>
        private const int DownloadPageSize = 500;

        /// <summary>
        /// Entities whose changes the server pages by the last row id instead of take and skip.
        /// </summary>
        private static readonly HashSet<Type> RowIdPaginatedEntityTypes = new HashSet<Type>
        {
            typeof(ItemTemplate),
            typeof(ItemTemplateSellingPrice),
            typeof(ItemTemplateToItemTemplateChildSellingPrice)
        };

        /// <summary>
        /// The server refused the change or delete because of the state of its own copy, so that
        /// copy replaces the local one.
        /// </summary>
        private static readonly ErrorCode[] ShouldDownloadEntityFromApiForErrorCodes =
        {
            ErrorCode.CannotDeleteDeductedAdvanceInvoice,
            ErrorCode.CannotDeleteAdvanceInvoiceWithTaxDocument,
            ErrorCode.CannotDeleteDeductedAdvanceInvoiceTaxDocument,
            ErrorCode.CanNotDeleteEkasaPrintedDocument,
            ErrorCode.CanNotEditEkasaPrintedDocument,
            ErrorCode.CanNotUpdateLiquidationCreatedByPh,
            ErrorCode.CanNotRemoveLiquidationCreatedByCashTransaction,
            ErrorCode.CanNotChangeLiquidationAmountCreatedByCashTransaction,
            ErrorCode.CanNotChangeLiquidationDateCreatedByCashTransaction,
            ErrorCode.IssueSlipCannotBeDeleted
        };

        /// <summary>
        /// Created on first access through Instance and then shared by every caller.
        /// </summary>
        private static SyncManager instance;

        /// <summary>
        /// Replaced at the start of every SynchronizeAsync, so a cancellation from an earlier run
        /// does not stop the next one; StopSync cancels whichever source is current.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// While set, SyncToken returns the cancellable token,
        /// UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished leaves Status alone, and
        /// DoOnServiceWithEntityChangedMessageRaisingEnabled hands out an empty handler unless
        /// DoWithEntityChangedMessageRaisingEnabled is active.
        /// </summary>
        private bool isExecutingOverallSync;
        /// <summary>
        /// Plain booleans set by the Execute...Suppressed methods and cleared by the returned
        /// handler; nested blocks share one flag, so the inner block's end clears it for the outer
        /// block too.
        /// </summary>
        private bool isAlertDialogShowingSuppressed;
        /// <summary>
        /// Passed along in every SyncManagerPropertyChanged message, so subscribers can read it.
        /// </summary>
        private bool isCheckConnectionMessageHandled;
        private bool isPropertyChangedMessageSuppressed;

        /// <summary>
        /// Drives the whole flow: every agenda step does work only while it is InProgress, and
        /// IsBusy counts both InProgress and Stopping.
        /// </summary>
        private SyncStatus status = SyncStatus.NotStarted;
        private string message;
        private SyncErrorTypeEnum errorType;
        private ErrorCode? syncErrorCode;
        private string apiMessage;
        private Exception exception;

        public static SyncManager Instance => instance ?? (instance = new SyncManager());

        public static SyncManager GetInstance() => Instance;

        public SyncStatus Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        public SyncErrorTypeEnum ErrorType
        {
            get => errorType;
            set => SetProperty(ref errorType, value);
        }

        public ErrorCode? SyncErrorCode
        {
            get => syncErrorCode;
            set => SetProperty(ref syncErrorCode, value);
        }

        public string ApiMessage
        {
            get => apiMessage;
            set => SetProperty(ref apiMessage, value);
        }

        public Exception Exception
        {
            get => exception;
            set => SetProperty(ref exception, value);
        }

        /// <summary>
        /// Stopping counts as busy, so a new SynchronizeAsync returns at once until the stopped run
        /// has finished and set Stopped.
        /// </summary>
        public bool IsBusy => Status == SyncStatus.InProgress || Status == SyncStatus.Stopping;

        public bool IsSyncErrorMessageSuppressed { get; private set; }

        /// <summary>
        /// Resolved from the IoC container on every access rather than held in a field.
        /// </summary>
        private IMvxMessenger Messenger => Mvx.IoCProvider.Resolve<IMvxMessenger>();

        private IUserInteractionService UserInteractionService => Mvx.IoCProvider.Resolve<IUserInteractionService>();

        /// <summary>
        /// Optional: null when no performance service is registered, which is why every stopwatch
        /// call below uses ?.
        /// </summary>
        private ISyncPerformanceService SyncPerformanceService =>
            Mvx.IoCProvider.CanResolve<ISyncPerformanceService>() ? Mvx.IoCProvider.Resolve<ISyncPerformanceService>() : null;

        private CompanyInfoApiClient CompanyInfoApiClient => Mvx.IoCProvider.Resolve<CompanyInfoApiClient>();

        /// <summary>
        /// Besides the change event, every property change is published as a message, unless it is
        /// suppressed.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            await base.RaisePropertyChanged(changedArgs);

            // Publishing is skipped when suppressed or when nobody subscribes, but the change
            // event above has already been raised in either case.
            if (isPropertyChangedMessageSuppressed || !Messenger.HasSubscriptionsFor<SyncManagerPropertyChanged>())
            {
                return;
            }

            Messenger.Publish(new SyncManagerPropertyChanged(this, changedArgs.PropertyName, isCheckConnectionMessageHandled));
        }

        /// <summary>
        /// Starts the overall synchronization without waiting for it.
        /// </summary>
        public async void StartSync()
        {
            // async void: completion cannot be awaited, so callers that need to wait call
            // SynchronizeAsync instead.
            await SynchronizeAsync();
        }

        /// <summary>
        /// Runs the overall synchronization; does nothing while another synchronization runs.
        /// </summary>
        public async Task SynchronizeAsync()
        {
            // A second call while a run is InProgress or Stopping returns without touching the
            // token source or the error state of the running one.
            if (IsBusy)
            {
                return;
            }

            // Created before Sync runs, so the token every step reads belongs to this run.
            _tokenSource = new CancellationTokenSource();
            // Errors of the previous run are cleared here and not at its end, so they stay
            // readable until the next run starts.
            ErrorType = SyncErrorTypeEnum.None;
            SyncErrorCode = null;
            ApiMessage = null;
            Exception = null;

            await Sync();

            // A StopSync during the run left Status at Stopping; only after Sync returns is it
            // turned into Stopped, so IsBusy stays true while the steps are still unwinding.
            if (Status == SyncStatus.Stopping)
            {
                Status = SyncStatus.Stopped;
                Message = SharedStrings.SyncStop;
            }
        }

        public void StopSync()
        {
            if (!IsBusy)
            {
                return;
            }

            // Status changes before Cancel so that loops checking Status == InProgress stop even
            // where they do not look at the token.
            Status = SyncStatus.Stopping;
            _tokenSource.Cancel();
        }

        public void UpdateSyncMessageWithSyncDate()
        {
            // With no stored date the start prompt is shown; otherwise the date appears in local
            // time with the "g" short date and time pattern of the current culture.
            var overallSyncDate = SettingsProvider.CompanySettings.GetOverallSyncDate();
            Message = overallSyncDate.HasValue
                ? string.Format(SharedStrings.SyncMessage, overallSyncDate.Value.ToLocalTime().ToString("g"))
                : SharedStrings.SyncStart;
        }

        /// <summary>
        /// Meant for a using block: ShowAlertDialogAsync shows nothing until the action given to
        /// the handler clears the flag again.
        /// </summary>
        public UsingBlockExecutionHandler ExecuteWithAlertDialogSuppressed()
        {
            isAlertDialogShowingSuppressed = true;
            return new UsingBlockExecutionHandler(() => isAlertDialogShowingSuppressed = false);
        }

        /// <summary>
        /// Sets the public IsSyncErrorMessageSuppressed flag for the duration of the block, for
        /// whoever reads that property.
        /// </summary>
        public UsingBlockExecutionHandler ExecuteWithSyncErrorMessageSuppressed()
        {
            IsSyncErrorMessageSuppressed = true;
            return new UsingBlockExecutionHandler(() => IsSyncErrorMessageSuppressed = false);
        }

        /// <summary>
        /// Inside the block RaisePropertyChanged still raises the event but publishes no messenger
        /// message.
        /// </summary>
        public UsingBlockExecutionHandler ExecuteWithPropertyChangedMessageSuppressed()
        {
            isPropertyChangedMessageSuppressed = true;
            return new UsingBlockExecutionHandler(() => isPropertyChangedMessageSuppressed = false);
        }

        /// <summary>
        /// Awaitable counterpart of AsyncSendItem; both go through SyncRecord.
        /// </summary>
        public Task<ApiResponse<T>> SyncSendItem<T>(T item) where T : class, ISyncableEntity, new()
        {
            return SyncRecord(item);
        }

        /// <summary>
        /// Fire and forget: a caller cannot await it.
        /// </summary>
        public async void AsyncSendItem<T>(T item) where T : class, ISyncableEntity, new()
        {
            await SyncRecord(item);
        }

        /// <summary>
        /// Only sends the entity; the caller processes the response.
        /// </summary>
        public async Task<ApiResponse<T>> SendEntityToApi<T>(T item) where T : class, ISyncableEntity, new()
        {
            // An offline send makes no request and returns an error response with ErrorType
            // NoInternetConnection, which callers handle like any failed API response.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return CreateErrorResponseWhenNotConnected<T>();
            }

            // Uses SyncToken, so only sends made during the overall synchronization can be stopped
            // by StopSync.
            return await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>().PutEntity(item, SyncToken);
        }

        public async Task<ApiResponse<ExchangeRateSet>> DownloadLastExchangeRateSetByDate(DateTime exchangeRateSetDate)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return CreateErrorResponseWhenNotConnected<ExchangeRateSet>();
            }

            var response = await Mvx.IoCProvider.Resolve<ExchangeRateSetApiClient>().GetLastExchangeRateSetByDate(exchangeRateSetDate);
            // A failed or empty response stores nothing but is still returned for the caller to
            // inspect.
            if (response.IsSuccess && response.Data != null)
            {
                await Mvx.IoCProvider.Resolve<ExchangeRateSetService>().InsertExchangeRateSetWithChildren(response.Data);
            }

            return response;
        }

        /// <summary>
        /// Sends made outside the overall run get CancellationToken.None and cannot be cancelled;
        /// the agenda steps below pass _tokenSource.Token directly.
        /// </summary>
        private CancellationToken SyncToken => isExecutingOverallSync ? _tokenSource.Token : CancellationToken.None;

        private static ApiResponse<T> CreateErrorResponseWhenNotConnected<T>()
        {
            var response = ApiResponseFactory.CreateError<T>();
            response.ErrorType = SyncErrorTypeEnum.NoInternetConnection;
            response.ErrorMessage = SharedStrings.SyncMessageNotConnected;
            return response;
        }

        /// <summary>
        /// During the overall synchronization the status stays in progress until its end.
        /// </summary>
        private void UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished()
        {
            // A single-record send during the overall run must not set Status to Done, or the step
            // loops, which go on only while InProgress, would stop.
            if (isExecutingOverallSync)
            {
                return;
            }

            Status = SyncStatus.Done;
            Message = SharedStrings.SyncDone;
        }

        private async Task ShowAlertDialogAsync(string title, string alertMessage)
        {
            // While suppression is active the message is dropped, not queued.
            if (isAlertDialogShowingSuppressed)
            {
                return;
            }

            await UserInteractionService.ShowAlertDialogAsync(title, alertMessage);
        }

        /// <summary>
        /// During the overall synchronization no change message is raised per entity; the lists
        /// reload once at its end.
        /// </summary>
        private UsingBlockExecutionHandler DoOnServiceWithEntityChangedMessageRaisingEnabled(IEntityService service)
        {
            // Empty is a handler that does nothing, so the caller's using block works the same
            // either way.
            return isExecutingOverallSync && !isEntityChangedMessageRaisingEnabled ? UsingBlockExecutionHandler.Empty : service.DoWithEntityChangedMessageRaisingEnabled();
        }

        private bool isEntityChangedMessageRaisingEnabled;

        /// <summary>
        /// Inside the block, the records this manager saves raise their change messages even while
        /// the overall synchronization runs.
        /// </summary>
        public UsingBlockExecutionHandler DoWithEntityChangedMessageRaisingEnabled()
        {
            isEntityChangedMessageRaisingEnabled = true;
            return new UsingBlockExecutionHandler(() => isEntityChangedMessageRaisingEnabled = false);
        }

        /// <summary>
        /// The rights are downloaded again only when the response says they changed after the
        /// ones the session holds.
        /// </summary>
        private async Task SynchronizeUserInfoAndHandleUserRightChangeAfterDownloadFromApiWhenNeeded<T>(ApiResponse<T> response)
        {
            // With no session or no rights loaded there is nothing to compare, so nothing is
            // refreshed.
            var rights = App.TryGetSession()?.UserInfo?.UserCompanyRights;
            // Equal dates count as unchanged; only a strictly later date on the response triggers
            // the refresh.
            if (rights == null || response.UserCompanyRightsModifiedDate <= rights.ModifiedDateOfRights)
            {
                return;
            }

            await SynchronizeUserInfoAndHandleUserRightChange();
        }

        /// <summary>
        /// Sends the entity and stores what the server answered: the server's copy on success,
        /// the failed attempt otherwise.
        /// </summary>
        private async Task<ApiResponse<T>> SynchronizeEntityChangesToApi<T>(T item) where T : class, ISyncableEntity, new()
        {
            var response = await SendEntityToApi(item);

            // Both branches only store the outcome; the caller still gets the raw response and
            // decides on retries or error display.
            if (response.IsSuccess)
            {
                await ProcessSuccessfulResponseAfterSentToApi(item, response);
            }
            else
            {
                await ProcessErrorResponseAfterSentToApi(item, response);
            }

            return response;
        }

        /// <summary>
        /// A document that a liquidation refers to is sent first when the server does not have it
        /// yet.
        /// </summary>
        private async Task CheckServerDocument<TDocument>(Guid documentGuid) where TDocument : class, ISyncableEntity, new()
        {
            var document = await Mvx.IoCProvider.Resolve<IEntityService<TDocument>>().GetEntityWithChildrenAsync(documentGuid);
            // Only a document with status NEW is sent; one already synchronized, or missing
            // locally, is left alone, so calling this for every liquidation costs at most a
            // lookup.
            if (document != null && document.SyncStatus == ItemSyncStatus.NEW)
            {
                await SynchronizeEntityChangesToApi(document);
            }
        }

        /// <summary>
        /// The server holds a newer version: its copy replaces the local one, which is backed up.
        /// </summary>
        private async Task<StringInfoOperationResult<ApiResponse<T>>> HandleServerNewerVersion<T>(ApiResponse<T> response, T item) where T : ISyncableEntity, new()
        {
            // RetryRecordSyncAttempts returns an operation result whose Value is the last
            // response; the server copy is stored only when that response succeeded with data, and
            // the result is returned in every case.
            var result = await RetryRecordSyncAttempts(item, response);
            if (result.Value.IsSuccess && result.Value.Data != null)
            {
                await Mvx.IoCProvider.Resolve<IEntityService<T>>().InsertOrUpdateEntityWithChildrenAsync(result.Value.Data);
            }

            return result;
        }

        private async Task SendChanges<T>(string sendingMessage, string countMessage) where T : class, ISyncableEntity, new()
        {
            // Each step keeps this shape: when an earlier step failed or the run is stopping, it
            // does no work but still calls CheckCancellation.
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            // Loaded once up front; records changed locally while the loop runs wait for the next
            // synchronization.
            var items = await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>().LoadChangedEntitiesToSynchronizeAsync(_tokenSource.Token);
            Message = sendingMessage;

            // The loop ends early when Status leaves InProgress or the token is cancelled; the
            // records not yet sent are not touched here and are loaded again next time.
            for (var i = 0; i < items.Count && Status == SyncStatus.InProgress && !_tokenSource.IsCancellationRequested; i++)
            {
                // countMessage gets a one-based index and the total, so the third of ten records
                // formats with 3 and 10.
                Message = string.Format(countMessage, i + 1, items.Count);

                var response = await SynchronizeEntityChangesToApi(items[i]);
                // The response from CheckAndHandleSyncError replaces the original, and only that
                // one decides whether the error path below runs.
                response = (await CheckAndHandleSyncError(response, items[i])).Value;
                if (!response.IsSuccess)
                {
                    await ProcessApiErrorResponse(response, items[i]);
                }

                // Called for every record whatever its outcome, after the error handling above.
                await GetEntityFromApiAfterErrorCode(response);
            }

            // Runs after the loop whether it finished or broke off early.
            CheckCancellation();
        }

        /// <summary>
        /// A delete the server refuses leaves the record marked for deletion, so it is sent again
        /// with the next synchronization.
        /// </summary>
        private async Task SendDeletes<T>(string sendingMessage, string countMessage) where T : class, ISyncableEntity, new()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            var items = await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>().LoadDeletedEntitiesToSynchronizeAsync(_tokenSource.Token);
            Message = sendingMessage;

            for (var i = 0; i < items.Count && Status == SyncStatus.InProgress && !_tokenSource.IsCancellationRequested; i++)
            {
                Message = string.Format(countMessage, i + 1, items.Count);
                // DeleteEntityOnApiAndSaveAsync sends the delete and stores its outcome; the loop
                // goes on to the next record as long as Status stays InProgress and the token is
                // not cancelled.
                await DeleteEntityOnApiAndSaveAsync(items[i]);
            }

            CheckCancellation();
        }

        /// <summary>
        /// Downloads the entities changed on the server since the last synchronization date and
        /// stores them. The date becomes the server time of the first page once all pages are
        /// stored; a failed page leaves it, so the next synchronization asks again.
        /// </summary>
        private async Task DownloadChanges<T>(string downloadMessage) where T : class, ISyncStatusSupport, IGuidSupport, new()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            Message = downloadMessage;
            // The timing covers the whole download including the database writes, and is stopped
            // with the number of rows stored.
            SyncPerformanceService?.StartAgendaSyncPerformanceStopwatch<T>();

            // The same stored date is sent with every page of this run; it changes only after the
            // loop.
            var syncDate = SettingsProvider.CompanySettings.GetSyncDate<T>(EntitySyncTypeEnum.DownloadChangedEntities);
            // Row-id paging is used only for the three types in RowIdPaginatedEntityTypes; all
            // others page by skip.
            var result = RowIdPaginatedEntityTypes.Contains(typeof(T))
                ? await DownloadChangesPagedByRowId<T>(syncDate)
                : await DownloadChangesPagedBySkip<T>(syncDate);

            SyncPerformanceService?.StopAgendaSyncPerformanceStopwatch<T>(result.DownloadedCount);

            // A failed or cancelled download keeps the old date: if page two of three fails, the
            // next run sends the same date again, so rows of page one can come back and pass
            // through the insert-or-update once more.
            if (result.IsSuccess && result.ServerTime.HasValue)
            {
                SettingsProvider.CompanySettings.SetSyncDate<T>(EntitySyncTypeEnum.DownloadChangedEntities, result.ServerTime.Value);
            }

            CheckCancellation();
        }

        /// <summary>
        /// Returns whether all pages were stored, the first page's server time and the number of
        /// rows stored; a failure keeps whatever was stored before it.
        /// </summary>
        private async Task<(bool IsSuccess, DateTimeOffset? ServerTime, int DownloadedCount)> DownloadChangesPagedBySkip<T>(DateTimeOffset? syncDate)
            where T : class, ISyncStatusSupport, IGuidSupport, new()
        {
            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();
            DateTimeOffset? serverTime = null;
            var downloadedCount = 0;

            while (true)
            {
                // Checked before each request, so a stop between pages returns as a failure and
                // the date does not move.
                if (_tokenSource.IsCancellationRequested)
                {
                    return (false, serverTime, downloadedCount);
                }

                SyncPerformanceService?.StartRequestSyncPerformanceStopwatch<T>();
                // The number of rows already stored is the skip: the third request skips 1000.
                var response = await apiClient.GetModifiedEntityList(syncDate, DownloadPageSize, downloadedCount, _tokenSource.Token);
                if (!response.IsSuccess)
                {
                    await ProcessApiErrorResponse(response);
                    return (false, serverTime, downloadedCount);
                }

                // Missing data counts as an empty page, which is shorter than the page size and
                // ends the loop as a success.
                var entities = response.Data ?? new List<T>();
                SyncPerformanceService?.StopRequestSyncPerformanceStopwatch<T>(entities.Count);
                // Only the first page's server time is kept, so the stored date is no later than
                // the moment paging began.
                serverTime = serverTime ?? response.ServerTime;

                await SaveDownloadedEntities(entities);
                downloadedCount += entities.Count;

                // A full page always leads to another request, even when it was the last one with
                // data.
                if (entities.Count < DownloadPageSize)
                {
                    return (true, serverTime, downloadedCount);
                }
            }
        }

        /// <summary>
        /// The last row id stored is kept when a page fails, so the next synchronization goes on
        /// from there; it is cleared once all pages are stored.
        /// </summary>
        private async Task<(bool IsSuccess, DateTimeOffset? ServerTime, int DownloadedCount)> DownloadChangesPagedByRowId<T>(DateTimeOffset? syncDate)
            where T : class, ISyncStatusSupport, IGuidSupport, new()
        {
            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();
            // A row id kept from a failed earlier run makes paging resume after it instead of from
            // the start.
            var lastRowId = SettingsProvider.CompanySettings.GetLastRowId<T>(EntitySyncTypeEnum.DownloadChangedEntities);
            DateTimeOffset? serverTime = null;
            var downloadedCount = 0;

            while (true)
            {
                if (_tokenSource.IsCancellationRequested)
                {
                    return (false, serverTime, downloadedCount);
                }

                SyncPerformanceService?.StartRequestSyncPerformanceStopwatch<T>();
                // The date stays the stored one; the row id moves the window forward page by page.
                var response = await apiClient.GetModifiedEntityListWithRowIdPagination(syncDate, lastRowId, DownloadPageSize, _tokenSource.Token);
                if (!response.IsSuccess)
                {
                    await ProcessApiErrorResponse(response);
                    return (false, serverTime, downloadedCount);
                }

                // Each element wraps the entity in Data and carries its RowId; only the entities
                // are stored.
                var page = response.Data ?? new List<Velsara.Common.Models.Dtos.PaginatedEntityDto<T>>();
                SyncPerformanceService?.StopRequestSyncPerformanceStopwatch<T>(page.Count);
                serverTime = serverTime ?? response.ServerTime;

                await SaveDownloadedEntities(page.Select(x => x.Data).ToList());
                downloadedCount += page.Count;

                if (page.Count > 0)
                {
                    // The last element's row id is stored after every page, so a page failing
                    // later resumes right after the last stored page rather than at the first.
                    lastRowId = page[page.Count - 1].RowId;
                    SettingsProvider.CompanySettings.SetLastRowId<T>(EntitySyncTypeEnum.DownloadChangedEntities, lastRowId.Value);
                }

                if (page.Count < DownloadPageSize)
                {
                    // Cleared only on a complete run, so the next synchronization starts paging
                    // without a row id.
                    SettingsProvider.CompanySettings.ClearLastRowIdKey<T>(EntitySyncTypeEnum.DownloadChangedEntities);
                    return (true, serverTime, downloadedCount);
                }
            }
        }

        private async Task SaveDownloadedEntities<T>(List<T> entities) where T : class, ISyncStatusSupport, IGuidSupport, new()
        {
            // An empty page makes no database call and records no insert timing.
            if (entities.Count == 0)
            {
                return;
            }

            SyncPerformanceService?.StartDbInsertSyncPerformanceStopwatch<T>();
            await Mvx.IoCProvider.Resolve<IDownloadableEntityServiceBase<T>>().InsertOrUpdateEntitiesDownloadedFromApiAsync(entities);
            SyncPerformanceService?.StopDbInsertSyncPerformanceStopwatch<T>(entities.Count);
        }

        /// <summary>
        /// Removes locally what the server deleted since the last date. Nothing is asked before
        /// the entity's changes were downloaded once.
        /// </summary>
        private async Task DownloadDeletes<T>(string downloadMessage) where T : class, ISyncStatusSupport, IGuidSupport, new()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            // A null or minimum changes date means no changes download has completed yet; deletes
            // are skipped, and neither the message nor CheckCancellation runs.
            if (SettingsProvider.CompanySettings.GetSyncDate<T>(EntitySyncTypeEnum.DownloadChangedEntities).IsNullOrMinValue())
            {
                return;
            }

            Message = downloadMessage;
            // Deletes keep their own date, separate from the changes date read above.
            var syncDate = SettingsProvider.CompanySettings.GetSyncDate<T>(EntitySyncTypeEnum.DownloadDeletedEntities);
            var response = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>().GetDeletedEntityList(syncDate, _tokenSource.Token);

            if (response.IsSuccess)
            {
                // Data?.Count > 0 is false for null, so a missing list deletes nothing but still
                // lets the date move.
                if (response.Data?.Count > 0)
                {
                    await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>().DeleteEntitiesBySynchronizationFromApiAsync(response.Data, _tokenSource.Token);
                }

                if (response.ServerTime != null)
                {
                    SettingsProvider.CompanySettings.SetSyncDate<T>(EntitySyncTypeEnum.DownloadDeletedEntities, response.ServerTime.Value);
                }
            }
            else
            {
                // On failure the deletes date stays, so the same window is asked for again next
                // time.
                await ProcessApiErrorResponse(response);
            }

            CheckCancellation();
        }

        /// <summary>
        /// The changed series of one document type; when they would overlap the local ones, the
        /// whole local set is replaced.
        /// </summary>
        private async Task DownloadNumericalSeries<T>(DocumentTypeEnum documentType) where T : NumericalSeriesBase, new()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            Message = SharedStrings.SyncNumericalSeries;
            var numericalSeriesService = Mvx.IoCProvider.Resolve<INumericalSerieService<T>>();
            var syncDate = GetSyncDateForNumericalSeries<T>(documentType, EntitySyncTypeEnum.DownloadChangedEntities);
            var response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<T>>()
                .GetModifiedNumericalSeriesList(documentType, syncDate, _tokenSource.Token);

            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                CheckCancellation();
                return;
            }

            var apiSeriesList = response.Data ?? new List<T>();
            // Overlap is judged against the local series of this document type; when found, the
            // changed list is not stored and ReplaceLocalSeriesWithApiSeries rebuilds the local
            // set on its own.
            if (await CheckIfSomeSeriesOverlapOthers(apiSeriesList, numericalSeriesService, documentType))
            {
                var replaceResult = await ReplaceLocalSeriesWithApiSeries(numericalSeriesService, documentType);
                // A failed replacement returns before the date below is set, so the same changes
                // are asked for again.
                if (!replaceResult.IsOk)
                {
                    await ProcessApiErrorResponse(replaceResult.Value);
                    CheckCancellation();
                    return;
                }
            }
            else
            {
                foreach (var numericalSeries in apiSeriesList)
                {
                    await numericalSeriesService.InsertOrUpdateNumericalSeriesAsync(documentType, numericalSeries);
                }
            }

            // The date moves after the replacement succeeded or the series were stored, using the
            // server time of the changes request.
            if (response.ServerTime != null)
            {
                // ToString("G") passes the enum's name as the per-document-type part of the date.
                SettingsProvider.CompanySettings.SetSyncDate(typeof(T), documentType.ToString("G"), EntitySyncTypeEnum.DownloadChangedEntities, response.ServerTime.Value);
            }

            CheckCancellation();
        }

        /// <summary>
        /// One entity type keeps series of several document types, so the date is kept per
        /// document type.
        /// </summary>
        private DateTimeOffset? GetSyncDateForNumericalSeries<T>(DocumentTypeEnum documentType, EntitySyncTypeEnum entitySyncType)
        {
            return SettingsProvider.CompanySettings.GetSyncDate(typeof(T), documentType.ToString("G"), entitySyncType);
        }

        /// <summary>
        /// Payment types, countries and VAT rates, each downloaded whole when the server changed it
        /// after the local date.
        /// </summary>
        private async Task DownloadGeneralChanges()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            Message = SharedStrings.SyncGeneralLists;
            // One request returns the last change date of every general list; each list is then
            // decided on separately.
            var response = await CompanyInfoApiClient.GetGeneralListLastChangeDates(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                CheckCancellation();
                return;
            }

            // && keeps the order: no download unless needed, and the date and session are updated
            // only when the download and replacement succeeded. A failed list does not stop the
            // next one.
            if (IsDownloadNeeded<GeneralPaymentType>(response.Data.PaymentType)
                && await DownloadAndReplaceAllGeneralListItems<GeneralPaymentType>())
            {
                // The stored date is the server's last change date of the list, not a server time,
                // so the next IsDownloadNeeded compares like with like.
                SetDownloadSyncDate<GeneralPaymentType>(response.Data.PaymentType);
                await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReloadSessionPaymentTypes();
            }

            if (IsDownloadNeeded<Country>(response.Data.Country)
                && await DownloadAndReplaceAllEntities<Country>())
            {
                SetDownloadSyncDate<Country>(response.Data.Country);
                App.Session.Countries = await Mvx.IoCProvider.Resolve<CountryComboItemProvider>().GetCountryComboItems();
            }

            if (IsDownloadNeeded<VatRateItem>(response.Data.VatRate)
                && await DownloadAndReplaceAllGeneralListItems<VatRateItem>())
            {
                SetDownloadSyncDate<VatRateItem>(response.Data.VatRate);
                App.Session.VatRateItems = await Mvx.IoCProvider.Resolve<IVatRateItemService>().GetVatRateItemsAsync();
            }

            CheckCancellation();
        }

        private async Task DownloadPaymentTypeChanges()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            Message = SharedStrings.SyncPaymentTypes;
            // Same pattern as the general lists, for the company payment types, which are replaced
            // as syncable entities.
            var response = await Mvx.IoCProvider.Resolve<PaymentTypeApiClient>().GetLastChangeInfo(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                CheckCancellation();
                return;
            }

            if (IsDownloadNeeded<PaymentType>(response.Data.PaymentType)
                && await DownloadAndReplaceAllSyncableEntities<PaymentType>())
            {
                SetDownloadSyncDate<PaymentType>(response.Data.PaymentType);
                await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReloadSessionPaymentTypes();
            }

            CheckCancellation();
        }

        private async Task DownloadAndReplaceAccountingFormOfPayment(CompanyLastChangeDatesDto lastChangeDates)
        {
            // Takes the last change dates from the caller instead of requesting them.
            if (!IsDownloadNeeded<AccountingFormOfPayment>(lastChangeDates.AccountingFormOfPayment))
            {
                return;
            }

            Message = SharedStrings.SyncAccountingFormOfPaymentDownload;
            if (await DownloadAndReplaceAllSyncableEntities<AccountingFormOfPayment>())
            {
                SetDownloadSyncDate<AccountingFormOfPayment>(lastChangeDates.AccountingFormOfPayment);
                App.Session.AccountingFormOfPayments = await Mvx.IoCProvider.Resolve<AccountingFormOfPaymentService>().GetAllEntitiesAsync();
            }
        }

        private async Task SynchronizeExchangeRateSets()
        {
            if (Status != SyncStatus.InProgress)
            {
                CheckCancellation();
                return;
            }

            Message = SharedStrings.SyncExchangeRateSets;
            var syncDate = SettingsProvider.CompanySettings.GetSyncDate<ExchangeRateSet>(EntitySyncTypeEnum.DownloadChangedEntities);
            var response = await Mvx.IoCProvider.Resolve<ExchangeRateSetApiClient>().GetExchangeRateSets(syncDate, null, _tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                CheckCancellation();
                return;
            }

            if (response.Data?.Count > 0)
            {
                await Mvx.IoCProvider.Resolve<ExchangeRateSetService>().InsertExchangeRateSetsWithChildren(response.Data, _tokenSource.Token);
            }

            // The date moves even when no sets came back, so the next request starts from this
            // server time.
            if (response.ServerTime != null)
            {
                SettingsProvider.CompanySettings.SetSyncDate<ExchangeRateSet>(EntitySyncTypeEnum.DownloadChangedEntities, response.ServerTime.Value);
            }

            CheckCancellation();
        }

        /// <summary>
        /// The first download of the company stores it with its default device settings.
        /// </summary>
        private async Task<bool> InitializeCompanyInfoAndSettings()
        {
            // A failed download has already been reported through ProcessApiErrorResponse; false
            // tells the caller nothing was saved.
            var company = await DownloadCompany();
            if (company == null)
            {
                return false;
            }

            await Mvx.IoCProvider.Resolve<CompanyService>().SaveCompanyAndCreateDefaultSettingsAsync(company);
            return true;
        }

        private async Task<Company> DownloadCompany()
        {
            var response = await CompanyInfoApiClient.GetCompanySettings(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                return null;
            }

            return response.Data;
        }

        /// <summary>
        /// All three download-and-replace helpers fetch the full list; on failure they report the
        /// error and return false with local data untouched, and on success they replace
        /// everything.
        /// </summary>
        private async Task<bool> DownloadAndReplaceAllSyncableEntities<T>() where T : DataMemberWithGuid, ISyncableEntity, new()
        {
            var response = await Mvx.IoCProvider.Resolve<IDownloadableEntityApiClient<T>>().GetAllEntityList(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                return false;
            }

            await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>().ReplaceAllEntitiesWhenDownloadedFromApiAsync(response.Data, _tokenSource.Token);
            return true;
        }

        private async Task<bool> DownloadAndReplaceAllEntities<T>() where T : DataMemberWithGuid, new()
        {
            var response = await Mvx.IoCProvider.Resolve<IDownloadableEntityApiClient<T>>().GetAllEntityList(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                return false;
            }

            await Mvx.IoCProvider.Resolve<IEntityService<T>>().ReplaceAllEntitiesAsync(response.Data, _tokenSource.Token);
            return true;
        }

        private async Task<bool> DownloadAndReplaceAllGeneralListItems<T>() where T : GeneralListItem
        {
            var response = await Mvx.IoCProvider.Resolve<IGeneralListApiClient<T>>().GetAllEntityList(_tokenSource.Token);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                return false;
            }

            await Mvx.IoCProvider.Resolve<IGeneralListItemService<T>>().ReplaceAllAsync(response.Data, _tokenSource.Token);
            return true;
        }

        /// <summary>
        /// Never downloaded, or changed on the server after the local date.
        /// </summary>
        private static bool IsDownloadNeeded<T>(DateTimeOffset? apiLastChangeDate)
        {
            var syncDate = SettingsProvider.CompanySettings.GetSyncDate<T>(EntitySyncTypeEnum.DownloadChangedEntities);
            // A null local date always downloads. Otherwise the lifted comparison is true only
            // when the server date is later: a local date equal to the server's skips, and a null
            // server date never triggers a download.
            return syncDate == null || syncDate < apiLastChangeDate;
        }

        private static void SetDownloadSyncDate<T>(DateTimeOffset? apiLastChangeDate)
        {
            // A null server date leaves the stored date unchanged, so a list never dated before is
            // downloaded again next time.
            if (apiLastChangeDate.HasValue)
            {
                SettingsProvider.CompanySettings.SetSyncDate<T>(EntitySyncTypeEnum.DownloadChangedEntities, apiLastChangeDate.Value);
            }
        }
    }
}
