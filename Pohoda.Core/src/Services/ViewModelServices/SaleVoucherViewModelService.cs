/*
 * Guards and supports editing of sale vouchers in the view model layer. Before a voucher in an
 * online numerical series is changed or deleted, it checks payment terminal status against the API
 * and stores the server copy locally. It also filters the payment types a voucher may offer and
 * blocks a second card payment under the Slovak locale. After printing, saving or deleting, it
 * pushes the voucher or pulls related received orders and sale vouchers back from the API.
 * Deleting runs in a fixed order: delete on the API first, then resync related documents.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.EntityService.Services.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class SaleVoucherViewModelService : DocumentViewModelServiceBase<SaleVoucher, SaleVoucherItem>
    {
        /// <summary>
        /// Backing field for the lazily resolved service; stays null until the property is first
        /// read.
        /// </summary>
        private SaleVoucherService saleVoucherService;

        /// <summary>
        /// The first read resolves the service from the MvvmCross container and caches it, so later
        /// reads reuse the same instance.
        /// </summary>
        public SaleVoucherService SaleVoucherService => saleVoucherService ?? (saleVoucherService = MvvmCross.Mvx.IoCProvider.Resolve<SaleVoucherService>());

        /// <summary>
        /// Finds the numerical series by document type and date. When no series is found or it is
        /// not online, this returns true without any API call; only online series go through the
        /// terminal status check.
        /// </summary>
        public async Task<bool> CheckTerminalStatusByApiIfOnlineNumericalSeries(SaleVoucher saleVoucher, ItemActionEnum action)
        {
            var numericalSeries = await MvvmCross.Mvx
                .IoCProvider.Resolve<SaleVoucherNumericalSeriesService>().FindNumericalSerieAsync(saleVoucher.DocumentType, saleVoucher.Date, null);

            return numericalSeries?.IsOnline != true || await CanEditOrDeleteByApiTerminalStatus(saleVoucher, action, SharedStrings.PaymentTerminalStatusEditDialog);
        }

        /// <summary>
        /// Result is true only when the action may go ahead. Checks run from cheapest to most
        /// expensive: local payment statuses, then connectivity, then the server copy. Most failing
        /// paths show their own alert before returning false.
        /// </summary>
        private async Task<bool> CanEditOrDeleteByApiTerminalStatus(SaleVoucher saleVoucher, ItemActionEnum action, string message)
        {
            // A payment still waiting on the terminal blocks the action at once, with no network
            // call.
            if (saleVoucher.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus == PaymentTerminalStatusEnum.Waiting))
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.OperationFailedDueToPaymentTerminalStatus);
                return false;
            }

            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.InternetConnectionRequiredToEditDocument);
                return false;
            }

            // The progress indicator is disposed when the block exits, including on each early
            // return inside it.
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.GetTerminalStatusProgressMessage))
            {
                //get API
                var response = await MvvmCross.Mvx.IoCProvider
                    .Resolve<Api.SyncableEntities.Documents.SaleVouchers.SaleVoucherApiClient>().GetEntity(saleVoucher.Guid);

                // A failed API call blocks the action, because the server state cannot be
                // verified.
                if (!response.IsSuccess)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.CannotEditDocumentBecauseItsStatusVerificationOnApiFailed);
                    return false;
                }

                // If the server copy has any payment that is DoNotSend or still Waiting, the
                // server copy replaces the local one. The action is then allowed only if at least
                // one payment is DoNotSend.
                if (response.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus == PaymentTerminalStatusEnum.DoNotSend || x.PaymentTerminalStatus == PaymentTerminalStatusEnum.Waiting) == true)
                {
                    await SaveSaleVoucherAndPublishChanges(response);

                    // From here the server copy is evaluated, not the caller's possibly stale
                    // instance.
                    saleVoucher = response.Data;

                    var hasPaymentWithoutTerminalStatus = saleVoucher.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus == PaymentTerminalStatusEnum.DoNotSend);

                    if (!hasPaymentWithoutTerminalStatus)
                    {
                        await UserInteractionService.ShowAlertAsync(SharedStrings.OperationFailedDueToPaymentTerminalStatus);
                    }

                    return hasPaymentWithoutTerminalStatus;
                }

                // Set once the user has been asked, so declining the dialog does not also raise
                // the generic failure alert.
                bool isActionAllowed = false;

                // The user is asked when any payment is not Success, or when any payment is
                // Success and the action is CHANGE. A DELETE on a voucher whose payments are all
                // Success falls through to the refusal below.
                if (response.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus != PaymentTerminalStatusEnum.Success) == true ||
                    (response.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus == PaymentTerminalStatusEnum.Success) == true && action == ItemActionEnum.CHANGE))
                {
                    // When any payment already succeeded on the terminal, the caller's message is
                    // replaced by the success-specific warning.
                    message = response.Data?.SaleVoucherPayments.Any(x => x.PaymentTerminalStatus == PaymentTerminalStatusEnum.Success) == true ?
                        SharedStrings.PaymentTerminalStatusSuccessByUserDialog : message;

                    var userConfirmedUpdate = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Warning, message);

                    isActionAllowed = true;

                    // 1. Yes => edit anyway
                    if (userConfirmedUpdate)
                    {
                        return true;
                    }
                }

                // Reached on refusal or when the user answers No; the server copy is still stored
                // locally so later checks see current data.
                await SaveSaleVoucherAndPublishChanges(response);

                if (!isActionAllowed)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.OperationFailedDueToPaymentTerminalStatus);
                }

                return false;
            }
        }

        /// <summary>
        /// Entity-changed messages are raised only inside this scope, so listeners learn about the
        /// downloaded voucher.
        /// </summary>
        private async Task SaveSaleVoucherAndPublishChanges(Api.Core.ApiResponse<SaleVoucher> response)
        {
            using (SaleVoucherService.DoWithEntityChangedMessageRaisingEnabled())
            {
                await SaleVoucherService.InsertOrUpdateEntitiesDownloadedFromApiAsync(Enumerables.Create(response.Data));
            }
        }

        /// <summary>
        /// Vouchers whose type is not SaleVoucher may only use cash types. Either way, only
        /// non-deleted types enabled for sale vouchers are considered.
        /// </summary>
        public List<PaymentType> LoadPaymentTypes(SaleVoucher saleVoucher, SaleVoucherPayment saleVoucherPayment = null)
        {
            var paymentTypes = saleVoucher.SaleVoucherType != SaleVoucherType.SaleVoucher
                ? App.Session.PaymentTypes.Where(x => !x.IsDeleted() && x.IsCash() && x.IsUsedInSaleVoucher).ToList()
                : App.Session.PaymentTypes.Where(x => !x.IsDeleted() && x.IsUsedInSaleVoucher).ToList();

            // The current payment's own type is added back even if the filter above dropped it, so
            // an existing payment can still show its type.
            if (saleVoucherPayment != null && paymentTypes.All(x => x.Guid != saleVoucherPayment.PaymentTypeGuid))
            {
                paymentTypes.Add(saleVoucherPayment.GetPaymentType());
            }

            // The current payment's type bypasses CanAddPayment; the others must pass it. The
            // result is sorted by name.
            return paymentTypes
                .Where(pt => saleVoucherPayment?.PaymentTypeGuid == pt.Guid || CanAddPayment(saleVoucher, pt))
                .OrderBy(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// A type is blocked when the voucher already has a payment of that type, unless the type
        /// is a card type and that payment has no successful terminal status. Example: an existing
        /// cash payment hides cash. A pending card payment hides the card type, while a card
        /// payment with terminal success leaves it available.
        /// </summary>
        private bool CanAddPayment(SaleVoucher saleVoucher, PaymentType paymentType)
        {
            return !saleVoucher.SaleVoucherPayments.Any(x =>
                x.PaymentTypeGuid == paymentType.Guid && (!paymentType.IsCreditCardType() || !x.HasSuccessTerminalStatus()));
        }

        /// <summary>
        /// Runs only when the fiscal module is supported and printing changed the document. The
        /// voucher is marked changed so the sync send picks it up.
        /// </summary>
        public override async Task SyncEntityAfterPrint(SaleVoucher document,
            DocumentPrintProcessingResult<SaleVoucher> documentPrintProcessingResult)
        {
            if (AppFeatureDetection.IsFiscalModuleSupported && documentPrintProcessingResult.WasDocumentUpdated)
            {
                document.Changed();

                var response = await Pohoda.Core.SyncManager.Instance.SyncSendItem(document);

                // A null response is treated as failure and shows the generic error text.
                if (response?.IsSuccess != true)
                {
                    await UserInteractionService.ShowMessageAsync(response?.ErrorMessage ?? SharedStrings.UnspecifiedError);
                }
            }
        }

        public override bool IsPaymentTypeAllowed(PaymentType paymentType)
        {
            return paymentType.IsUsedInSaleVoucher;
        }

        /// <summary>
        /// Valid outside the Slovak locale and for any non-card payment. Otherwise it is invalid
        /// when the voucher holds another card payment; the Guid comparison keeps the payment being
        /// edited from counting against itself.
        /// </summary>
        public async Task<bool> IsCreditCardPaymentValid(SaleVoucherPayment saleVoucherPayment, SaleVoucherPaymentDetailTransferData saleVoucherPaymentDetailTransferData)
        {
            if (!ApplicationLocale.IsSlovak)
            {
                return true;
            }

            if (!saleVoucherPayment.GetPaymentType().IsCreditCardType())
            {
                return true;
            }

            if (!saleVoucherPaymentDetailTransferData.SaleVoucher.SaleVoucherPayments.Where(x => x.GetPaymentType().IsCreditCardType() && x.Guid != saleVoucherPayment.Guid).Any())
            {
                return true;
            }

            await UserInteractionService.ShowAlertAsync(SharedStrings.MultipleCreditCardPaymentsCannotBeUsed);
            return false;
        }

        /// <summary>
        /// Each step runs even after an earlier one fails, and failures collapse into a single
        /// alert at the end. When original is null (for example after deletion), only current
        /// relations are resynced and the removed-items block is skipped.
        /// </summary>
        public override async Task SynchronizeRelatedEntitiesFromApiAsync(SaleVoucher saleVoucher, SaleVoucher originalSaleVoucher)
        {
            var isError = false;

            var originalItems = originalSaleVoucher?.Items;
            // Items not loaded on the voucher are read through the service by voucher Guid.
            var saleVoucherItems = saleVoucher.Items ?? await MvvmCross.Mvx.IoCProvider
                .Resolve<SaleVoucherService>().GetDocumentItemsAsync(saleVoucher.Guid);

            var relatedReceivedOrderItemIds = saleVoucherItems.Select(x => x.ReceivedOrderItemGuid)
                .WhereNotNull()
                .Distinct()
                .ToList();

            // Current relations are collected before the diff, so documents linked now are
            // resynced even if nothing changed.
            var relatedSaleVoucherItemIds = await GetRelatedSaleVoucherItemIds(saleVoucher, saleVoucherItems);

            EnumerableChanges<SaleVoucherItem> changedItems = null;

            if (originalItems != null)
            {
                // Original items with an empty Guid are excluded from the diff, because the diff
                // matches items by Guid.
                changedItems = saleVoucherItems.DetermineChangesFrom(originalItems.Where(x => !x.Guid.IsEmpty()), x => x.Guid);

                // Items removed by the edit no longer point at their received orders, so those
                // orders are found from the removed items and refreshed from the API.
                var relatedReceivedOrderItemIdsFromChanged = changedItems.RemovedItems.Select(x => x.ReceivedOrderItemGuid)
                    .WhereNotNull()
                    .Distinct();

                var receivedOrderIds =
                    await GetRelatedDocumentIds<ReceivedOrderItem, ReceivedOrderItemService, ReceivedOrderItemRepository>(
                        relatedReceivedOrderItemIdsFromChanged);

                if (receivedOrderIds.Any())
                {
                    var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<ReceivedOrder>(receivedOrderIds);

                    if (!syncFromApiResponse.IsSuccess)
                    {
                        isError = true;
                    }
                }

                // Sale vouchers refunded by removed items are refreshed in the same way.
                var relatedSaleVoucherItemIdsFromChanged = changedItems.RemovedItems.Select(x => x.RefundedDocumentItemGuid)
                    .WhereNotNull()
                    .Distinct().ToList();

                var saleVoucherItemIds =
                    await GetRelatedDocumentIds<SaleVoucherItem, SaleVoucherItemService, SaleVoucherItemRepository>(
                        relatedSaleVoucherItemIdsFromChanged);

                if (saleVoucherItemIds.Any())
                {
                    var syncFromApiResponse = await SyncManager.SynchronizeEntitiesFromApiAsync<SaleVoucher>(saleVoucherItemIds);

                    if (!syncFromApiResponse.IsSuccess)
                    {
                        isError = true;
                    }
                }
            }

            // Item templates and registration numbers are synced with the original and changed
            // items; a false result counts as an error.
            if (!await SynchronizeRelatedItemTemplatesAndRegistrationNumbers(saleVoucherItems, originalItems, changedItems))
            {
                isError = true;
            }

            // The received orders and sale vouchers still related to the current items are synced
            // last.
            var receivedOrderSyncResponse = await SynchronizeRelatedDocuments<ReceivedOrder, ReceivedOrderItem, ReceivedOrderItemService, ReceivedOrderItemRepository>(relatedReceivedOrderItemIds);
            var saleVoucherSyncResponse = await SynchronizeRelatedDocuments<SaleVoucher, SaleVoucherItem, SaleVoucherItemService, SaleVoucherItemRepository>(relatedSaleVoucherItemIds);

            if (!receivedOrderSyncResponse.IsOk || !saleVoucherSyncResponse.IsOk)
            {
                isError = true;
            }

            if (isError)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
            }
        }

        /// <summary>
        /// Reservation refunds link straight to the refunded items' Guids. SaleVoucher and
        /// ProformaInvoice refunds instead look up, by this voucher's item Guids, the items that
        /// refund them. Any other refund type yields an empty list.
        /// </summary>
        public async Task<List<Guid>> GetRelatedSaleVoucherItemIds(SaleVoucher saleVoucher, List<SaleVoucherItem> saleVoucherItems)
        {
            var relatedSaleVoucherItemIds = new List<Guid>();

            if (saleVoucher.RefundDocumentType == RefundDocumentTypeEnum.Reservation)
            {
                relatedSaleVoucherItemIds = saleVoucherItems.Select(x => x.RefundedDocumentItemGuid)
                    .WhereNotNull()
                    .Distinct()
                    .ToList();
            }
            else if (saleVoucher.RefundDocumentType.In(RefundDocumentTypeEnum.SaleVoucher, RefundDocumentTypeEnum.ProformaInvoice))
            {
                var saleVoucherItemIds = saleVoucherItems.Select(i => i.Guid).ToList();
                relatedSaleVoucherItemIds = await SaleVoucherService.GetRefundingSaleVoucherItemIds(saleVoucherItemIds);
            }

            return relatedSaleVoucherItemIds;
        }

        /// <summary>
        /// The progress indicator covers the connectivity check, the API delete and the related
        /// sync.
        /// </summary>
        public async Task DeleteSaleVoucherWithRelationToDocumentsAsync(SaleVoucher saleVoucher)
        {
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {
                // Offline, deletion stops with an alert before any local or remote change.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                    return;
                }

                Api.Core.ApiResponse response;

                // The entity-changed messages raised while deleting and saving locally reach
                // listeners only inside this scope.
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    response = await SyncManager.DeleteEntityOnApiAndSaveAsync(saleVoucher);
                }

                // On failure, related documents are not resynced.
                if (!response.IsSuccess)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncFailed);
                    return;
                }

                // A null original skips the removed-items diff, so only documents still linked
                // through the deleted voucher's items are refreshed.
                await SynchronizeRelatedEntitiesFromApiAsync(saleVoucher, null);
            }
        }
    }
}
