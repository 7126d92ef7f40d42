using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Extensions;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedInvoiceViewModelServiceBase<TDocument, TDocumentItem, TLiquidation>
        : DocumentViewModelServiceBase<TDocument, TDocumentItem>
    where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
    where TDocumentItem : IssuedInvoiceItemBase, new()
    where TLiquidation : IssuedInvoiceLiquidationBase, new()
{
        #region Public methods

        /// <summary>
        /// Checks whether some items have not been added to document due to no storeage movement rights. 
        /// If so, than a user alert dialog is shown.
        /// </summary>
        /// <param name="issuedInvoice">An issued invoice.</param>
        /// <param name="dialogTitle">A title of user alert dialog.</param>
        /// <returns>A task.</returns>
        public async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(
            TDocument issuedInvoice,
            string dialogTitle)
        {
            // The lookup uses a fixed additional info code. The alert text comes from that entry's
            // Message, and nothing is shown when no entry with the code exists.
            var itemsAddedToDocumentDueToNoStorageRights = issuedInvoice
                .GetFirstAdditionalInfoByCode(
                    "ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights");

            if (itemsAddedToDocumentDueToNoStorageRights != null)
            {
                await UserInteractionService
                    .ShowAlertDialogAsync(dialogTitle, itemsAddedToDocumentDueToNoStorageRights.Message);
            }
        }

        #endregion public methods
    }
}
