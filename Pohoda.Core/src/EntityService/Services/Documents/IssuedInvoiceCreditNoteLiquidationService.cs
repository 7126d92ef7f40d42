/*
 * Liquidation service for issued credit notes. It routes the status recompute to the credit note
 * service and flips the sign of amounts for liquidations tied to a cash transaction.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCreditNoteLiquidationService : IssuedInvoiceLiquidationServiceBase
        <
            IssuedInvoiceCreditNoteLiquidation,
            InvoiceCreditNoteLiquidationRepository
        >
    {
        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
            Mvx.IoCProvider.Resolve<IssuedInvoiceCreditNoteService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }

        /// <summary>
        /// Example: an AmountInForeignCurrency of 200 with a CashTransactionGuid gives -200, and
        /// without one it stays 200. The home-currency method below applies the same rule to
        /// Amount.
        /// </summary>
        public override decimal CalculateEffectiveAmountInForeignCurrency(IssuedInvoiceCreditNoteLiquidation liquidation)
        {
            if (liquidation.CashTransactionGuid.HasValue)
                return liquidation.AmountInForeignCurrency * -1;
            else
                return liquidation.AmountInForeignCurrency;
        }

        public override decimal CalculateEffectiveAmountInHomeCurrency(IssuedInvoiceCreditNoteLiquidation liquidation)
        {
            if (liquidation.CashTransactionGuid.HasValue)
                return liquidation.Amount * -1;
            else
                return liquidation.Amount;
        }
    }
}
