/*
 * Pushes single records to the API and builds date-based list section headers for document lists.
 * SyncRecord returns early when busy, handles the offline case, rejects items whose sync status is
 * outside the syncable flags and checks the linked invoice of a liquidation first. It then sends
 * the changes, post-processes errors and publishes ItemChangedMessage so subscribers refresh.
 * Status and Message carry progress and failure state for the UI. The section providers key
 * headers by month, by day for advance invoice tax documents, or into a fixed section for selected
 * payment picker rows.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core
{
    public partial class SyncManager : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Each state has its own bit, but the shown code assigns single values and compares them
        /// with ==, never with masks.
        /// </summary>
        [Flags]
        public enum SyncStatus
        {
            NotStarted = 0,
            InProgress = 1 << 0,
            Stopping = 1 << 1,
            Stopped = 1 << 2,
            Done = 1 << 3,
            Failed = 1 << 4,
            FailedAuth = 1 << 5,
            FailedCompanyAuth = 1 << 6,
        }

        /// <summary>
        /// Calls RetryRecordSync at most five times and returns the first successful result. A null
        /// retry result stops the loop at once. Both that case and five failed attempts return the
        /// original response wrapped with no info text.
        /// </summary>
        private async Task<StringInfoOperationResult<ApiResponse<T>>> RetryRecordSyncAttempts<T>(T item, ApiResponse<T> response) where T : ISyncableEntity, new()
        {
            {
                for (int i = 0; i < 5; i++)
                {
                    var retryResult = await this.RetryRecordSync(item);

                    if (retryResult is null)
                    {
                        return OperationResult.CreateWithStringInfo(response);
                    }

                    if (retryResult.Value.IsSuccess)
                    {
                        return retryResult;
                    }
                }
                return OperationResult.CreateWithStringInfo(response);
            }
        }
        private delegate void BatchCallBack(int index, int count);
        private async Task<ApiResponse<TItem>> SyncRecord<TItem>(TItem item) where TItem : class, ISyncableEntity, new()
        {
            // Null is also returned for an unchanged item, for a stopped sync and for
            // authentication failures, so callers cannot tell these cases apart by the result.
            if (this.IsBusy) return null;

            // The flag is true only while CheckConnection runs and is reset to false on both the
            // offline and the online path.
            this.isCheckConnectionMessageHandled = true;

            try
            {
                if (!this.CheckConnection())
                {
                    {
                        {
                            // Offline path: the item is unmarked as syncing, subscribers are told,
                            // the user is alerted and the item is stored locally before an error
                            // response is returned.
                            this.isCheckConnectionMessageHandled = false;
                            item.IsSyncing = false;
                            if (this.Messenger.HasSubscriptionsFor<ItemChangedMessage<TItem>>())
                            {
                                this.Messenger.Publish(new ItemChangedMessage<TItem>(this, ItemActionEnum.CHANGE, item));
                            }
                            await this.ShowAlertDialogAsync(string.Empty, SharedStrings.SyncMessageNotConnected);
                            IRecordService<TItem> recordService = Mvx.IoCProvider.Resolve<ISyncableEntityService<TItem>>();
                            await recordService.InsertOrUpdateEntityAsync(item);
                            // This is read after the local save, so it reflects the status the
                            // item was stored with.
                            var isNewItem = item.SyncStatus == ItemSyncStatus.NEW;
                            await this.CheckRecordCountLimitAndShowMessageWhenNeeded<TItem>(isNewItem);
                            return CreateErrorResponseWhenNotConnected<TItem>();
                        }
                    }
                }

                this.isCheckConnectionMessageHandled = false;
                this.Status = SyncStatus.InProgress;
                this.Message = SharedStrings.SyncVerfiyConnection;

                // ANDing with SyncItemFlag clears every bit outside the mask, so the result
                // differs from the status exactly when the item carries a bit that is not
                // syncable. Such an item sets Failed and returns null without calling the API.
                if ((item.SyncStatus & ItemSyncStatusFlags.SyncItemFlag) != item.SyncStatus)
                {
                    {
                        {
                            this.Status = SyncStatus.Failed;
                            this.Message = SharedStrings.SyncItemIsNotChanged;

                            item.IsSyncing = false;
                            return null;
                        }
                    }
                }
                item.IsSyncing = true;

                #region Sync Records in Cash Transactions

                // For a liquidation, CheckServerDocument runs for the invoice type that matches
                // the liquidation subtype, always before the liquidation itself is sent. Other
                // liquidation subtypes skip this step.
                if (item is Liquidation)
                {
                    if (item is IssuedInvoiceLiquidation)
                    {
                        await this.CheckServerDocument<IssuedInvoice>((item as Liquidation).InvoiceGuid);
                    }
                    else if (item is AdvanceInvoiceLiquidation)
                    {
                        await this.CheckServerDocument<AdvanceInvoice>((item as Liquidation).InvoiceGuid);
                    }
                    else if (item is IssuedInvoiceCorrectiveTaxDocumentLiquidation)
                    {
                        await this.CheckServerDocument<IssuedInvoiceCorrectiveTaxDocument>((item as Liquidation).InvoiceGuid);
                    }
                    else if (item is IssuedInvoiceCreditNoteLiquidation)
                    {
                        await this.CheckServerDocument<IssuedInvoiceCreditNote>((item as Liquidation).InvoiceGuid);
                    }
                    else if (item is IssuedInvoiceDebitNoteLiquidation)
                    {
                        await this.CheckServerDocument<IssuedInvoiceDebitNote>((item as Liquidation).InvoiceGuid);
                    }
                }

                #endregion

                var responseTask = this.SynchronizeEntityChangesToApi(item);
                ApiResponse<TItem> response = await responseTask;
                // The handler may replace the response. Its Info text is shown as a warning only
                // after a success.
                var operationResult = await this.CheckAndHandleSyncError<TItem>(response, item);
                response = operationResult.Value;

                if (response.IsSuccess)
                {
                    response.Data.IsSyncing = false;
                    // The stored entity, with its children, is reloaded by the Guid the server
                    // returned, so subscribers get the persisted version and not the instance that
                    // was passed in.
                    var syncedItem = await Mvx.IoCProvider.Resolve<IEntityService<TItem>>().GetEntityWithChildrenAsync(response.Data.Guid);
                    syncedItem.IsSyncing = false;

                    if (this.Messenger.HasSubscriptionsFor<ItemChangedMessage<TItem>>())
                    {
                        this.Messenger.Publish(new ItemChangedMessage<TItem>(this, ItemActionEnum.CHANGE, syncedItem));
                    }

                    this.UpdateSyncStatusAndMessageWhenSyncSuccessfullyFinished();

                    if (!operationResult.Info.IsNullOrWhiteSpace())
                    {
                        await this.ShowAlertDialogAsync(SharedStrings.Warning, operationResult.Info);
                    }
                }
                else
                {
                    item.IsSyncing = false;
                    // When ProcessApiErrorResponse reports true, the response is returned without
                    // the auth checks or the republish below.
                    if (await this.ProcessApiErrorResponse(response, item))
                    {
                        return response;
                    }
                    else if (this.Status == SyncStatus.FailedAuth)
                    {
                        // FailedAuth sends the user to the login page after the alert and returns
                        // null.
                        await this.ShowAlertDialogAsync(SharedStrings.SyncError, this.Message ?? "");
                        await App.RedirectToLoginPage();
                        return null;
                    }
                    else if (this.Status == SyncStatus.FailedCompanyAuth)
                    {
                        // A failed company login adds a retry hint and passes true to the
                        // redirect.
                        await this.ShowAlertDialogAsync(SharedStrings.SyncError, this.Message + "\n\n" + SharedStrings.RetryLoggingIntoCompany);
                        await App.RedirectToLoginPage(true);
                        return null;
                    }
                    else
                    {
                        // Other failures reload the stored entity so subscribers see its current
                        // state after the failed attempt.
                        var itemToChange = await Mvx.IoCProvider.Resolve<IEntityService<TItem>>().GetEntityWithChildrenAsync(item.Guid);
                        if (this.Messenger.HasSubscriptionsFor<ItemChangedMessage<TItem>>())
                        {
                            this.Messenger.Publish(new ItemChangedMessage<TItem>(this, ItemActionEnum.CHANGE, itemToChange));
                        }
                    }
                }
                return response;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not an error here: the item is republished as not syncing and
                // the status becomes Stopped.
                item.IsSyncing = false;
                if (this.Messenger.HasSubscriptionsFor<ItemChangedMessage<TItem>>())
                {
                    this.Messenger.Publish(new ItemChangedMessage<TItem>(this, ItemActionEnum.CHANGE, item));
                }
                this.Status = SyncStatus.Stopped;
                this.Message = SharedStrings.SyncStop;
                return null;
            }
            catch (Exception e)
            {
                // Any other exception is turned into an error response of type OtherException that
                // carries the exception.
                this.Status = SyncStatus.Failed;
                this.Message = SharedStrings.SyncUnexpectedError;
                var response = ApiResponseFactory.CreateError<TItem>() as ApiResponse<TItem>;
                response.Exception = e;
                response.ErrorType = SyncErrorTypeEnum.OtherException;
                return response;
            }
        }
    }
}
namespace Pohoda.Core.View
{
    public class AdvanceInvoiceTaxDocumentListSectionInfoProvider : DocumentListSectionInfoProvider<AdvanceInvoiceTaxDocument>
    {
        /// <summary>
        /// Day sections: the key parses the date formatted as yyyyMMdd into a long. Year, month and
        /// day are in descending order of weight, so numeric order matches date order. The title
        /// uses the dd.MM.yyyy format.
        /// </summary>
        protected override ListSectionInfo GetHeaderInfo(AdvanceInvoiceTaxDocument item)
        {
            return ListSectionInfo.Create(
                long.Parse(item.Date.ToString("yyyyMMdd")),
                item.Date.ToString("dd.MM.yyyy")
            );
        }
    }
    /// <summary>
    /// Month sections: every document in the same calendar month shares the yyyyMM key. The title
    /// is the full month name and year in the current culture.
    /// </summary>
    public class DocumentListSectionInfoProvider<TDocument> : ListSectionInfoProviderBase<TDocument> where TDocument : class, IDocument
    {
        protected override ListSectionInfo GetHeaderInfo(TDocument item)
        {
            return ListSectionInfo.Create(
                long.Parse(item.Date.ToString("yyyyMM")),
                item.Date.ToString("MMMM yyyy")
            );
        }
    }
    public class DocumentPaymentPickerListSectionInfoProvider<TDocument, TDocumentItem> : ListSectionInfoProviderBase<LiquidatedDocumentGridRow>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
        private DocumentPaymentPickerViewModel<TDocument, TDocumentItem> viewModel;
        /// <summary>
        /// A negative id cannot clash with the date keys, which are always positive yyyyMM numbers.
        /// </summary>
        const int SelectedItemsSectionId = -2;

        /// <summary>
        /// Creates new instance of this class
        /// </summary>
        public DocumentPaymentPickerListSectionInfoProvider(DocumentPaymentPickerViewModel<TDocument, TDocumentItem> viewModel)
        {
            this.viewModel = viewModel;
        }
        protected override ListSectionInfo GetHeaderInfo(LiquidatedDocumentGridRow item)
        {
            // Rows in the selected group go into one section whatever their date, and the search
            // check below is skipped for them.
            if (viewModel.IsItemInSelectedItemGroup(item))
            {
                return ListSectionInfo.Create(
                    SelectedItemsSectionId,
                    SharedStrings.SelectedDocuments
                );
            }

            if (viewModel.SearchKeyword.IsNullOrWhiteSpace())
            {
                return GetHeaderInfoDefault(item);
            }
            else
            {
                var result = GetHeaderInfoDefault(item);
                // While a search keyword is set, the month title is inserted into the
                // SearchedDocuments format string.
                result.Title = string.Format(
                    SharedStrings.SearchedDocuments,
                    result.Title
                );
                return result;
            }
        }

        private ListSectionInfo GetHeaderInfoDefault(LiquidatedDocumentGridRow item)
        {
            // A six-digit yyyyMM value fits in an int. The "Y" format is the year-month pattern of
            // the current culture.
            var sectionId = int.Parse(item.Date.ToString("yyyyMM"));
            var sectionTitle = item.Date.ToString("Y");

            return ListSectionInfo.Create(
                sectionId,
                sectionTitle
            );
        }
    }
}
