/*
 * Builds the menu for an issued offer. It shows a link to the received order created from the
 * offer when that relation exists, and a transfer into a received order when IssuedOfferService
 * allows it. The inherited document actions follow.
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
    public class IssuedOfferActionMenuProvider : DocumentActionMenuProvider<IssuedOffer>
    {
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            if (Entity.HasRelationToReceivedOrder)
            {
                yield return new(SharedStrings.ShowReceivedOrder, ShowReceivedOrderCreatedFromIssuedOffer, ActionTypeEnum.Neutral);
            }

            // Both entries can appear together: the link depends on the relation flag, the
            // transfer on the service's check.
            if(Mvx.IoCProvider.Resolve<IssuedOfferService>().CanTransferIssuedOffer(Entity))
            {
                yield return new(SharedStrings.TransferToReceivedOrder, TransferIssuedOffer, ActionTypeEnum.Neutral);
            }
            
            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        private Task TransferIssuedOffer()
        {
            // The transfer runs with a progress indicator against the view model on top at the
            // moment the entry is tapped.
            return Mvx.IoCProvider.Resolve<IssuedOfferIntoReceivedOrderTransferViewModelService>()
                .TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }

        private Task ShowReceivedOrderCreatedFromIssuedOffer()
        {
            // Opens the target order from the offer side through the same transfer service.
            return Mvx.IoCProvider.Resolve<IssuedOfferIntoReceivedOrderTransferViewModelService>()
                .ShowTargetDocumentHandlingSourceDocument(Entity);
        }
    }
}
