/*
 * Shared menu rules for issued-invoice corrective documents: copying is removed and standalone
 * liquidation is forced in more cases.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public abstract class IssuedInvoiceCorrectiveTaxDocumentActionMenuProviderBase<TIssuedInvoiceCorrectiveTaxDocument, TIssuedInvoiceCorrectiveTaxDocumentLiquidation>: 
        DocumentWithLiquidationsActionMenuProvider<TIssuedInvoiceCorrectiveTaxDocument, TIssuedInvoiceCorrectiveTaxDocumentLiquidation> 
        where TIssuedInvoiceCorrectiveTaxDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
        where TIssuedInvoiceCorrectiveTaxDocumentLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        protected override bool ShouldLiquidateWithStandaloneLiquidation()
        {
            // Standalone liquidation applies when cash-transaction liquidation for corrective
            // documents is switched off, or when the base rule (foreign currency) applies.
            return !AppFeatureDetection.IsCorrectiveTaxDocumentLiquidationWithCashTransactionEnabled 
                   || base.ShouldLiquidateWithStandaloneLiquidation();
        }

        /// <summary>
        /// Sealed, so credit and debit notes cannot bring copying back.
        /// </summary>
        protected sealed override EntityAction GetCopyAction()
        {
            return null;
        }
    }
}
