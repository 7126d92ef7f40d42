/*
 * Picker that transfers issue slips into an issued invoice. It supplies the invoice-specific steps
 * on top of the shared issue-slip picker: the call that adds the chosen slips into the invoice
 * concept, the removal of items that came from unselected slip items, and the storage-rights
 * warning.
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
    public class IssueSlipIntoInvoicePickerViewModel : IssueSlipPickerViewModel<IssuedInvoice, IssuedInvoiceItem>
    {
        protected override async Task<ApiResponse> AddDocumentsIntoDocumentConcept(IssuedInvoice issuedInvoice, IEnumerable<Guid> issueSlipIds)
        {
            // The server builds the invoice items from the given issue slips. Its ApiResponse is
            // returned unchanged for the base class to evaluate.
            var result = await IssuedInvoiceApiClient.AddIssueSlipsIntoInvoiceConcept(issuedInvoice, issueSlipIds);

            return result;
        }

        protected override void RemoveUnselectedDocumentItems(IssuedInvoice issuedInvoice, Guid documentItemId)
        {
            // Removes every invoice item linked to the given issue-slip item. Items without an
            // IssueSlipItemGuid, such as lines entered by hand, are always kept.
            issuedInvoice.Items.RemoveAll(x => x.IssueSlipItemGuid.HasValue && x.IssueSlipItemGuid == documentItemId);
        }

        protected override async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(IssuedInvoice targetDocument, string documentTransferAgendaTitle)
        {
            // The title passed on is the DocumentTransferAgendaTitle property, not the parameter.
            // The transfer service is resolved from the MvvmCross container on every call.
            await Mvx.IoCProvider.Resolve<IssueSlipIntoIssuedInvoiceTransferViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(targetDocument, DocumentTransferAgendaTitle);
        }
    }
}
