/*
 * Builds the menu for an issue slip. It offers a transfer into an issued invoice when
 * IssueSlipService allows it, and links to the invoice created from the slip and to the received
 * order it came from when those relations exist. The inherited document actions follow. Transfers
 * and navigation go through transfer view-model services that are resolved when an entry is
 * invoked.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Services.CurrentTopViewModelResolver;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class IssueSlipActionMenuProvider : DocumentActionMenuProvider<IssueSlip>
    {
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            // CanTransferIssueSlip is asked each time the sequence is enumerated, so the transfer
            // entry follows the slip's current state.
            if (Mvx.IoCProvider.Resolve<IssueSlipService>().CanTransferIssueSlip(Entity))
            {
                yield return new(SharedStrings.TransferToInvoice, TransferIssueSlip, ActionTypeEnum.Neutral);
            }

            if(Entity.HasRelationToInvoice)
            {
                yield return new(SharedStrings.ShowIssuedInvoice, ShowInvoiceCreatedFromIssueSlip, ActionTypeEnum.Neutral);
            }

            if (Entity.HasRelationToReceivedOrder)
            {
                yield return new(SharedStrings.ShowReceivedOrder, ShowReceivedOrderAsSourceForIssueSlip, ActionTypeEnum.Neutral);
            }
            
            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        private Task TransferIssueSlip()
        {
            // The transfer is started against the view model currently on top, which is resolved
            // at the moment the entry is tapped.
            return Mvx.IoCProvider.Resolve<IssueSlipIntoIssuedInvoiceTransferViewModelService>()
                .TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }

        private Task ShowInvoiceCreatedFromIssueSlip()
        {
            return Mvx.IoCProvider.Resolve<IssueSlipIntoIssuedInvoiceTransferViewModelService>()
                .ShowTargetDocumentHandlingSourceDocument(Entity);
        }

        private Task ShowReceivedOrderAsSourceForIssueSlip()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoIssueSlipTransferViewModelService>()
                .ShowSourceDocumentHandlingTargetDocument(Entity);
        }
    }
}
