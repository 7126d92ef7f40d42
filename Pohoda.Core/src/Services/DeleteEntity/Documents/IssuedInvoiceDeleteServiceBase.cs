/*
 * Supplies the issued invoice delete title and the liquidated-invoice refusal message from
 * SharedStrings. The liquidation check in the base class is typed with IssuedInvoiceLiquidation
 * whatever TLiquidation is.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class IssuedInvoiceDeleteServiceBase<TDocument, TDocumentItem, TLiquidation> : DocumentWithLiquidationDeleteService<TDocument, IssuedInvoiceLiquidation>
        where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// Used as the format string in DeletedEntityDescription, where the document number fills
        /// its first placeholder.
        /// </summary>
        protected override string DeletedEntityTitle => SharedStrings.InvoiceTextDelete;
        protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedInvoice;
    }
}
