/*
 * Handles what happens after a syncable entity is sent to or downloaded from the API: successful
 * responses are stored locally with an updated sync status, and error responses are recorded. For
 * new documents, the matching numerical series is sent first. Two API error codes, record locked
 * and newer version on server, are resolved by fetching the server copy and backing up the local
 * one before it is discarded. Several download entry points check connectivity and the shared busy
 * state, update Status and Message, and sometimes save the result and publish a change message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.RecordCountLimit;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core
{
    public partial class SyncManager : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Stores the server's copy of a sent entity. The order matters: the sync status is fixed,
        /// then the entity is saved, then sync infos, item template quantities and agenda record
        /// counts are updated, and the record count limit check runs last.
        /// </summary>
        public async Task ProcessSuccessfulResponseAfterSentToApi<T>(T item, ApiResponse<T> resp)
            where T : class, ISyncableEntity, new()
        {
            // Captured from the item that was sent, not from resp.Data, whose SyncStatus is
            // overwritten below; the record count limit check later depends on it.
            var isNew = item.SyncStatus == ItemSyncStatus.NEW;
            // The local sync date is taken from the server's ModifiedDate, so the next comparison
            // uses server time rather than device time.
            resp.Data.SetSyncDate(resp.Data.ModifiedDate);

            // Only documents that were NEW get their numerical series sent. Each branch pairs the
            // concrete document type with its item type and series type. A document type that
            // matches none of the branches sends no series.
            if (item is IDocument && item.SyncStatus == Pohoda.Core.DataModels.Enums.ItemSyncStatus.NEW)
            {
                if (item is DataModels.Documents.IssuedInvoice issuedInvoice)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssuedInvoice, DataModels.DocumentItems.IssuedInvoiceItem, DataModels.NumericalSeries.IssuedInvoiceNumericalSerie>(issuedInvoice);
                }
                else if (item is DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument correctiveTaxDocument)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, DataModels.NumericalSeries.IssuedInvoiceCorrectiveTaxDocumentNumericalSerie>(correctiveTaxDocument);
                }
                else if (item is DataModels.Documents.IssuedInvoiceCreditNote creditNote)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote, DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, DataModels.NumericalSeries.IssuedInvoiceCreditNoteNumericalSerie>(creditNote);
                }
                else if (item is DataModels.Documents.IssuedInvoiceDebitNote debitNote)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote, DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, DataModels.NumericalSeries.IssuedInvoiceDebitNoteNumericalSerie>(debitNote);
                }
                else if (item is DataModels.Documents.AdvanceInvoice advanceInvoice)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.AdvanceInvoice, DataModels.DocumentItems.AdvanceInvoiceItem, DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie>(advanceInvoice);
                }
                else if (item is DataModels.Documents.AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.AdvanceInvoiceTaxDocument, DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem, DataModels.NumericalSeries.AdvanceInvoiceTaxDocumentNumericalSerie>(advanceInvoiceTaxDocument);
                }
                else if (item is DataModels.Documents.ReceiptCashTransaction receiptCashTransaction)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.ReceiptCashTransaction, DataModels.DocumentItems.ReceiptCashTransactionItem, DataModels.NumericalSeries.ReceiptCashTransactionNumericalSerie>(receiptCashTransaction);
                }
                else if (item is DataModels.Documents.ExpenseCashTransaction expenseCashTransaction)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.ExpenseCashTransaction, DataModels.DocumentItems.ExpenseCashTransactionItem, DataModels.NumericalSeries.ExpenseCashTransactionNumericalSerie>(expenseCashTransaction);
                }
                else if (item is DataModels.Documents.SaleVoucher saleVoucher)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.SaleVoucher, DataModels.DocumentItems.SaleVoucherItem, DataModels.NumericalSeries.SaleVoucherNumericalSerie>(saleVoucher);
                }
                else if (item is DataModels.Documents.ReceivedOrder receivedOrder)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.ReceivedOrder, DataModels.DocumentItems.ReceivedOrderItem, DataModels.NumericalSeries.ReceivedOrderNumericalSeries>(receivedOrder);
                }
                else if (item is DataModels.Documents.IssueSlip issueSlip)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssueSlip, DataModels.DocumentItems.IssueSlipItem, DataModels.NumericalSeries.IssueSlipNumericalSeries>(issueSlip);
                }
                else if (item is DataModels.Documents.IssuedOffer issuedOffer)
                {
                    await SendNumericalSerieUnspecific<Pohoda.Core.DataModels.Documents.IssuedOffer, DataModels.DocumentItems.IssuedOfferItem, DataModels.NumericalSeries.IssuedOfferNumericalSeries>(issuedOffer);
                }
            }

            // An entity that was created and then deleted locally before its first send is now on
            // the server, so it is marked DELETED_TO_SEND and the delete goes out in a later pass.
            // Every other status becomes OK.
            if(item.SyncStatus == ItemSyncStatus.NEW_AND_DELETED)
            {
                resp.Data.SyncStatus = ItemSyncStatus.DELETED_TO_SEND;
            } else
            {
                resp.Data.SyncStatus = ItemSyncStatus.OK;
            }

            if (resp.Data is DataModels.ItemTemplate)
            {
                // The quantity on the device is reset to the server's value before saving, so
                // stale local adjustments are dropped.
                var respItemTemplate = resp.Data as DataModels.ItemTemplate;
                respItemTemplate.AvailableQuantityOnDevice = respItemTemplate.AvailableQuantityOnApi;
            }

            await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>()
                .InsertOrUpdateEntityAfterSendingToApiAsync(resp.Data);

            // Receives the original item, not resp.Data, so the infos are saved with the item as
            // it was sent.
            await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>().SaveInfosAfterSendingToApiAsync(resp, item);

            var data = resp.Data;
            if (data is DataModels.ItemTemplate itemTemplate)
            {
                // Runs after the insert above, because the recompute works from the stored data
                // found by Guid.
                await Mvx.IoCProvider.Resolve<ItemTemplateService>().RecomputeItemTemplateAvailableQuantitiesAsync(resp.Data.Guid);
                // Rounding happens after the database write, so it changes only the object held in
                // resp.Data. Example: 12.345678 rounds to 12.3457, is formatted as "12.3457" and
                // parsed back, while 5 becomes "5.00", i.e. 5.00m. UnitPrice and Quantity must
                // have values, or .Value throws InvalidOperationException. Formatting and parsing
                // both use the current culture, so the round trip stays consistent.
                itemTemplate.UnitPrice = decimal.Parse(Math.Round(itemTemplate.UnitPrice.Value, 4).ToString("0.00##"));
                itemTemplate.DiscountPercentage = decimal.Parse(Math.Round(itemTemplate.DiscountPercentage, 2).ToString("0.##"));
                itemTemplate.Quantity = decimal.Parse(Math.Round(itemTemplate.Quantity.Value, 4).ToString("0.####"));
            }

            await Mvx.IoCProvider.Resolve<AgendaRecordCountService>().InsertOrUpdateAgendaRecordCountFromEntityApiResponseAsync(resp);

            await CheckRecordCountLimitAndShowMessageWhenNeeded<T>(isNew);
        }

        /// <summary>
        /// Runs the limit check only for entities that were new, and only when no overall sync is
        /// running and alert dialogs are not suppressed. This keeps an overall sync from showing a
        /// dialog for every record.
        /// </summary>
        private async Task CheckRecordCountLimitAndShowMessageWhenNeeded<T>(bool isNewEntity) where T : ISyncableEntity, new()
        {
            if (isExecutingOverallSync || isAlertDialogShowingSuppressed)
            {
                return;
            }

            if (!isNewEntity)
            {
                return;
            }

            var recordCountLimitCheckService = Mvx.IoCProvider.Resolve<RecordCountLimitCheckService>();

            await recordCountLimitCheckService.CheckRecordCountLimitAndShowMessageWhenNeeded<T>();
        }

        /// <summary>
        /// Records a failed send. The sync date is updated in the database by Guid. If a stored
        /// entity is returned, its SyncDate is copied onto the item, so the saved sync infos carry
        /// the database value.
        /// </summary>
        public async Task ProcessErrorResponseAfterSentToApi<T>(T item, ApiResponse<T> resp)
            where T : class, ISyncableEntity, new()
        {
            T entityFromDb = await Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>().UpdateSyncDateWhenFailedSendingToApiAsync(item.Guid);

            if (entityFromDb != null)
            {
                item.SyncDate = entityFromDb.SyncDate;
            }
            await Mvx.IoCProvider.Resolve<EntitySynchronizationInfoService>().SaveInfosAfterSendingToApiAsync(resp, item);
        }

        /// <summary>
        /// Sorts a send response by outcome. Success and any error code other than the two handled
        /// ones come back wrapped unchanged. Record locked and newer version on server get their
        /// own handlers, which may replace the response.
        /// </summary>
        private async Task<StringInfoOperationResult<ApiResponse<T>>> CheckAndHandleSyncError<T>(ApiResponse<T> response, T item) where T : ISyncableEntity, new()
        {
            if (response.IsSuccess)
            {
                return OperationResult.CreateWithStringInfo(response);
            }

            if (response.ApiErrorCode == ErrorCode.RecordLockedPhSync)
            {
                return await HandleServerRecordLocked(response, item);
            }

            if (response.ApiErrorCode == ErrorCode.OnServerIsNewerVersion)
            {
                return await HandleServerNewerVersion(response, item);
            }

            return OperationResult.CreateWithStringInfo(response);
        }

        /// <summary>
        /// Resolves a lock conflict in favour of the server. If the server copy cannot be fetched,
        /// the original error response is returned and nothing local changes. Otherwise the local
        /// version is backed up, overwritten with the server record and its children, and the
        /// server response is returned with a message saying local changes were discarded.
        /// </summary>
        private async Task<StringInfoOperationResult<ApiResponse<T>>> HandleServerRecordLocked<T>(ApiResponse<T> response, T item) where T : ISyncableEntity, new()
        {
            //stahneme z API tento zaznam
            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();
            var serverRecordResponse = await apiClient.GetEntity(item.Guid);
            if (!serverRecordResponse.IsSuccess)
            {
                return OperationResult.CreateWithStringInfo(response);
            }

            // The downloaded copy counts as synchronized now, using device UTC time.
            serverRecordResponse.Data.SetSyncDate(DateTimeOffset.UtcNow);

            var serverRecord = serverRecordResponse.Data; //record ktery je na serveru

            if (serverRecord == null)
            {
                return OperationResult.CreateWithStringInfo(response);
            }

            //zaloha lokalni verze
            await BackupEntityWhenNewerLockedVersionExistsOnServer(item);

            //ulozime do databaze zaznam ktery je stazen z API serveru
            var service = Mvx.IoCProvider.Resolve<IEntityService<T>>();
            await service.InsertOrUpdateEntityWithChildrenAsync(serverRecord);

            return OperationResult.CreateWithStringInfo(serverRecordResponse, SharedStrings.SyncNewerVersionExistsOnServerAndLockedLocalChangesDiscarded);
        }

        /// <summary>
        /// Writes a backup of the local entity before it is replaced. The action text includes the
        /// PUT URL when the entity has one; otherwise it is just "Update entity". The info text is
        /// a fixed message for the locked case.
        /// </summary>
        private static async Task BackupEntityWhenNewerLockedVersionExistsOnServer<T>(T entityToBackup) where T : ISyncableEntity, new()
        {
            var service = Mvx.IoCProvider.Resolve<EntityBackupService>();
            string putApiUrl = entityToBackup.GetPutApiUrl();
            var backupAction = putApiUrl.IsNullOrWhiteSpace() ? "Update entity" : "Update entity using API method PUT " + putApiUrl;
            var infoText = "Na serveru existuje novější verze, která je již uzamčena z důvodu synchronizace s POHODA. Lokální verze byla zahozena.";
            await service.BackupEntityAsync(entityToBackup, backupAction, infoText);
        }

        /// <summary>
        /// Fetches the server version after a newer-version conflict, logs the event and backs up
        /// the local entity. Unlike the locked handler, it does not write the server record to the
        /// database. It returns null, not an error result, when the fetch fails or returns no data,
        /// so callers must check for null.
        /// </summary>
        private async Task<StringInfoOperationResult<ApiResponse<T>>> RetryRecordSync<T>(T item) where T : ISyncableEntity, new()
        {
            //stahneme z API tento zaznam
            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();

            var serverRecordResponse = await apiClient.GetEntity(item.Guid);
            var serverRecord = serverRecordResponse.Data; //record ktery je na serveru
            // Null-conditional because Data may be absent; the success and null check only
            // follows.
            serverRecord?.SetSyncDate(DateTimeOffset.UtcNow);

            if (!serverRecordResponse.IsSuccess || serverRecordResponse.Data == null)
            {
                return null;
            }

            LogProvider.EventLog.LogEvent(LoggedEvent.Create("SyncConflictEntityChangesMerged_EntityServerVersionUsed"));

            await BackupEntityWhenNewerVersionExistsOnServer(item);

            return OperationResult.CreateWithStringInfo(serverRecordResponse, SharedStrings.SyncNewerVersionExistsOnServerLocalChangesDiscarded);
        }

        /// <summary>
        /// Same backup as the locked case, but with the info text for an ordinary newer server
        /// version.
        /// </summary>
        private async Task BackupEntityWhenNewerVersionExistsOnServer<T>(T entityToBackup) where T : ISyncableEntity, new()
        {
            var service = Mvx.IoCProvider.Resolve<EntityBackupService>();
            string putApiUrl = entityToBackup.GetPutApiUrl();
            var backupAction = putApiUrl.IsNullOrWhiteSpace() ? "Update entity" : "Update entity using API method PUT " + putApiUrl;
            var infoText = "Na serveru existuje novější verze záznamu. Lokální verze byla zahozena.";
            await service.BackupEntityAsync(entityToBackup, backupAction, infoText);
        }

        /// <summary>
        /// For each Guid, sends the item template only if it exists locally with status NEW;
        /// templates in any other state are skipped. The result is true whatever the sends return,
        /// and an empty sequence also gives true.
        /// </summary>
        protected async Task<bool> CheckDocumentItemTemplate(IEnumerable<Guid> itemTemplatesGuids)
        {
            foreach (var guid in itemTemplatesGuids)
            {
                var itemTemplate = await Mvx.IoCProvider.Resolve<ItemTemplateService>()
                    .GetEntityAsync(x => x.Guid == guid && x.SyncStatus == ItemSyncStatus.NEW);
                if (itemTemplate != null)
                {
                    await SyncSendItem(itemTemplate);
                }
            }

            return true;
        }

        /// <summary>
        /// Selected entity downloading from API
        /// </summary>
        /// <param name="g">Guid of the entity.</param>
        public async Task<ApiResponse<T>> DownloadEntityFromApi<T>(Guid g) where T : ISyncableEntity, new()
        {
            // Uses the connectivity plugin directly rather than CheckConnection. When offline, it
            // returns an error response without calling the API.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return CreateErrorResponseWhenNotConnected<T>();
            }

            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();

            ApiResponse<T> resp = await apiClient.GetEntity(g);

            if (resp.IsSuccess)
            {
                // On success the entity is marked synchronized but not saved; saving is left to
                // the caller.
                resp.Data.MarkAsSynchronized();
            }
            // Runs on both success and failure, with the same response.
            await SynchronizeUserInfoAndHandleUserRightChangeAfterDownloadFromApiWhenNeeded<T>(resp);

            return resp;
        }

        public async Task<ApiResponse<TEntity>> SyncGetItem<TEntity>(Guid entityGuid) where TEntity : ISyncableEntity, new()
        {
            // When a sync is already running, this returns null rather than an error response.
            // Status and Message are then left as they were.
            if (IsBusy)
            {
                return null;
            }
            Status = SyncStatus.InProgress;
            Message = SharedStrings.SyncVerfiyConnection;

            return await DownloadAndSaveItemFromApi<TEntity>(entityGuid);
        }

        public async Task<ApiResponse<TEntity>> DownloadItemFromApi<TEntity>(Guid entityGuid) where TEntity : ISyncableEntity, new()
        {
            // When offline, it returns an error response instead of calling the API. It neither
            // saves the entity nor touches Status.
            if (!CheckConnection())
            {
                return CreateErrorResponseWhenNotConnected<TEntity>();
            }

            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<TEntity>>();
            var apiResponse = await apiClient.GetEntity(entityGuid);
            return apiResponse;
        }

        public async Task<ApiResponse<TEntity>> DownloadItemFromApiAndUpdateSyncStatus<TEntity>(Guid entityGuid) where TEntity : SyncableEntityBase, new()
        {
            // Unlike SyncGetItem, a busy state gives an error response, not null.
            if (IsBusy)
            {
                return ApiResponseFactory.CreateError<TEntity>();
            }
            Status = SyncStatus.InProgress;
            Message = SharedStrings.SyncVerfiyConnection;

            var resp = await DownloadItemFromApi<TEntity>(entityGuid);
            // Called whatever resp contains, so Status and Message are set to the finished state
            // even after a failed download. The entity is not saved.
            UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();

            return resp;
        }

        /// <summary>
        /// On success, the entity is marked synchronized and the liquidation status is computed for
        /// the five invoice types that have one. Only then is the entity saved with its children,
        /// so the stored copy includes the computed status. Any other type is saved without that
        /// step.
        /// </summary>
        private async Task<ApiResponse<TEntity>> DownloadAndSaveItemFromApi<TEntity>(Guid entityGuid) where TEntity : ISyncableEntity, new()
        {
            var resp = await DownloadItemFromApi<TEntity>(entityGuid);
            if (resp.IsSuccess)
            {
                resp.Data.MarkAsSynchronized();
                switch (resp.Data)
                {
                    case Pohoda.Core.DataModels.Documents.IssuedInvoice issuedInvoice:
                        await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<DataModels.Documents.IssuedInvoice, DataModels.Liquidations.IssuedInvoiceLiquidation>>()
                            .ComputeDocumentLiquidationStatusAsync(issuedInvoice);
                        break;
                    case Pohoda.Core.DataModels.Documents.AdvanceInvoice advanceInvoice:
                        await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<DataModels.Documents.AdvanceInvoice, DataModels.Liquidations.AdvanceInvoiceLiquidation>>()
                            .ComputeDocumentLiquidationStatusAsync(advanceInvoice);
                        break;
                    case Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument issuedInvoiceCorrTaxDoc:
                        await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, DataModels.Liquidations.IssuedInvoiceCorrectiveTaxDocumentLiquidation>>()
                             .ComputeDocumentLiquidationStatusAsync(issuedInvoiceCorrTaxDoc);
                        break;
                    case Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote issuedInvoiceCreditNote:
                        await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<DataModels.Documents.IssuedInvoiceCreditNote, DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation>>()
                             .ComputeDocumentLiquidationStatusAsync(issuedInvoiceCreditNote);
                        break;
                    case Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote issuedInvoiceDebitNote:
                        await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<DataModels.Documents.IssuedInvoiceDebitNote, DataModels.Liquidations.IssuedInvoiceDebitNoteLiquidation>>()
                             .ComputeDocumentLiquidationStatusAsync(issuedInvoiceDebitNote);
                        break;
                }

                var service = Mvx.IoCProvider.Resolve<IEntityService<TEntity>>();
                await service.InsertOrUpdateEntityWithChildrenAsync(resp.Data);
                UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();

                // Publishes only when something subscribes for this entity type; the message uses
                // action CHANGE.
                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TEntity>>())
                {
                    Messenger.Publish(new ItemChangedMessage<TEntity>(this, ItemActionEnum.CHANGE, resp.Data));
                }
            }
            else
            {
                // Failed downloads go through the shared error handling; no local data is written.
                await ProcessApiErrorResponse(resp);
            }

            return resp;
        }

        /// <summary>
        /// Synchronize entities from API. Entities already located in local database are updated. Entities not located in local db are added.
        /// </summary>
        public async Task<ApiResponse<GetEntityListByGuidsResponseDto<T>>> SynchronizeEntitiesFromApiAsync<T>(IEnumerable<Guid> guids) where T : ISyncableEntity, new()
        {
            // Fetches all requested entities in one call. On failure, the error is processed and
            // the response returned with nothing saved.
            var apiClient = Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<T>>();
            var response = await apiClient.GetEntityListByGuids(guids);
            if (!response.IsSuccess)
            {
                await ProcessApiErrorResponse(response);
                return response;
            }

            var service = Mvx.IoCProvider.Resolve<ISyncableEntityService<T>>();
            // Change messages are raised only inside this using block, that is, for the bulk
            // insert or update. The scope ends when the block is disposed.
            using (service.DoWithEntityChangedMessageRaisingEnabled())
            {
                await service.InsertOrUpdateEntitiesDownloadedFromApiAsync(response.Data.EntityList);
            }

            return response;
        }

        public async Task AsyncDeleteItem<T>(T item) where T : class, ISyncableEntity, new()
        {
            // Thin async wrapper that awaits SyncDeleteItem with the same item.
            await SyncDeleteItem(item);
        }

        protected async Task SendNumericalSerieUnspecific<TDocument, TDocumentItem, TNumericalSeries>(TDocument item)
                where TDocument : DataModels.Document<TDocumentItem>, new()
                where TDocumentItem : DataModels.DocumentItem, new()
                where TNumericalSeries : DataModels.NumericalSeriesBase
        {
            // A null document throws NullReferenceException with a fixed message rather than
            // ArgumentNullException.
            if (item == null)
            {
                throw new NullReferenceException("Doklad nemuze byt null.");
            }

            // Only cash transactions supply a cash register Guid to the series lookup; for all
            // other documents it stays null.
            Guid? cashRegisterGuid = null;
            if (item is DataModels.Documents.ICashTransaction ct)
            {
                cashRegisterGuid = ct.CashRegisterGuid;
            }

            TNumericalSeries numSerieToProcess =  await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>()
                                    .FindNumericalSerieAsync(item.DocumentType, item.Date, cashRegisterGuid);
             
            // A series is sent only when one is found for the document type and date and it is not
            // already online. Finding none is not an error.
            if (numSerieToProcess != null && !numSerieToProcess.IsOnline)
            {
                await SendNumericalSerie(item.DocumentType, numSerieToProcess, item.Date);
            }
        }

        /// <summary>
        /// Non-generic entry point for callers that hold only an IDocument. The cash register Guid
        /// is passed on only when the item is a cash transaction; otherwise it becomes null.
        /// </summary>
        public async Task CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem, TNumericalSeries>(IDocument item, DateTime documentDate, string documentDocumentNumber,
                                                                                                       Guid? documentCashRegisterGuid)
            where TDocument : DataModels.Document<TDocumentItem>, new()
            where TDocumentItem : DataModels.DocumentItem, new()
            where TNumericalSeries : DataModels.NumericalSeriesBase
        {
            Guid? cashRegisterGuid = null;
            if (item is DataModels.Documents.ICashTransaction)
            {
                cashRegisterGuid = documentCashRegisterGuid;
            }

            // The cast goes through object so an IDocument can be turned into TDocument. It throws
            // InvalidCastException when the item is not a TDocument.
            await CheckAndDecreaseNumericalSeries<TDocument, TDocumentItem, TNumericalSeries>((TDocument)(object)item, documentDate, documentDocumentNumber, cashRegisterGuid);
        }
    }
}
