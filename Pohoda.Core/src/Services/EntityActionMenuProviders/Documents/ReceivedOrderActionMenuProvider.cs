/*
 * Builds the action menu for a received order. It offers transfer actions into an invoice, an
 * issue slip or a sale voucher, each only when ReceivedOrderService allows it. Then come actions
 * that open documents related to the order, then the inherited document actions. Each action body
 * resolves its view model service at the moment it runs and hands the order to it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices.Transfer;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class ReceivedOrderActionMenuProvider : DocumentActionMenuProvider<ReceivedOrder>
    {
        /// <summary>
        /// The yield order sets the menu order: transfers first, then show actions for invoice,
        /// issue slip, issued offer and sale voucher, then base actions. The service is resolved
        /// afresh for each check, and because this is an iterator, every condition is read at
        /// enumeration time.
        /// </summary>
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            if (Mvx.IoCProvider.Resolve<ReceivedOrderService>().CanTransferReceivedOrderIntoInvoice(Entity))
            {
                yield return new EntityAction(SharedStrings.TransferToInvoice, TransferReceivedOrderIntoInvoice);
            }
            
            if (Mvx.IoCProvider.Resolve<ReceivedOrderService>().CanTransferReceivedOrderIntoIssueSlip(Entity))
            {
                yield return new EntityAction(SharedStrings.TransferToIssueSlip, TransferReceivedOrderIntoIssueSlip);
            }
            
            if (Mvx.IoCProvider.Resolve<ReceivedOrderService>().CanTransferReceivedOrderIntoSaleVoucher(Entity))
            {
                yield return new EntityAction(SharedStrings.TransferToSaleVoucher, TransferReceivedOrderIntoSaleVoucher);
            }

            // Show actions depend only on the relation flags on the order, not on the service, so
            // an order can list a transfer and a link to an earlier target of the same kind
            // together.
            if (Entity.HasRelationToInvoice)
            {
                yield return new EntityAction(SharedStrings.ShowIssuedInvoice, ShowInvoiceCreatedFromReceivedOrder);
            }
            
            if (Entity.HasRelationToIssueSlip)
            {
                yield return new EntityAction(SharedStrings.ShowIssueSlip, ShowIssueSlipCreatedFromReceivedOrder);
            }
            
            if (Entity.HasRelationToIssuedOffer)
            {
                yield return new EntityAction(SharedStrings.ShowIssuedOffer, ShowIssuedOfferCreatedFromReceivedOrder);
            }
            
            if (Entity.HasRelationToSaleVoucher)
            {
                yield return new EntityAction(SharedStrings.ShowSaleVoucher, ShowSaleVoucherCreatedFromReceivedOrder);
            }
            
            foreach (var entityAction in base.GetEntitySpecificActions())
            {
                yield return entityAction;
            }
        }
        
        /// <summary>
        /// The top view model is resolved when the action runs, not when the menu is built, and is
        /// passed to the transfer service together with the order.
        /// </summary>
        private Task TransferReceivedOrderIntoInvoice()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoInvoiceTransferViewModelService>().TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }
        
        private Task TransferReceivedOrderIntoIssueSlip()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoIssueSlipTransferViewModelService>().TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }
        
        private Task TransferReceivedOrderIntoSaleVoucher()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoSaleVoucherTransferViewModelService>().TransferDocumentIntoDocumentWithProgressIndicator(Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel, Entity);
        }
        
        private Task ShowInvoiceCreatedFromReceivedOrder()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoInvoiceTransferViewModelService>().ShowTargetDocumentHandlingSourceDocument(Entity);
        }
        
        private Task ShowIssueSlipCreatedFromReceivedOrder()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoIssueSlipTransferViewModelService>().ShowTargetDocumentHandlingSourceDocument(Entity);
        }
        
        /// <summary>
        /// Unlike the other show actions, this one uses the offer-to-order transfer service and its
        /// source-side lookup, passing the order in as the target document.
        /// </summary>
        private Task ShowIssuedOfferCreatedFromReceivedOrder()
        {
            return Mvx.IoCProvider.Resolve<IssuedOfferIntoReceivedOrderTransferViewModelService>().ShowSourceDocumentHandlingTargetDocument(Entity);
        }
        
        private Task ShowSaleVoucherCreatedFromReceivedOrder()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoSaleVoucherTransferViewModelService>().ShowTargetDocumentHandlingSourceDocument(Entity);
        }
    }
}
