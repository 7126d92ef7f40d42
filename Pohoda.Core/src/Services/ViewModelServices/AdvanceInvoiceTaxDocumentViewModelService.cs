/*
 * Deletes an advance invoice tax document through the API, then refreshes the advance invoice it
 * is linked to. The delete runs under a progress indicator and stops with an alert when the device
 * is offline. Entity-changed messages are raised while the deletion is saved. Any failure shows an
 * alert and returns false. The related-entity sync loads the advance invoice named by the
 * document's AdvanceInvoiceGuid and warns the user if that load fails.
 */
using System.Threading.Tasks;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class AdvanceInvoiceTaxDocumentViewModelService
        : DocumentViewModelServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        public async Task<bool> DeleteAdvanceInvoiceTaxDocumentWithRelationToDocumentsAsync(
            AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument)
        {
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.DocumentDeleteOnline))
            {
                // When offline, this returns false before any API call or local save happens.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
                    return false;
                }

                ApiResponse deleteResult;
                using (SyncManager.DoWithEntityChangedMessageRaisingEnabled())
                {
                    deleteResult = await SyncManager.DeleteEntityOnApiAndSaveAsync(advanceInvoiceTaxDocument);
                }

                if (!deleteResult.IsSuccess)
                {
                    // An empty or whitespace error message falls back to the generic sync failure
                    // text.
                    var failMessage = string.IsNullOrWhiteSpace(deleteResult.ErrorMessage)
                        ? SharedStrings.SyncFailed
                        : deleteResult.ErrorMessage;
                    await UserInteractionService.ShowAlertAsync(failMessage);
                    return false;
                }

                // Runs only after a successful delete; if this refresh fails, it shows an alert
                // but the method still returns true.
                await SynchronizeRelatedEntitiesFromApiAsync(advanceInvoiceTaxDocument, null);
                return true;
            }
        }

        public override async Task SynchronizeRelatedEntitiesFromApiAsync(
            AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument,
            AdvanceInvoiceTaxDocument originalAdvanceInvoiceTaxDocument)
        {
            var advanceInvoiceGuidStorages = advanceInvoiceTaxDocument.AdvanceInvoiceGuid.ToEnumerable();
            var syncStorageDocumentResult
                = await SyncManager.SynchronizeEntitiesFromApiAsync<AdvanceInvoice>(advanceInvoiceGuidStorages);
            if (!syncStorageDocumentResult.IsSuccess)
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
        }
    }
}
