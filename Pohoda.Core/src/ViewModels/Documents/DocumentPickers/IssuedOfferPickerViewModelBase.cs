/*
 * Shared base for pickers whose source documents are issued offers. It fixes the texts shown to
 * the user and fetches the pending offers for a business partner and currency from the API as grid
 * rows. It then loads full offers with their items by item id through IssuedOfferService.
 * Target-specific steps are left to subclasses such as the received-order picker.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    public abstract class IssuedOfferPickerViewModelBase<TTargetDocument, TTargetDocumentItem> : DocumentPickerViewModelBase<IssuedOffer, IssuedOfferItem, TTargetDocument, TTargetDocumentItem, UnfinishedIssuedOfferTransferGridRow>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        IssuedOfferApiClient issuedOfferApiClient;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and then cached in the field for
        /// the rest of this view model's life.
        /// </summary>
        private IssuedOfferApiClient IssuedOfferApiClient => issuedOfferApiClient ?? (issuedOfferApiClient = Mvx.IoCProvider.Resolve<IssuedOfferApiClient>());

        protected override string DocumentTransferAgendaTitle => SharedStrings.IssuedOfferTransfer;
        protected override string ErrorMessageWhenInternetIsUnavailable => SharedStrings.ForIssuedOffersTransferYouNeedInternetConnection;
        protected override string UnfinishedDocumentText => SharedStrings.PendingIssuedOffers;
        protected override string LoadingDocumentsToTransferText => SharedStrings.LoadingIssuedOffersToTransfer;

        protected override async Task<List<IssuedOffer>> LoadDocumentsWithDocumentItemsByItemIdsAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
        {
            // Looks up by offer item guid, returning each offer that contains a picked item along
            // with its items.
            var issuedDocuments = await Mvx.IoCProvider.Resolve<IssuedOfferService>().GetDocumentsWithItemsByDocumentItemGuidsAsync(ids, cancellationToken);
            return issuedDocuments;
        }

        /// <summary>
        /// Success returns the API rows wrapped as grid rows. A failed response alerts the user,
        /// closes the picker and yields an empty list. An exception from the call propagates after
        /// the busy action is finished.
        /// </summary>
        protected override async Task<List<DocumentPickerGridRow<UnfinishedIssuedOfferTransferGridRow>>> CreateGridRowListFromPendingDocuments(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken cancellationToken = default)
        {
            try
            {
                ApiResponse<List<UnfinishedIssuedOfferTransferGridRow>> response = await IssuedOfferApiClient.GetPendingIssuedOffersForTransferIntoDocument(businessPartnerGuid, currencyGuid, cancellationToken);
                if (response.IsSuccess)
                {
                    return DocumentPickerGridRow<UnfinishedIssuedOfferTransferGridRow>.CreateGridRowListFromDocument(response.Data);
                }

                // Shown only for a non-success response, and awaited before the busy action is
                // finished.
                await UserInteractionService.ShowAlertAsync(SharedStrings.UnableToIssuedOfferListOfPendingOrders);
            }
            finally
            {
                // Runs on every path, including exceptions, so the busy state never outlives this
                // call.
                BusyActionActivatorService.FinishBusyAction();
            }

            // Reached only after a failed response. Closing the picker here means the empty list
            // is never displayed.
            CloseSelf();
            return new List<DocumentPickerGridRow<UnfinishedIssuedOfferTransferGridRow>>();
        }
    }
}
