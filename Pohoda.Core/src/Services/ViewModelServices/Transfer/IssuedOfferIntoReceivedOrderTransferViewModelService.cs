/*
 * Supplies the issued-offer-to-received-order specifics for the shared document transfer flow:
 * dialog texts, the server call that builds a received-order concept from an offer, two-way
 * lookups of linked documents, and navigation to their detail screens. Services are resolved from
 * the MvvmCross IoC container when used, and the class holds no fields. It also adds
 * HandleRelationToTargetDocument, which takes a saved received order, finds the offers its items
 * came from, and, once the user agrees, turns on synchronization to Pohoda for the offers where it
 * is off. Each such offer is saved locally first and then sent through SyncManager.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.ReceivedOrders;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    /// <summary>
    /// Binds the offer transfer base to ReceivedOrder and ReceivedOrderItem as the target document
    /// and item types.
    /// </summary>
    public class IssuedOfferIntoReceivedOrderTransferViewModelService : IssuedOfferTransferViewModelServiceBase<ReceivedOrder, ReceivedOrderItem>
    {
        /// <inheritdoc/>
        protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedIssuedOfferToReceivedOrder;

        /// <inheritdoc/>
        protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferTheIssuedOfferToTheReceivedOrder;

        /// <inheritdoc/>
        protected override string TransferToDocument => SharedStrings.TransferToReceivedOrder;
        
        /// <inheritdoc/>
        protected override string ShowTargetDocumentDetail => SharedStrings.ShowReceivedOrderDetail;
        
        /// <inheritdoc/>
        protected override string ShowSourceDocumentDetail => SharedStrings.ShowIssuedOfferNumber;

        /// <inheritdoc/>
        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
        {
            // Passes the caller's navigation detail through unchanged to the received order
            // screen.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceivedOrderViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
        }

        /// <inheritdoc/>
        protected override async Task<CommonOperationResult<ApiResponse<ReceivedOrder>>> CreateDocumentConceptFromDocument(IssuedOffer sourceDocument, CancellationToken cancellationToken)
        {
            // The response is wrapped as success regardless of its content; exceptions from the
            // API client propagate to the caller.
            return CommonOperationResult.OkWithValue(await Mvx.IoCProvider.Resolve<ReceivedOrderApiClient>().CreateReceivedOrderConceptFromIssuedOffer(sourceDocument.Guid, cancellationToken));
        }

        /// <summary>
        /// Pushes one offer to the server through the SyncManager singleton;
        /// HandleRelationToTargetDocument calls it only after the offer has been saved locally.
        /// </summary>
        private async Task UpdateSourceDocument(IssuedOffer sourceDocument)
        {
            // The send is awaited, so an exception from SyncSendItem surfaces in the calling loop.
            var apiResponse = CommonOperationResult.OkWithValue(await SyncManager.Instance.SyncSendItem(sourceDocument));
        }

        /// <inheritdoc/>
        protected override void SetExchangeRateAndExchangeRateQuantity(ReceivedOrder receivedOrder) => receivedOrder.SetExchangeRateAndExchangeRateQuantity(receivedOrder.ExchangeRate, receivedOrder.ExchangeRateQuantity);

        /// <inheritdoc/>
        protected override async Task<List<ReceivedOrder>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            // Loads offer-to-order relations starting from the offer.
            var relationInfosToTarget = await Mvx.IoCProvider.Resolve<IssuedOfferService>().LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<ReceivedOrder, ReceivedOrderItem>(sourceDocumentId);
            // Relations without a target id are dropped and a null result becomes an empty list;
            // duplicate GUIDs are not removed.
            var receivedOrderGuids = relationInfosToTarget?.Where(x => x.TargetDocumentId.HasValue)?.Select(x => x.TargetDocumentId.Value)?.ToList() ?? new List<Guid>();

            return await Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetEntityListAsync(receivedOrderGuids);
        }

        /// <inheritdoc/>
        protected override async Task<List<IssuedOffer>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            // Loads offer-to-order relations starting from the order.
            var relationInfosToSource = await Mvx.IoCProvider.Resolve<ReceivedOrderService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<IssuedOffer, IssuedOfferItem>(targetDocumentId);
            // Same filtering as the target lookup, applied to SourceDocumentId.
            var issuedOfferGuids = relationInfosToSource?.Where(x => x.SourceDocumentId.HasValue)?.Select(x => x.SourceDocumentId.Value)?.ToList() ?? new List<Guid>();

            return await Mvx.IoCProvider.Resolve<IssuedOfferService>().GetEntityListAsync(issuedOfferGuids);
        }

        /// <inheritdoc/>
        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            // Opens the order detail with a navigation detail holding only its GUID.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ReceivedOrderViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = targetDocumentId });
        }

        /// <inheritdoc/>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder;

        /// <inheritdoc/>
        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            // Opens the offer detail with a navigation detail holding only its GUID.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedOfferViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = sourceDocumentId });
        }

        /// <inheritdoc/>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowIssuedOffer;
        
        /// <summary>
        /// Handles creating a relation to target document.
        /// </summary>
        /// <param name="targetDocument">Target document</param>
        /// <returns>Task to track the method end.</returns>
        public async Task HandleRelationToTargetDocument(ReceivedOrder targetDocument)
        {
            // When the company as a whole does not synchronize documents to Pohoda, nothing is
            // asked or changed.
            if (!App.Session.Company.IsDocumentSynchronizationToPhEnabled)
            {
                return;
            }

            // These are offer item GUIDs, not offer GUIDs: Distinct runs on the nullable values
            // before unwrapping, so items carrying A, A, B and none give [A, B].
            var issuedOfferGuids = targetDocument.Items.Where(x => x.IssuedOfferItemGuid.HasValue).Select(x => x.IssuedOfferItemGuid).Distinct().Select(x => x.Value).ToList();
            // An order with no items taken from an offer needs no dialog.
            if (!issuedOfferGuids.Any())
            {
                return;
            }

            // Loads the offers owning those items and keeps only those whose own synchronization
            // flag is off, since offers already enabled need no change.
            var issuedOffers = Mvx.IoCProvider.Resolve<IssuedOfferService>()
                .GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(issuedOfferGuids)
                .Where(x => !x.IsDocumentSynchronizationToPhEnabled)
                .ToList();

            if (issuedOffers.Any())
            {
                // The dialog text is the explanation, a blank line, then one line per offer built
                // from SharedStrings.IssuedOfferNumber and its DocumentNumber.
                var dialogText = SharedStrings.LinkedIssuedOfferAllovedSynchronizationToPohoda + Environment.NewLine;
                dialogText += Environment.NewLine;
                dialogText = issuedOffers.Aggregate(dialogText, (current, issuedOffer) => current + string.Format(SharedStrings.IssuedOfferNumber, issuedOffer.DocumentNumber) + Environment.NewLine);

                // Records that the dialog was opened; a No answer is logged no further and leaves
                // every offer unchanged.
                LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("LinkedIssuedOfferSynchronizationDialog").WithEventProperty("ActionType", "DialogOpened"));
                if (await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.IssuedOfferTransferToReceivedOrderTitle, dialogText))
                {
                    LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("LinkedIssuedOfferSynchronizationDialog").WithEventProperty("ActionType", "YesClicked"));

                    // Offers are processed one at a time, each save and send awaited in turn, so
                    // an exception stops the loop and leaves the remaining offers unchanged.
                    foreach (var issuedOffer in issuedOffers)
                    {
                        issuedOffer.IsDocumentSynchronizationToPhEnabled = true;
                        // Changed() is called after the flag is set and before the save, so the
                        // save below follows the modified entity.
                        issuedOffer.Changed();

                        await DocumentService.UpdateEntityAsync(issuedOffer);
                        // Runs after the local save, so the same object, flag already set, is what
                        // gets sent.
                        await UpdateSourceDocument(issuedOffer);
                    }
                }
            }
        }
    }
}
