/*
 * Warns the user after a payment liquidation is changed or deleted, but only when the parent
 * document has a demand for payment linked and is still unpaid. The first overload filters out
 * null input and deletions of liquidations linked to a cash transaction, then forwards the
 * liquidation's InvoiceGuid to the second overload. The second overload loads the document,
 * recomputes its liquidation status and then reads Zaplacena.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class DocumentLiquidationViewModelService<TLiquidation, TDocumentWithLiquidations, TDocumentItem>
        : SyncableEntityViewModelServiceBase<TLiquidation>, IDocumentLiquidationViewModelService<TLiquidation>
        where TLiquidation : Liquidation, new()
        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        public async Task ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(TLiquidation liquidation, bool isDeleting)
        {
            if (liquidation == null)
                return;

            // Deleting a liquidation that has a CashTransactionGuid never triggers the alert.
            // Changing such a liquidation still does.
            if (isDeleting && liquidation.CashTransactionGuid.HasValue)
            {
                return;
            }

            await ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(liquidation.InvoiceGuid);
        }


        public async Task ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(Guid documentWithLiquidationId)
        {
            // If no entity is found, the type test below fails and the method ends without an
            // alert.
            TDocumentWithLiquidations documentWithLiquidations =
                await Mvx.IoCProvider.Resolve<IEntityService<TDocumentWithLiquidations>>().GetEntityAsync(documentWithLiquidationId);

            if (documentWithLiquidations is IDemandForPaymentSupport demandForPaymentSupport)
            {
                if (demandForPaymentSupport.DemandForPaymentGuid != null)
                {
                    // The status is recomputed before Zaplacena is read, so the flag reflects the
                    // current liquidations rather than a stored value.
                    await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocumentWithLiquidations, TLiquidation>>()
                        .ComputeDocumentLiquidationStatusAsync(documentWithLiquidations);

                    if (!documentWithLiquidations.Zaplacena)
                    {
                        await UserInteractionService.ShowAlertDialogAsync(
                            SharedStrings.DemandForPayment,
                            SharedStrings.YouHaveAdjustedYourInvoicePaymentsToChangeRemainingAmountToBePaidPleaseCheckRemindersIssued);
                    }
                }
            }
        }
    }
}
