/*
 * Picker that transfers received orders into an issue slip. It adds the server call that adds the
 * orders into the slip concept, the removal of slip items from unselected order items, and the
 * storage-rights warning through the matching transfer service.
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
    public class ReceivedOrderIntoIssueSlipPickerViewModel : ReceivedOrderPickerViewModelBase<IssueSlip, IssueSlipItem>
    {
        protected override async Task<ApiResponse> AddDocumentsIntoDocumentConcept(IssueSlip issueSlip, IEnumerable<Guid> receivedOrderIds)
        {
            // Uses the issue-slip API to merge the given orders into the slip concept. The
            // response is returned as is for the base class.
            var result = await IssueSlipApiClient.AddReceivedOrdersIntoIssueSlipConcept(issueSlip, receivedOrderIds);

            return result;
        }

        protected override void RemoveUnselectedDocumentItems(IssueSlip issueSlip, Guid documentItemId)
        {
            // Only slip items linked to the given order item are dropped. Unlinked items stay.
            issueSlip.Items.RemoveAll(x => x.ReceivedOrderItemGuid.HasValue && x.ReceivedOrderItemGuid == documentItemId);
        }

        protected override async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(IssueSlip targetDocument, string documentTransferAgendaTitle)
        {
            // Uses the DocumentTransferAgendaTitle property rather than the parameter. The service
            // is resolved per call.
            await Mvx.IoCProvider.Resolve<ReceivedOrderIntoIssueSlipTransferViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(targetDocument, DocumentTransferAgendaTitle);
        }
    }
}
