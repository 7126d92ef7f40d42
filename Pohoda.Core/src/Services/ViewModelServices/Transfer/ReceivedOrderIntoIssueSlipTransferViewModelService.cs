/*
 * Fits the shared received-order transfer flow to issue slips by supplying its base class's
 * overrides: message strings, navigation to either document, a server request for a slip concept,
 * and lookups of related documents in both directions. Every dependency is resolved from the
 * MvvmCross container at the point of use, so the class keeps no fields or state between calls.
 * Relation lookups reduce relation rows to Guid lists and pass them to the matching entity
 * service, while the navigation methods open the slip or order view model with a
 * NavigationParentItemDetail.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Velsara.Common.Util;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssueSlips;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    /// <summary>
    /// Transfer of a received order into an issue slip. It shows no include-options dialog, so the
    /// server decides what is copied.
    /// </summary>
    public class ReceivedOrderIntoIssueSlipTransferViewModelService : ReceivedOrderTransferViewModelServiceBase<IssueSlip, IssueSlipItem>
    {
        #region Overrides

        /// <summary>
        /// Each text is a fixed shared resource, so changing one alters only the issue-slip wording
        /// and not the invoice transfer's.
        /// </summary>
        protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedReceivedOrderToIssueSlip;
        protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferReceivedOrderToIssueSlip;
        protected override string TransferToDocument => SharedStrings.TransferToIssueSlip;
        protected override string ShowTargetDocumentDetail => SharedStrings.ShowIssueSlipDetailNumber;
        protected override string ShowSourceDocumentDetail => SharedStrings.ShowReceivedOrderDetailNumber;

        /// <summary>
        /// Forwards the caller's navigation item unchanged, unlike ShowTargetDocument, which builds
        /// one from a bare Guid.
        /// </summary>
        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssueSlipViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
        }

        /// <summary>
        /// Requests an issue slip concept for the order by its Guid only; no user choices are
        /// passed with it.
        /// </summary>
        protected override async Task<CommonOperationResult<ApiResponse<IssueSlip>>> CreateDocumentConceptFromDocument(ReceivedOrder sourceDocument, CancellationToken cancellationToken)
        {
            // The response is wrapped as an Ok result without being inspected, so any failure it
            // carries reaches the caller only inside the response itself.
            var apiResponse = await Mvx.IoCProvider.Resolve<IssueSlipApiClient>().CreateIssueSlipConceptFromReceivedOrder(sourceDocument.Guid, cancellationToken);
            return CommonOperationResult.OkWithValue(apiResponse);
        }

        protected override void SetExchangeRateAndExchangeRateQuantity(IssueSlip issueSlip)
        {
            // Feeds the slip's own rate and quantity back into its setter, so whatever that setter
            // derives from them is recomputed from the values already on the slip.
            issueSlip.SetExchangeRateAndExchangeRateQuantity(issueSlip.ExchangeRate, issueSlip.ExchangeRateQuantity);
        }

        /// <summary>
        /// Loads the issue slips linked to this order as targets. Relations with no target id are
        /// ignored, and a null result gives an empty list.
        /// </summary>
        protected override async Task<List<IssueSlip>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            var targetDocumentRelationInfo = await Mvx.IoCProvider.Resolve<ReceivedOrderService>().LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssueSlip, IssueSlipItem>(sourceDocumentId);
            // Only the first null-conditional matters, since Where and Select never return null;
            // rows with target ids A, null and B give the list [A, B].
            var guids = targetDocumentRelationInfo?.Where(x => x.TargetDocumentId.HasValue)?.Select(x => x.TargetDocumentId.Value)?.ToList();
            // An empty list is still passed to GetEntityList rather than returning early.
            guids ??= new List<Guid>();
            return Mvx.IoCProvider.Resolve<IssueSlipService>().GetEntityList(guids);
        }

        /// <summary>
        /// Loads the orders recorded as sources of this issue slip. Null source ids are filtered
        /// out and a null result becomes an empty list.
        /// </summary>
        protected override async Task<List<ReceivedOrder>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            // Here the slip service answers as the target side, the mirror of the source-side
            // lookup above.
            var sourceDocumentRelationInfo = await Mvx.IoCProvider.Resolve<IssueSlipService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<ReceivedOrder, ReceivedOrderItem>(targetDocumentId);
            var guids = sourceDocumentRelationInfo?.Where(x => x.SourceDocumentId.HasValue)?.Select(x => x.SourceDocumentId.Value)?.ToList();
            guids ??= new List<Guid>();
            return Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetEntityList(guids);
        }

        /// <summary>
        /// The navigation item carries only the Guid, so the slip is opened by its id alone.
        /// </summary>
        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                     .Navigate<IssueSlipViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = targetDocumentId });
        }

        /// <summary>
        /// Names the detail-choice entry that stands for the target slip, paired with the source
        /// choice below.
        /// </summary>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowIssueSlip;

        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                     .Navigate<ReceivedOrderViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = sourceDocumentId });
        }

        /// <summary>
        /// Same order entry as the invoice transfer uses, since the source side is a received order
        /// in both.
        /// </summary>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder;

        #endregion
    }
}
