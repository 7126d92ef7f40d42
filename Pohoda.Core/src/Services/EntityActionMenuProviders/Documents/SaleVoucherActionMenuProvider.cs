/*
 * Builds the action menu for a sale voucher and overrides three of the inherited actions. Print
 * becomes an eKasa receipt print when the fiscal module is supported, and copy is withheld for
 * either part of a two-part refund. Refund is offered only when the refund service allows it. When
 * the voucher has a source received order, a link to it comes before the inherited actions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.SaleVoucherRefundService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class SaleVoucherActionMenuProvider : DocumentActionMenuProvider<SaleVoucher>
    {
        /// <summary>
        /// Per-instance flag that is true only while an eKasa receipt print started by this
        /// provider is being awaited.
        /// </summary>
        private bool isEkasaDocumentPrintInProgress;
        
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            
            if (Entity.HasRelationToReceivedOrder)
            {
                yield return new EntityAction(SharedStrings.ShowReceivedOrder, ShowReceivedOrderAsSourceForSaleVoucher);
            }

            foreach (var entityAction in base.GetEntitySpecificActions())
            {
                yield return entityAction;
            }
        }

        protected override EntityAction GetPrintAction()
        {
            // Without fiscal module support, the inherited print action is kept unchanged.
            if (!AppFeatureDetection.IsFiscalModuleSupported)
            {
                return base.GetPrintAction();
            }

            return new EntityAction(SharedStrings.ListItemActionPrintReceipt, EkasaDocumentPrintReceipt);
        }

        protected override EntityAction GetCopyAction()
        {
            // Returns null instead of the inherited copy action for both parts of a two-part
            // refund; every other refund type falls through to the base.
            if (Entity.RefundDocumentType.In(
                    RefundDocumentTypeEnum.FirstPartOfTwoPartRefund, 
                    RefundDocumentTypeEnum.SecondPartOfTwoPartRefund
                ))
            {
                return null;
            }
            
            return base.GetCopyAction();
        }
        
        protected override EntityAction GetRefundAction()
        {
            // The service is resolved once while the menu is built and captured by the action, so
            // the same instance that approved the refund also performs it.
            var saleVoucherRefundService = Mvx.IoCProvider.Resolve<ISaleVoucherRefundService>();
            if (!saleVoucherRefundService.CanRefundSaleVoucher(Entity))
            {
                return null;
            }
            
            return new EntityAction(SharedStrings.ListItemActionRefund, async () =>
            {
                await saleVoucherRefundService.RefundSaleVoucher(Entity);
            });
        }

        private async Task EkasaDocumentPrintReceipt()
        {
            // A repeated call returns at once, before the try, so only the print that set the
            // flag clears it.
            if (isEkasaDocumentPrintInProgress)
            {
                return;
            }

            isEkasaDocumentPrintInProgress = true;

            // The finally clears the flag even when the print call throws, so a failed print does
            // not block later ones.
            try
            {
                await Mvx.IoCProvider.Resolve<IEkasaViewModelService>().HandleEkasaDocumentPrintReceiptWithSynchronizationControl(Entity, false, true);
            }
            finally
            {
                isEkasaDocumentPrintInProgress = false;
            }
        }
        
        private Task ShowReceivedOrderAsSourceForSaleVoucher()
        {
            return Mvx.IoCProvider.Resolve<ReceivedOrderIntoSaleVoucherTransferViewModelService>().ShowSourceDocumentHandlingTargetDocument(Entity);
        }
    }
}
