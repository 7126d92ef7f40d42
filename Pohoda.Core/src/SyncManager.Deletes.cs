/*
 * Deletes syncable entities and keeps local state consistent afterwards: it removes records
 * locally or through the API, rolls a document's numerical-series counter back after a delete,
 * re-downloads an entity when the API answers with certain error codes, and reacts to changes in
 * the user's rights. SyncDeleteItem is the entry point. A record that was never uploaded is
 * handled locally. Otherwise the work goes through DeleteEntityOnApiAndSaveAsync and
 * DeleteEntityOnApiAsync. Both paths end in GetEntityFromApiAfterErrorCode. Services are resolved
 * from Mvx.IoCProvider on each call, and the shared IsBusy, isExecutingOverallSync, Status,
 * Message and ApiMessage members decide whether user-facing status and alerts are produced.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Velsara.Common.Extensions;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;

namespace Pohoda.Core
{
    public partial class SyncManager : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Picks the generic overload from the runtime document type so the right item and series
        /// types are used. The credit and debit notes share IssuedInvoiceCorrectiveTaxDocumentItem
        /// as their item type. A type not listed here is only logged and the delete carries on.
        /// </summary>
        private async Task CheckAndDecreaseNumericalSeries(IDocument item)
        {
            if (item is IssuedInvoice issuedInvoice)
            {
                await CheckAndDecreaseNumericalSeries<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceNumericalSerie>(issuedInvoice);
            }
            else if (item is IssuedInvoiceCorrectiveTaxDocument issuedInvoiceCorrectiveTaxDocument)
            {
                await CheckAndDecreaseNumericalSeries<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>(issuedInvoiceCorrectiveTaxDocument);
            }
            else if (item is IssuedInvoiceCreditNote issuedInvoiceCreditNote)
            {
                await CheckAndDecreaseNumericalSeries<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteNumericalSerie>(issuedInvoiceCreditNote);
            }
            else if (item is IssuedInvoiceDebitNote issuedInvoiceDebitNote)
            {
                await CheckAndDecreaseNumericalSeries<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteNumericalSerie>(issuedInvoiceDebitNote);
            }
            else if (item is AdvanceInvoice advanceInvoice)
            {
                await CheckAndDecreaseNumericalSeries<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceNumericalSerie>(advanceInvoice);
            }
            else if (item is AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument)
            {
                await CheckAndDecreaseNumericalSeries<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentNumericalSerie>(advanceInvoiceTaxDocument);
            }
            else if (item is ReceiptCashTransaction receiptCashTransaction)
            {
                await CheckAndDecreaseNumericalSeries<ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionNumericalSerie>(receiptCashTransaction);
            }
            else if (item is ExpenseCashTransaction expenseCashTransaction)
            {
                await CheckAndDecreaseNumericalSeries<ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionNumericalSerie>(expenseCashTransaction);
            }
            else if (item is SaleVoucher saleVoucher)
            {
                await CheckAndDecreaseNumericalSeries<SaleVoucher, SaleVoucherItem, SaleVoucherNumericalSerie>(saleVoucher);
            }
            else if (item is ReceivedOrder receivedOrder)
            {
                await CheckAndDecreaseNumericalSeries<ReceivedOrder, ReceivedOrderItem, ReceivedOrderNumericalSeries>(receivedOrder);
            }
            else if (item is IssueSlip issueSlip)
            {
                await CheckAndDecreaseNumericalSeries<IssueSlip, IssueSlipItem, IssueSlipNumericalSeries>(issueSlip);
            }
            else if (item is IssuedOffer issuedOffer)
            {
                await CheckAndDecreaseNumericalSeries<IssuedOffer, IssuedOfferItem, IssuedOfferNumericalSeries>(issuedOffer);
            }
            else if (item is ReceivedInvoice receivedInvoice)
            {
                await CheckAndDecreaseNumericalSeries<ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceNumericalSerie>(receivedInvoice);
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Attempt to decrease the numerical series for unknown type of document: " + item.GetType().Name,
                    nameof(SyncManager) + "." + nameof(CheckAndDecreaseNumericalSeries)));
            }
        }

        /// <summary>
        /// Takes the date and number from the document itself. A cash register Guid is passed only
        /// for ICashTransaction documents; for every other type it stays null when the series is
        /// looked up.
        /// </summary>
        private async Task CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem, TNumericalSeries>(TDocument item)
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
            where TNumericalSeries : NumericalSeriesBase
        {
            Guid? numericalSerieCashRegisterGuid = default(Guid?);

            if (item is ICashTransaction cashTransaction)
            {
                numericalSerieCashRegisterGuid = cashTransaction.CashRegisterGuid;
            }

            await CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem, TNumericalSeries>(item, item.Date, item.DocumentNumber, numericalSerieCashRegisterGuid);
        }

        /// <summary>
        /// Moves an offline series counter back so the number of a deleted document can be reused.
        /// It resolves the series for the document's type, date and register. The document's number
        /// must match the series' shape before anything changes. The next order is then worked out
        /// from the last remaining document in the series, saved locally and sent to the API.
        /// </summary>
        private async Task CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem, TNumericalSeries>(TDocument item, DateTime documentDate, string documentDocumentNumber, Guid? nsCashRegisterGuid)
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
            where TNumericalSeries : NumericalSeriesBase
        {
            var numericalSerieService = Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>();
            var serie = await numericalSerieService.FindNumericalSerieAsync(item.DocumentType, documentDate, nsCashRegisterGuid);

            // Returns when no series is found (null != false) or when the series is online, so
            // only series with IsOnline == false are adjusted here.
            if (serie?.IsOnline != false)
            {
                return;
            }

            // A length mismatch means the document was not numbered by this series' current
            // format. For example, a 7-character document number against a 6-character series
            // number is left alone.
            if (serie.DocumentNumber.Length != documentDocumentNumber.Length)
            {
                return;
            }

            // The document number must begin with the series prefix followed by the suffix part,
            // otherwise the counter is not touched.
            if (!documentDocumentNumber.StartsWith(serie.PrefixNumber + serie.SuffixNumberWithoutDocumentNumberOrder))
            {
                return;
            }

            // MinimalDocumentNumber is the fallback when no other document remains in the series.
            var nextDocumentNumber = serie.MinimalDocumentNumber;

            var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
            // The deleted item's Guid is passed along with the series definition to find the last
            // remaining document.
            var lastDocumentForSerie = await documentService.GetLastDocumentByNumericalSeriesDefinitionAsync<TNumericalSeries>(serie, item.Guid);

            if (lastDocumentForSerie != null)
            {
                // Reads the trailing DocumentNumberOrderLength characters as the order. For
                // example, with a length of 4 and a last number ending in "0041", this parses 41,
                // the next order becomes 42, and Math.Max keeps 42 over a minimum of 1.
                // Non-numeric digits abort without changing the series.
                if (!int.TryParse(lastDocumentForSerie.DocumentNumber.Substring(lastDocumentForSerie.DocumentNumber.Length - serie.DocumentNumberOrderLength,
                    serie.DocumentNumberOrderLength), out var existingOrder))
                {
                    return;
                }

                existingOrder += 1;
                nextDocumentNumber = Math.Max(nextDocumentNumber, existingOrder);
            }

            // The counter and ModifiedDate are saved locally before the series is sent to the API.
            serie.DocumentNumberOrder = nextDocumentNumber;
            serie.ModifiedDate = DateTimeOffset.UtcNow;

            await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().InsertOrUpdateNumericalSeriesAsync(item.DocumentType, serie);
            await SendNumericalSerie(item.DocumentType, serie);
        }

        /// <summary>
        /// Returns null when a sync is already running, when a standalone delete finds no
        /// connection, on cancellation, or on any other exception (which is logged). IsSyncing
        /// stays set for the whole call and is reset in finally, whatever the outcome.
        /// </summary>
        public async Task<ApiResponse> SyncDeleteItem<T>(T item) where T : class, ISyncableEntity, new()
        {
            if (IsBusy)
            {
                return null;
            }

            item.IsSyncing = true;

            try
            {
                if (item is IDocument document && item.SyncStatus == ItemSyncStatus.NEW)
                {
                    // A record never uploaded lowers the serie at once; a synced one lowers it only
                    // after the delete succeeds.
                    await CheckAndDecreaseNumericalSeries(document);
                }

                var syncableEntityService = Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>();

                ApiResponse resp;

                // A NEW record never reached the API, so a success response is made up locally. If
                // other entities refer to it, the record is kept and marked for deletion to sync.
                // Otherwise it is removed outright.
                if (item.SyncStatus == ItemSyncStatus.NEW)
                {
                    resp = ApiResponseFactory.CreateSuccess();
                    var existsRelation = await Mvx.IoCProvider.Resolve<IEntityService<T>>().HasRelationToOtherEntitiesAsync(item);
                    // Deleted(existsRelation) runs before either persistence call, so the saved
                    // state already reflects the delete.
                    item.Deleted(existsRelation);

                    using (syncableEntityService.DoWithEntityChangedMessageRaisingEnabled())
                    {
                        if (existsRelation)
                        {
                            await syncableEntityService.MarkEntityAsDeletedToSynchronizeToApiAsync(item);
                        }
                        else
                        {
                            await syncableEntityService.DeleteEntityAsync(item);
                        }
                    }

                    // The change message is published only when something listens for it.
                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<T>>())
                    {
                        Messenger.Publish(new ItemChangedMessage<T>(this, ItemActionEnum.DELETE, item));
                    }

                    UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();
                }
                else
                {
                    // Status, message and connection check are set only for a standalone delete.
                    // During an overall sync these are left to that run.
                    if (!isExecutingOverallSync)
                    {
                        Status = SyncStatus.InProgress;
                        Message = SharedStrings.SyncVerfiyConnection;

                        if (!CheckConnection())
                        {
                            await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                            return null;
                        }
                    }

                    resp = await DeleteEntityOnApiAndSaveAsync(item);

                    if (resp.IsSuccess && item is IDocument deletedDocument)
                    {
                        await CheckAndDecreaseNumericalSeries(deletedDocument);
                    }
                }

                // For the error codes in ShouldDownloadEntityFromApiForErrorCodes, the server copy
                // may replace the local one. The original response is still what is returned.
                return await GetEntityFromApiAfterErrorCode(item.Guid, resp, syncableEntityService);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a stopped sync, not as an error.
                Status = SyncStatus.Stopped;
                Message = SharedStrings.SyncStop;
                return null;
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, 
                    GetType().Name + "." + nameof(SyncDeleteItem)));
                return null;
            }
            finally
            {
                item.IsSyncing = false;
            }
        }

        /// <summary>
        /// When the error code calls for it and the response carries data, this overload downloads
        /// the server version of that entity, notes on it that local changes were discarded, swaps
        /// it into the response, and saves both the entity and its sync infos. If the download
        /// fails, the original response comes back unchanged. Unlike the private overload, it
        /// publishes no ItemChangedMessage.
        /// </summary>
        public async Task<ApiResponse<TEntity>> GetEntityFromApiAfterErrorCode<TEntity>(ApiResponse<TEntity> originalResponse) where TEntity : class, ISyncableEntity, new()
        {
            if (!originalResponse.ApiErrorCode.In(ShouldDownloadEntityFromApiForErrorCodes) || originalResponse.Data == null)
            {
                return originalResponse;
            }

            var newResponse = await DownloadAndSaveItemFromApi<TEntity>(originalResponse.Data.Guid);

            if (!newResponse.IsSuccess)
            {
                return originalResponse;
            }

            CreateAdditionalInfoMessageForEntity<TEntity>(originalResponse, newResponse);

            originalResponse.Data = newResponse.Data;

            await Mvx.IoCProvider.Resolve<ISyncableEntityService<TEntity>>().InsertOrUpdateEntityDownloadedFromApiAsync(originalResponse.Data);
            await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>().SaveInfosAfterSendingToApiAsync(newResponse, originalResponse.Data);

            return originalResponse;
        }

        /// <summary>
        /// Removes the local copy through the after-synchronization delete, with change messages
        /// raised so listeners see the removal.
        /// </summary>
        private async Task DeleteEntityWhenDeletedOnApiErrorCodeOccurred<T>(T item) where T : ISyncableEntity, new()
        {
            var syncableEntityService = Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>();

            using (syncableEntityService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await syncableEntityService.DeleteEntityAfterSynchronizationToApiAsync(item);
            }
        }

        /// <summary>
        /// Works from a Guid because the untyped response has no entity data. On a successful
        /// download it stores the server copy and announces it as a CHANGE. It still returns the
        /// original response, so the caller sees the error that caused the refresh.
        /// </summary>
        private async Task<ApiResponse> GetEntityFromApiAfterErrorCode<TEntity>(Guid entityGuid, ApiResponse originalResponse, ISyncableEntityService<TEntity> syncableEntityService) where TEntity : class, ISyncableEntity, new()
        {
            if (!originalResponse.ApiErrorCode.In(ShouldDownloadEntityFromApiForErrorCodes))
            {
                return originalResponse;
            }

            var newResponse = await DownloadAndSaveItemFromApi<TEntity>(entityGuid);

            if (!newResponse.IsSuccess)
            {
                return originalResponse;
            }

            CreateAdditionalInfoMessageForEntity<TEntity>(originalResponse, newResponse);

            await syncableEntityService.InsertOrUpdateEntityDownloadedFromApiAsync(newResponse.Data);
            await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>().SaveInfosAfterSendingToApiAsync(newResponse, newResponse.Data);

            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TEntity>>())
            {
                Messenger.Publish(new ItemChangedMessage<TEntity>(this, ItemActionEnum.CHANGE, newResponse.Data));
            }

            return originalResponse;
        }

        private void CreateAdditionalInfoMessageForEntity<TEntity>(ApiResponse originalResponse, ApiResponse<TEntity> newResponse)
            where TEntity : ISyncableEntity, new()
        {
            // The API's error text comes first, then the discarded-changes notice. For example,
            // ErrorMessage "X" gives "X " followed by that notice.
            var additionalInfoDto = new AdditionalInfoDto
            {
                Message = originalResponse.ErrorMessage + " " + SharedStrings.SyncNewerVersionExistsOnServerLocalChangesDiscarded
            };

            newResponse.Data.AddAdditionalInfo(additionalInfoDto);
        }

        /// <summary>
        /// Sends the delete, then handles the outcome by case. Success removes the local record. A
        /// lock reports failure and reloads the item from the API. One liquidation error re-saves
        /// the entity as sent, so it stays. The other shows an alert. Any remaining error goes to
        /// ProcessApiErrorResponse. User-facing status and alerts are skipped during an overall
        /// sync. Every path then passes through GetEntityFromApiAfterErrorCode.
        /// </summary>
        public async Task<ApiResponse> DeleteEntityOnApiAndSaveAsync<T>(T entity) where T : class, ISyncableEntity, new()
        {
            var syncableEntityService = Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>();
            var resp = await DeleteEntityOnApiAsync(entity);

            if (resp.IsSuccess)
            {
                using (DoOnServiceWithEntityChangedMessageRaisingEnabled(syncableEntityService))
                {
                    await syncableEntityService.DeleteEntityAfterSynchronizationToApiAsync(entity);
                }

                if (!isExecutingOverallSync)
                {
                    UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();
                }
            }
            else if (resp.ApiErrorCode == ErrorCode.RecordLockedPhSync)
            {
                if (!isExecutingOverallSync)
                {
                    ApiMessage = SharedStrings.PhSyncDeleteLocked;
                    Message = SharedStrings.SyncFailed;
                    Status = SyncStatus.Failed;
                }

                // Reloading the item from the API brings back the server copy, since it was not
                // deleted there.
                await SyncGetItem<T>(entity.Guid);
            }
            else if (resp.ApiErrorCode == ErrorCode.LiquidationOfAdvanceInvoiceCantBeDeletedBecauseInvoiceAlreadyCreated)
            {
                using (syncableEntityService.DoWithEntityChangedMessageRaisingEnabled())
                {
                    // The delete was refused, so the entity is stored again as sent to the API and
                    // stays in the local data.
                    await syncableEntityService.InsertOrUpdateEntityAfterSendingToApiAsync(entity);
                }
            }
            else if (resp.ApiErrorCode == ErrorCode.LiquidationOfAdvanceInvoiceCantBeDeletedBecauseAdvanceInvoiceTaxDocumentAlreadyCreated)
            {
                if (!isExecutingOverallSync)
                {
                    // The error message is suppressed here because the dialog shows
                    // resp.ErrorMessage itself.
                    using (ExecuteWithSyncErrorMessageSuppressed())
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Error, resp.ErrorMessage);
                        Status = SyncStatus.Failed;
                    }
                }
            }
            else if (!isExecutingOverallSync)
            {
                await ProcessApiErrorResponse(resp);
            }

            return await GetEntityFromApiAfterErrorCode(entity.Guid, resp, syncableEntityService);
        }

        /// <summary>
        /// Calls the API client's delete. The sync date is set to ModifiedDate whether or not the
        /// call succeeded. Codes meaning the record is already deleted or missing on the API count
        /// as success, so for example InvoiceNotFound makes the caller delete the local copy.
        /// </summary>
        public async Task<ApiResponse> DeleteEntityOnApiAsync<T>(T entity) where T : ISyncableEntity
        {
            var response = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>().DeleteEntity(entity);
            entity.SetSyncDate(entity.ModifiedDate);

            if (!response.IsSuccess && IsExceptionTypeMeaningThatEntityDoesNotExistOnApi(response.ApiErrorCode))
            {
                response.IsSuccess = true;
            }

            return response;
        }

        /// <summary>
        /// Lists the deleted and not-found error codes of each API entity kind that
        /// DeleteEntityOnApiAsync turns into a success.
        /// </summary>
        private bool IsExceptionTypeMeaningThatEntityDoesNotExistOnApi(ErrorCode errorCode)
        {
            return errorCode.In(
                ErrorCode.AdvanceInvoiceDeleted,
                ErrorCode.AdvanceInvoiceLiquidationDeleted,
                ErrorCode.AdvanceInvoiceTaxDocumentDeleted,
                ErrorCode.InvoiceDeleted,
                ErrorCode.AdvanceInvoiceNotFound,
                ErrorCode.InvoiceNotFound,
                ErrorCode.AdvanceInvoiceLiquidationNotFound,
                ErrorCode.BusinessPartnerNotFound,
                ErrorCode.CashTransactionNotFound,
                ErrorCode.ItemTemplateNotFound,
                ErrorCode.SaleVoucherNotFound,
                ErrorCode.ItemTemplateDeleted,
                ErrorCode.InvoiceLiquidationNotFound,
                ErrorCode.InvoiceLiquidationDeleted,
                ErrorCode.CashTransactionDeleted);
        }

        /// <summary>
        /// Runs the document-access check first, then the warehouse-rights check.
        /// </summary>
        private async Task CheckAndHandleUserRightChange(UserInfo originalUserInfo, UserInfo newUserInfo)
        {
            await CheckAndHandleHasAccessToDocumentsOfOtherUsersRightChange(originalUserInfo, newUserInfo);
            await CheckAndHandleRightsForWarehouseChange(originalUserInfo, newUserInfo);
        }

        private async Task CheckAndHandleHasAccessToDocumentsOfOtherUsersRightChange(UserInfo originalUserInfo, UserInfo newUserInfo)
        {
            // Returns early only when earlier rights are known and the flag has not changed. A
            // null original user or null original rights counts as a change.
            // newUserInfo.UserCompanyRights is read without a null check.
            if (originalUserInfo?.UserCompanyRights != null && !newUserInfo.UserCompanyRights.IsHasAccessToDocumentsOfOtherUsersRightChanged(originalUserInfo.UserCompanyRights))
            {
                return;
            }

            // Gaining access clears the stored download dates so that entities of other users can
            // be fetched. Losing access deletes, locally, the entities the user may no longer see.
            if (newUserInfo.UserCompanyRights.HasAccessToDocumentsOfOtherUsers)
            {
                DeleteSyncDateForAllEntitiesWithCheckedUserRights();
                UpdateSyncMessageWithSyncDate();
            }
            else
            {
                await DeleteAllEntitiesNotAccessibleDueToRightsAsync();
            }
        }

        private void DeleteSyncDateForAllEntitiesWithCheckedUserRights()
        {
            // Both the changed-entities and the deleted-entities dates are cleared for each type
            // whose rights are checked.
            foreach (var entityType in Mvx.IoCProvider.Resolve<EntityTypeProvider>().GetEntityTypesWithCheckedUserRights())
            {
                SettingsProvider.CompanySettings.ClearSyncDate(entityType, EntitySyncTypeEnum.DownloadChangedEntities);
                SettingsProvider.CompanySettings.ClearSyncDate(entityType, EntitySyncTypeEnum.DownloadDeletedEntities);
            }
        }

        private async Task DeleteAllEntitiesNotAccessibleDueToRightsAsync()
        {
            var entityTypesWithCheckedUserRights = Mvx.IoCProvider.Resolve<EntityTypeProvider>().GetEntityTypesWithCheckedUserRights();

            foreach (var entityType in entityTypesWithCheckedUserRights)
            {
                // Any type not implementing ISyncableEntity throws. Types earlier in the loop have
                // already been cleaned by then.
                if (!typeof(ISyncableEntity).IsAssignableFrom(entityType))
                {
                    throw new Exception("Entity type has to be of type ISyncableEntity: " + entityType.Name);
                }

                // Builds the closed ISyncableEntityService<> type by reflection, then calls it
                // through the non-generic ISyncableEntityService interface.
                var syncableEntityService = typeof(ISyncableEntityService<>).MakeGenericType(entityType);
                await ((ISyncableEntityService)Mvx.IoCProvider.Resolve(syncableEntityService)).DeleteAllEntitiesNotAccessibleDueToRightsAsync();
            }

            // Lists are told to reload, with the insufficient-rights flag, only outside an overall
            // sync.
            if (!isExecutingOverallSync)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ReloadItemsMessage(this)
                {
                    IsReloadingDueToInsufficientRights = true
                });
            }
        }
    }
}
