/*
 * Picker that transfers issued offers into a received order. It provides the order-specific steps:
 * a server call that adds the chosen offers into the order concept, removal of items that came
 * from unselected offer items, and the storage-rights warning.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    public class IssuedOfferIntoReceivedOrderPickerViewModel : IssuedOfferPickerViewModelBase<ReceivedOrder, ReceivedOrderItem>
    {
        protected override void RemoveUnselectedDocumentItems(ReceivedOrder document, Guid documentItemId)
        {
            // Only items whose IssuedOfferItemGuid matches are removed. Items with no offer link
            // remain.
            document.Items.RemoveAll(x => x.IssuedOfferItemGuid.HasValue && x.IssuedOfferItemGuid == documentItemId);
        }

        protected override async Task<ApiResponse> AddDocumentsIntoDocumentConcept(ReceivedOrder document, IEnumerable<Guid> documentIds)
        {
            // The result comes back unchanged, so the base class decides how success or failure is
            // handled.
            var result = await ReceivedOrderApiClient.AddIssuedOffersIntoReceivedOrderConcept(document, documentIds);

            return result;
        }

        protected override async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(ReceivedOrder targetDocument, string documentTransferAgendaTitle)
        {
            // Uses the DocumentTransferAgendaTitle property rather than the parameter, with a
            // service resolved per call.
            await Mvx.IoCProvider.Resolve<IssuedOfferIntoReceivedOrderTransferViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(targetDocument, DocumentTransferAgendaTitle);
        }
    }
}
