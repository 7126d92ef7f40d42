/*
 * Decides whether an edit, copy or delete of a document may go ahead when stock levels cannot be
 * checked online. The document's own service is asked whether its type affects item template
 * quantities. If the device is online, or the type does not affect them, the action proceeds at
 * once. Otherwise, if any item has a template type under quantity check, the user gets a yes/no
 * dialog worded for the action, and the answer becomes the result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Connectivity;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DocumentMessageDisplayService
    {
        public async Task<bool> ShowItemTemplateCheckWarningWhenNeeded<TDocument>(TDocument document,
            DocumentActionEnum documentAction)
            where TDocument : IDocument
        {
            var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
            // Either condition alone is enough to skip the check: being online, or a document type
            // whose items never change template quantities.
            if (CrossConnectivity.Current.IsConnected || !documentService.IsDocumentAffectingItemTemplateQuantity)
            {
                return true;
            }

            var itemTemplateCalculationService = Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>();
            // Stops at the first matching item. A document with no quantity-checked items,
            // including an empty one, passes without a prompt.
            if (document.Items.FirstOrDefault(x => itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(x.ItemTemplateType)) != null)
            {
                switch (documentAction)
                {
                    case DocumentActionEnum.Edit:
                        // Edit and copy share the same dialog title and differ only in the
                        // message.
                        return await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.DocEditConfirm,
                            SharedStrings.CannotVerifyStockLevelNoInternetConnection);
                    case DocumentActionEnum.Copy:
                        return await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.DocEditConfirm,
                            SharedStrings.CannotVerifyStockLevelNoInternetConnectionDuringCopying);
                    case DocumentActionEnum.Delete:
                        return await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.DocDeleteConfirm,
                            SharedStrings.CannotVerifyStockLevelNoInternetConnectionDuringDelete);
                    default:
                        // Reached only offline, for a quantity-affecting document with a checked
                        // item. In every other case an unlisted action has already returned true
                        // above.
                        throw new ArgumentOutOfRangeException(nameof(documentAction), documentAction, null);
                }
            }
            return true;
        }
    }
}
