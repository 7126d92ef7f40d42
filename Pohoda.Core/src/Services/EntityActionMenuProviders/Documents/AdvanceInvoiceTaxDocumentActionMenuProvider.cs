/*
 * Supplies the menu for an advance invoice tax document: a fixed entry that opens the issued
 * advance invoice it came from, followed by the inherited document actions, with copying switched
 * off.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices.Transfer;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class AdvanceInvoiceTaxDocumentActionMenuProvider : DocumentActionMenuProvider<AdvanceInvoiceTaxDocument>
    {
        /// <summary>
        /// Sealed and returning null, so this type and any subclass put a null entry where the copy
        /// action would go.
        /// </summary>
        protected sealed override EntityAction GetCopyAction()
        {
            return null;
        }

        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            yield return new(SharedStrings.ShowIssuedAdvanceInvoice, ShowAdvanceInvoiceAsSourceForAdvanceInvoiceTaxDocument, ActionTypeEnum.Neutral);
            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        private Task ShowAdvanceInvoiceAsSourceForAdvanceInvoiceTaxDocument()
        {
            return Mvx.IoCProvider.Resolve<AdvanceInvoiceIntoAdvanceInvoiceTaxDocumentTransferViewModelService>()
                .ShowSourceDocumentHandlingTargetDocument(Entity);
        }
    }
}
