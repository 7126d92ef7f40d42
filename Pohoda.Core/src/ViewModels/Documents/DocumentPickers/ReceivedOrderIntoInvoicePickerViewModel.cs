/*
 * Picker that transfers received orders into an issued invoice. It adds the invoice-specific steps
 * to the shared received-order picker: a server call that adds the orders into the invoice
 * concept, removal of items from unselected order items, and the storage-rights warning.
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
    using IssuedInvoice = Pohoda.Core.DataModels.Documents.IssuedInvoice;
    public class ReceivedOrderIntoInvoicePickerViewModel : ReceivedOrderPickerViewModelBase<IssuedInvoice, IssuedInvoiceItem>
    {
        protected override async Task<ApiResponse> AddDocumentsIntoDocumentConcept(IssuedInvoice issuedInvoice, IEnumerable<Guid> receivedOrderIds)
        {
            // Passes the invoice and the order ids to the invoice API. The server fills the
            // concept, and the response is returned as is.
            var result = await IssuedInvoiceApiClient.AddReceivedOrdersIntoInvoiceConcept(issuedInvoice, receivedOrderIds);

            return result;
        }

        protected override void RemoveUnselectedDocumentItems(IssuedInvoice issuedInvoice, Guid documentItemId)
        {
            // Removes only invoice items linked to the given order item. Items with a null
            // ReceivedOrderItemGuid are never touched.
            issuedInvoice.Items.RemoveAll(x => x.ReceivedOrderItemGuid.HasValue && x.ReceivedOrderItemGuid == documentItemId);
        }

        protected override async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(IssuedInvoice targetDocument, string documentTransferAgendaTitle)
        {
            // Uses the DocumentTransferAgendaTitle property rather than the parameter. The service
            // is resolved from the MvvmCross container per call.
            await Mvx.IoCProvider.Resolve<ReceivedOrderIntoInvoiceTransferViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(targetDocument, DocumentTransferAgendaTitle);
        }
    }
}
