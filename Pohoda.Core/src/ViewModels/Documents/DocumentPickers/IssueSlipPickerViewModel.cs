/*
 * Shared base for pickers whose source documents are issue slips. It fixes the texts shown to the
 * user and fetches, from the API, the pending issue slips for a business partner and currency as
 * grid rows. It then loads the full issue slips with their items for the picked item ids through
 * the local IssueSlipService. Subclasses supply the target-specific steps.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.Api.Core;
using Pohoda.Core.EntityService.Services.Documents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Pohoda.Core.ViewModels.Documents.DocumentPickers
{
    public abstract class IssueSlipPickerViewModel<TTargetDocument, TTargetDocumentItem> : DocumentPickerViewModelBase<IssueSlip, IssueSlipItem, TTargetDocument, TTargetDocumentItem, UnfinishedIssueSlipTransferGridRow>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        protected override string DocumentTransferAgendaTitle => SharedStrings.TransferIssueSlip;
        protected override string ErrorMessageWhenInternetIsUnavailable => SharedStrings.ForIssueSlipsTransferYouNeedInternetConnection;
        protected override string UnfinishedDocumentText => SharedStrings.PendingIssueSlips;
        protected override string LoadingDocumentsToTransferText => SharedStrings.LoadingIssueSlipToTransfer;
        /// <summary>
        /// On success this returns one grid row per pending slip. On failure it alerts the user,
        /// closes the picker and returns an empty list. If the API call throws, the busy action is
        /// still finished, and the exception propagates without closing the picker.
        /// </summary>
        protected override async Task<List<DocumentPickerGridRow<UnfinishedIssueSlipTransferGridRow>>> CreateGridRowListFromPendingDocuments(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken cancellationToken = default)
        {
            try
            {
                ApiResponse<List<UnfinishedIssueSlipTransferGridRow>> response =
                    await IssueSlipApiClient.GetPendingIssueSlipsForTransferIntoInvoice(businessPartnerGuid, currencyGuid, cancellationToken);
                if (response.IsSuccess)
                {
                    return DocumentPickerGridRow<UnfinishedIssueSlipTransferGridRow>.CreateGridRowListFromDocument(response.Data);
                }

                // Reached only when the response is not a success. The alert is awaited before the
                // finally block runs.
                await UserInteractionService.ShowAlertAsync(SharedStrings.UnableToRetrieveListOfIssueSlips);
            }
            finally
            {
                // Runs on every exit, so the busy indicator is finished before the caller gets a
                // result, and before CloseSelf on the failure path.
                BusyActionActivatorService.FinishBusyAction();
            }

            // Runs only after a failed response. The empty list lets the caller continue with no
            // rows to show.
            CloseSelf();
            return new List<DocumentPickerGridRow<UnfinishedIssueSlipTransferGridRow>>();
        }

        protected override async Task<List<IssueSlip>> LoadDocumentsWithDocumentItemsByItemIdsAsync(IEnumerable<Guid> ids, CancellationToken cancellationToken = default)
        {
            // Lookup is by item guid, so every slip containing at least one picked item is
            // returned together with its items.
            var issuedDocuments = await Mvx.IoCProvider.Resolve<IssueSlipService>().GetDocumentsWithItemsByDocumentItemGuidsAsync(ids, cancellationToken);
            return issuedDocuments;
        }
    }
}
