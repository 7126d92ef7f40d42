/*
 * Shared base for issued invoice view-model services. It ties the document and item types to the
 * issued invoice hierarchy and adds a helper that shows a warning the server reported about items.
 */
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedInvoiceViewModelServiceBase<TDocument, TDocumentItem> : DocumentViewModelServiceBase<TDocument, TDocumentItem> 
        where TDocument: IssuedInvoiceBase<TDocumentItem>, new() 
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
        public async Task ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(TDocument issuedInvoice, string dialogTitle)
        {
            // Takes the first additional info entry with this fixed code and shows its message
            // under the given title; if there is none, nothing happens.
            var additionalInfoDto = issuedInvoice.GetFirstAdditionalInfoByCode("ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights");
            if (additionalInfoDto != null)
            {
                await UserInteractionService.ShowAlertDialogAsync(dialogTitle, additionalInfoDto.Message);
            }
        }
    }
}
