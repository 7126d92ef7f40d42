/*
 * Runs the flow that creates a refund for an existing sale voucher and opens it for editing.
 * RefundSaleVoucher checks, in order, the voucher's own rules, the user's right to add one
 * voucher, the network connection and the sync state, then shows a busy state and calls Refund.
 * Refund asks the server for a refunding concept under a progress indicator, and
 * CheckRefundResultAndNavigateToRefundingDocument shows any storage-rights message, puts the
 * returned voucher in NavigationStaticCache and opens SaleVoucherViewModel in edit mode. Services
 * and view models are resolved from the MvvmCross IoC container on first use and cached in fields.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.BusyActionActivator;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Velsara.Common.Extensions.CommonExtensions;

namespace Pohoda.Core.Services.SaleVoucherRefundService
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class SaleVoucherRefundService : ISaleVoucherRefundService
    {
        /// <summary>
        /// Replaced on each refund attempt that passes the checks, and its token is handed to the
        /// server call in CreateRefundingSaleVoucherConcept.
        /// </summary>
        private CancellationTokenSource saleVoucherRefundCancellationTokenSource;
        private IBusyActionActivatorService busyActionActivatorService;
        private IUserInteractionService userInteractionService;
        /// <summary>
        /// Cached on first read, so later refunds by this instance keep using the view model that
        /// was on top at that moment, even if another screen is on top now.
        /// </summary>
        private IBusyActionSupportViewModel viewModel;
        private IProgressIndicatorViewModel progressViewModel;

        protected IUserInteractionService UserInteractionService
        {
            get
            {
                if (userInteractionService == null)
                    userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>();

                return userInteractionService;
            }
        }

        private IBusyActionActivatorService BusyActionActivatorService
        {
            get
            {
                if (busyActionActivatorService == null)
                    busyActionActivatorService = Mvx.IoCProvider.Resolve<IBusyActionActivatorService>();

                return busyActionActivatorService;
            }
        }

        private IBusyActionSupportViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                    viewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopBusyActionSupportViewModel;

                return viewModel;
            }
        }

        private IProgressIndicatorViewModel ProgressViewModel
        {
            get
            {
                if (progressViewModel == null)
                    progressViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel;

                return progressViewModel;
            }
        }

        public async Task RefundSaleVoucher(SaleVoucher sourceDocument)
        {
            try
            {
                // The local document rules are checked first because they need no service call, no
                // network and no alert.
                if (!CanRefundSaleVoucher(sourceDocument))
                    return;

                if (!(await CanAddNewEntity()))
                    return;

                if (!CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.ForSaleVoucherRedundYouNeedInternetConnection);
                    return;
                }

                // Only the source Guid is sent to the server, so a voucher with local changes not
                // yet synced is refused with an alert.
                if (sourceDocument.IsNotSynced)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.ForSaleVoucherRefundYouNeedSynchronization);
                    return;
                }

                // Cancels the token of any earlier request from this instance before a new source
                // replaces it.
                saleVoucherRefundCancellationTokenSource?.Cancel();
                saleVoucherRefundCancellationTokenSource = new CancellationTokenSource();
                // The loading text is set before the busy action starts, so the busy state shows
                // the refund text from the start.
                ViewModel.LoadingText = SharedStrings.SaleVoucherRefunding;
                BusyActionActivatorService.StartBusyAction();
                await Refund(sourceDocument);
            }
            catch (Exception ex)
            {
                // Any exception from the checks, the server call or the result handling,
                // cancellation included, is logged under this method's name and ends in a generic
                // alert.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(RefundSaleVoucher)}"));
                await UserInteractionService.ShowAlertAsync(SharedStrings.UnspecifiedError);
            }
            finally
            {
                // Runs on every exit, including the early returns that happen before
                // StartBusyAction is called.
                BusyActionActivatorService.FinishBusyAction();
            }
        }

        /// <summary>
        /// Only a plain sale voucher with a total with VAT of zero or more can be refunded, so a
        /// voucher with a negative total returns false, as does one of the two settlement refund
        /// types.
        /// </summary>
        public bool CanRefundSaleVoucher(SaleVoucher sourceDocument)
        {
            if (sourceDocument.SaleVoucherType != SaleVoucherType.SaleVoucher)
                return false;

            if (sourceDocument.TotalPriceWithVAT < 0)
                return false;

            if (sourceDocument.RefundDocumentType.In(RefundDocumentTypeEnum.SettlementOfProFormaInvoice, RefundDocumentTypeEnum.AdvanceInvoiceSettlement))
                return false;

            return true;
        }

        private async Task<bool> CanAddNewEntity()
        {
            // The 1 is the number of sale vouchers about to be added.
            return await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>()
                .CanAddNewEntity<SaleVoucher>(1);
        }

        private async Task Refund(SaleVoucher sourceDocument)
        {
            // A false result stops the refund before any server call is made.
            if (!await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(sourceDocument, DocumentActionEnum.Copy))
                return;

            CommonOperationResult<ApiResponse<SaleVoucher>> result;
            // The indicator covers only the server call and ends when the using block is left,
            // whether the call returns or throws.
            using (ProgressViewModel.DoWithProgressIndicator(SharedStrings.SaleVoucherRefundingInProgress))
            {
                result = await CreateRefundingSaleVoucherConcept(sourceDocument.Guid);
            }

            if (result != null)
                await CheckRefundResultAndNavigateToRefundingDocument(result);
        }

        private async Task CheckRefundResultAndNavigateToRefundingDocument(CommonOperationResult<ApiResponse<SaleVoucher>> result)
        {
            // A failed result ends the flow without an alert.
            if (!result.IsOk)
                return;

            #region Determine and show info messages

            // The cast requires the returned voucher to support additional infos; if it does not,
            // the exception reaches the catch in RefundSaleVoucher.
            IAdditionalInfoDto noStorageRightInfo =
                ((IAdditionalInfoListSupport)result.Value.Data)
                    .GetFirstAdditionalInfoByCode("ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights");

            if (noStorageRightInfo != null)
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SaleVoucherRefunding, noStorageRightInfo.Message);

            #endregion

            // The new voucher is handed over through the static cache because the navigation
            // parameter carries Guid.Empty instead of an id.
            NavigationStaticCache.CachedObject = result.Value.Data;
            try
            {
                var navigationParam = new NavigationParentItemDetail {
                    Guid = Guid.Empty,
                    IsInEditMode = true
                };

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SaleVoucherViewModel, NavigationParentItemDetail>(navigationParam);
            }
            catch (Exception e)
            {
                // Navigation errors are only logged; the user gets no alert and the outer catch is
                // not reached.
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(CheckRefundResultAndNavigateToRefundingDocument)}"));
            }
        }

        /// <summary>
        /// Whatever the client returns is wrapped with OkWithValue, so a server failure reaches the
        /// caller as an exception and not as a failed result.
        /// </summary>
        protected async Task<CommonOperationResult<ApiResponse<SaleVoucher>>> CreateRefundingSaleVoucherConcept(Guid sourceDocumentGuid)
        {
            var response = await Mvx.IoCProvider.Resolve<SaleVoucherApiClient>()
                .CreateRefundingSaleVoucherConcept(sourceDocumentGuid, saleVoucherRefundCancellationTokenSource.Token);

            return CommonOperationResult.OkWithValue(response);
        }
    }
}
