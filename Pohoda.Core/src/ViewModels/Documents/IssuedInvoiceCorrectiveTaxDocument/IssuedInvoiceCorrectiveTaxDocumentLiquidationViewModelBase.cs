/*
 * Generic liquidation detail base for corrective tax documents. It restricts the document and
 * liquidation types and replaces the title.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModelBase<TDocument, TLiquidation>
        : DocumentLiquidationViewModelBase<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TLiquidation>
        where TDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// Every corrective document liquidation detail shows the shared liquidation detail title,
        /// whatever its concrete types.
        /// </summary>
        public override string Title => SharedStrings.DocumentLiquidationDetail;
    }
}
