/*
 * Adapts the received-order transfer base so that it produces issued invoices.
 * SetTransferDialogArgsIfNeeded reloads the order with its items and checks for undelivered items
 * and unfinished issue-slip relations. From that it presets the two checkboxes of a transfer
 * dialog and, if the user confirms, keeps the chosen args in a field.
 * CreateDocumentConceptFromDocument then reads that field to request an invoice concept from the
 * issued-invoice API, so it depends on the dialog step having returned true first. The other
 * overrides supply prompt strings, relation lookups in both directions, and navigation to invoice
 * or order detail.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using ReceivedOrderTransferDialogService = Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    public class ReceivedOrderIntoInvoiceTransferViewModelService : ReceivedOrderTransferViewModelServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        #region Private props

        /// <summary>
        /// Backing field for ReceivedOrderService; it stays null until the property is first read.
        /// </summary>
        private ReceivedOrderService receivedOrderService;
        /// <summary>
        /// Holds the args the user confirmed in the last dialog. SetTransferDialogArgsIfNeeded
        /// resets it to null each time and assigns it only when the dialog returns true.
        /// </summary>
        private ReceivedOrderTransferDialogService.ReceivedOrderTransferDialogArgs receivedOrderTransferDialogArgs;

        #endregion

        #region Public props

        /// <summary>
        /// Resolved from the IoC container on first access and cached in the field for later calls.
        /// </summary>
        public ReceivedOrderService ReceivedOrderService => receivedOrderService ??= Mvx.IoCProvider.Resolve<ReceivedOrderService>();

        #endregion

        #region Overrides

        protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedOrderToInvoice;
        protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferTheOrderToTheInvoiceIssued;
        protected override string TransferToDocument => SharedStrings.TransferToInvoice;
        protected override string ShowTargetDocumentDetail => SharedStrings.ShowInvoiceDetail;
        protected override string ShowSourceDocumentDetail => SharedStrings.ShowReceivedOrderDetailNumber;

        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
        }

        protected override async Task<bool> SetTransferDialogArgsIfNeeded(ReceivedOrder receivedOrder, CancellationToken cancellationToken)
        {
            // Cleared first so that a cancelled dialog leaves no checkbox choices from an earlier
            // transfer behind.
            receivedOrderTransferDialogArgs = null;
            // Reloads the order by Guid with its children, because the loop below reads Items and
            // the passed instance is replaced with this one.
            receivedOrder = await ReceivedOrderService.GetEntityWithChildrenAsync(receivedOrder.Guid, cancellationToken);
            // An item counts as unfinished while Delivered is below Quantity. For example,
            // Quantity 5 with Delivered 3 is kept, while 5 and 5 is dropped.
            var unfinishedReceivedOrderItems = receivedOrder.Items.Where(x => x.Delivered < x.Quantity).Select(s => s.Guid).ToList();
            // Looks up unfinished issue-slip relations for this one order only.
            var relationInfos = await ReceivedOrderService.LoadUnfinishedIssueSlipRelationInfoAsync(new List<Guid> { receivedOrder.Guid }, cancellationToken);

            // Starting state: both checkboxes are enabled, the order is included and the issue
            // slip is not.
            ReceivedOrderTransferDialogService.ReceivedOrderTransferDialogArgs choiceReceivedOrderTransferDialogArgs = new ReceivedOrderTransferDialogService.ReceivedOrderTransferDialogArgs
            {
                CheckBoxIncludeReceivedOrderEnabled = true,
                CheckBoxIncludeIssueSlipEnabled = true,
                CheckBoxIncludeReceivedOrderDefaultValue = true,
                CheckBoxIncludeIssueSlipDefaultValue = false
            };

            // When every item is delivered but issue slips remain, only slip content is left to
            // invoice. The order checkbox is therefore unchecked and locked, and the slip checkbox
            // is checked.
            if (unfinishedReceivedOrderItems.IsNullOrEmpty() && !relationInfos.IsNullOrEmpty())
            {
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeReceivedOrderDefaultValue = false;
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeIssueSlipDefaultValue = true;
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeReceivedOrderEnabled = false;
            }

            // With no issue-slip relations, the slip checkbox is forced off and disabled. This
            // cannot undo the block above, which only runs when relations exist.
            if (relationInfos.IsNullOrEmpty())
            {
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeIssueSlipDefaultValue = false;
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeIssueSlipEnabled = false;
            }

            // A Finished order with issue slips gets the same settings as the fully delivered
            // case, even if some items are still undelivered.
            if (receivedOrder.OrderStatus == OrderStatusEnum.Finished && !relationInfos.IsNullOrEmpty())
            {
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeReceivedOrderDefaultValue = false;
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeReceivedOrderEnabled = false;
                choiceReceivedOrderTransferDialogArgs.CheckBoxIncludeIssueSlipDefaultValue = true;
            }
            var receivedOrderTransferDialogService = Mvx.IoCProvider.Resolve<IReceivedOrderTransferDialogService>();
            // A false result ends the transfer and leaves the args field null.
            if (!await receivedOrderTransferDialogService.ShowDialog(choiceReceivedOrderTransferDialogArgs))
            {
                return false;
            }

            receivedOrderTransferDialogArgs = choiceReceivedOrderTransferDialogArgs;

            return true;
        }

        protected override async Task<CommonOperationResult<ApiResponse<IssuedInvoice>>> CreateDocumentConceptFromDocument(ReceivedOrder receivedOrder, CancellationToken cancellationToken)
        {
            var issuedInvoiceApiClient = Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>();
            // Sends the checkbox values the user confirmed, read from the stored args rather than
            // from the defaults set above.
            var apiResponseIssuedInvoice = await issuedInvoiceApiClient.CreateInvoiceConceptFromReceivedOrder(receivedOrder.Guid,
                                                                                                               receivedOrderTransferDialogArgs.CheckBoxIncludeReceivedOrderValue,
                                                                                                               receivedOrderTransferDialogArgs.CheckBoxIncludeIssueSlipValue,
                                                                                                               cancellationToken);
            // Wraps the API response as a success without inspecting it here.
            return CommonOperationResult.OkWithValue(apiResponseIssuedInvoice);
        }

        protected override void SetExchangeRateAndExchangeRateQuantity(IssuedInvoice issuedInvoice)
        {
            // Passes the invoice's own current rate and quantity back through its setter method.
            issuedInvoice.SetExchangeRateAndExchangeRateQuantity(issuedInvoice.ExchangeRate, issuedInvoice.ExchangeRateQuantity);
        }

        protected override async Task<List<IssuedInvoice>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            var targetDocumentRelationInfo = await ReceivedOrderService.LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice, IssuedInvoiceItem>(sourceDocumentId);
            // Relations without a TargetDocumentId are skipped. If the service returns null, the
            // null-conditional chain yields null, and the next line turns that into an empty list.
            var guids = targetDocumentRelationInfo?.Where(x => x.TargetDocumentId.HasValue)?.Select(x => x.TargetDocumentId.Value)?.ToList();
            guids ??= new List<Guid>();
            // Loads the invoices for the collected ids; an empty list is passed when no relation
            // has a target.
            return Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetEntityList(guids);
        }

        protected override async Task<List<ReceivedOrder>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            // Mirror of the target lookup, starting from the invoice side and collecting
            // SourceDocumentId values instead.
            var sourceDocumentRelationInfo = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<ReceivedOrder, ReceivedOrderItem>(targetDocumentId);
            var guids = sourceDocumentRelationInfo?.Where(x => x.SourceDocumentId.HasValue)?.Select(x => x.SourceDocumentId.Value)?.ToList();
            guids ??= new List<Guid>();
            return ReceivedOrderService.GetEntityList(guids);
        }

        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            // Opens invoice detail with a parameter that carries only the Guid.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                     .Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = targetDocumentId });
        }

        /// <summary>
        /// Choice value the base uses for the show-invoice option.
        /// </summary>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowIssuedInvoice;

        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            // Opens received-order detail with a parameter that carries only the Guid.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                     .Navigate<ReceivedOrderViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = sourceDocumentId });
        }

        /// <summary>
        /// Choice value the base uses for the show-received-order option.
        /// </summary>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder;

        #endregion
    }
}
