/*
 * Fills in the generic received-order transfer flow for sale vouchers as the target. It supplies
 * the prompt and error texts and the navigation to the sale voucher and received order screens. It
 * also calls the API that creates a sale voucher concept from a received order. Related documents
 * are found in both directions from relation records, and only the ids that are present are
 * loaded. The exchange rate step does nothing here, so a created voucher keeps its own values.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.Api.SyncableEntities.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    public class ReceivedOrderIntoSaleVoucherTransferViewModelService : ReceivedOrderTransferViewModelServiceBase<SaleVoucher, SaleVoucherItem>
    {
        protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedReceivedOrderToSaleVoucher;
        protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferReceivedOrderToSaleVoucher;

        protected override string TransferToDocument => SharedStrings.TransferToSaleVoucher;
        protected override string ShowTargetDocumentDetail => SharedStrings.ShowSaleVoucherDetailNumber;

        protected override string ShowSourceDocumentDetail => SharedStrings.ShowReceivedOrderDetailNumber;

        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail) =>
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SaleVoucherViewModel, NavigationParentItemDetail>(navigationParentItemDetail);

        /// <summary>
        /// The API response is always wrapped as a successful result. An exception from the client
        /// is not caught here and propagates to the caller.
        /// </summary>
        protected override async Task<CommonOperationResult<Core.Api.Core.ApiResponse<SaleVoucher>>> CreateDocumentConceptFromDocument(ReceivedOrder sourceDocument, CancellationToken cancellationToken = default) =>
            CommonOperationResult.OkWithValue(await Mvx.IoCProvider.Resolve<SaleVoucherApiClient>().CreateSaleVoucherConceptFromReceivedOrder(sourceDocument.Guid, cancellationToken));

        /// <summary>
        /// Left empty on purpose, so the sale voucher's exchange rate and exchange rate quantity
        /// are not changed after creation.
        /// </summary>
        protected override void SetExchangeRateAndExchangeRateQuantity(SaleVoucher saleVoucher)
        {
            // For now there is no need for it in this case.
            // Default behaviour for Shop Sale Voucher does not have exchange rate or exchange rate quantity.
        }

        protected override async Task<List<SaleVoucher>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            var relationInfoList = await Mvx.IoCProvider.Resolve<ReceivedOrderService>().LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<SaleVoucher, SaleVoucherItem>(sourceDocumentId);
            // Relations without a target id are skipped, so the Guid cast cannot fail. A null
            // relation list becomes an empty id list.
            var documentGuidList = relationInfoList?.Where(x => x.TargetDocumentId != null).Select(x => (Guid)x.TargetDocumentId).ToList() ?? new List<Guid>();
            return await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetEntityListAsync(documentGuidList);
        }
        protected override async Task<List<ReceivedOrder>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            var relationInfoList = await Mvx.IoCProvider.Resolve<SaleVoucherService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<ReceivedOrder, ReceivedOrderItem>(targetDocumentId);
            // Mirrors the target lookup: relations without a source id are dropped, and a null
            // list becomes empty.
            var documentGuidList = relationInfoList?.Where(x => x.SourceDocumentId != null).Select(x => (Guid)x.SourceDocumentId).ToList() ?? new List<Guid>();
            return await Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetEntityListAsync(documentGuidList);
        }
        /// <summary>
        /// Opens the sale voucher by id only, without the startup or restore flags.
        /// </summary>
        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SaleVoucherViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail() { Guid = targetDocumentId });
        }
        /// <summary>
        /// These choice values link the detail menu entries to the ShowTargetDocument and
        /// ShowSourceDocument navigations.
        /// </summary>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowSaleVoucher;
        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceivedOrderViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail() { Guid = sourceDocumentId });
        }

        protected override ChoiceEnums.ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder;
    }
}
