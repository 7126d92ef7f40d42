using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// Class with helper methods for document liquidation services.
    /// </summary>
    public static class DocumentLiquidationService
    {
        /// <summary>
        /// Resolves an instance of liquidation service for issued invoices.
        /// </summary>
        /// <returns>Liquidation service for issued invoices.</returns>
        public static DocumentLiquidationService<IssuedInvoice, IssuedInvoiceLiquidation> ResolveInvoiceLiquidationService()
        {
            // Each Resolve method returns the container's registration for its document and
            // liquidation pair; the registration must exist, or resolution fails.
            return ResolveInstance<IssuedInvoice, IssuedInvoiceLiquidation>();
        }

        /// <summary>
        /// Resolves an instance of liquidation service for advance invoices.
        /// </summary>
        /// <returns>Liquidation service for advance invoices.</returns>
        public static DocumentLiquidationService<AdvanceInvoice, AdvanceInvoiceLiquidation> ResolveAdvanceInvoiceLiquidationService()
        {
            return ResolveInstance<AdvanceInvoice, AdvanceInvoiceLiquidation>();
        }

        /// <summary>
        /// Resolves an instance of liquidation service for corrective tax documents.
        /// </summary>
        /// <returns>Liquidation service for corrective tax documents.</returns>
        public static DocumentLiquidationService<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentLiquidation> ResolveInvoiceCorrectiveTaxDocumentLiquidationService()
        {
            return ResolveInstance<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentLiquidation>();
        }

        /// <summary>
        /// Resolves an instance of liquidation service for issued invoice credit notes.
        /// </summary>
        /// <returns>Liquidation service for issued invoice credit notes.</returns>
        public static DocumentLiquidationService<IssuedInvoiceCreditNote, IssuedInvoiceCreditNoteLiquidation> ResolveIssuedInvoiceCreditNoteLiquidationService()
        {
            return ResolveInstance<IssuedInvoiceCreditNote, IssuedInvoiceCreditNoteLiquidation>();
        }

        /// <summary>
        /// Resolves an instance of liquidation service for issued invoice debit notes.
        /// </summary>
        /// <returns>Liquidation service for issued invoice debit notes.</returns>
        public static DocumentLiquidationService<IssuedInvoiceDebitNote, IssuedInvoiceDebitNoteLiquidation> ResolveIssuedInvoiceDebitNoteLiquidationService()
        {
            return ResolveInstance<IssuedInvoiceDebitNote, IssuedInvoiceDebitNoteLiquidation>();
        }

        /// <summary>
        /// Resolves an instance of liquidation service for given document and liquidation types.
        /// </summary>
        /// <typeparam name="TDocument">Type of the document.</typeparam>
        /// <typeparam name="TLiquidation">Type of the liquidation.</typeparam>
        /// <returns>Liquidation service for given document and liquidation types.</returns>
        public static DocumentLiquidationService<TDocument, TLiquidation> ResolveInstance<TDocument, TLiquidation>()
            where TDocument : class, IDocumentWithLiquidations, new()
            where TLiquidation : class, ILiquidation, ISyncableEntity, new()
        {
            // Document and liquidation types must be reference types with a parameterless
            // constructor. The liquidation type must also be a syncable entity. Whether callers
            // get a shared or a new instance depends on how the generic service is registered.
            return Mvx.IoCProvider.Resolve<DocumentLiquidationService<TDocument, TLiquidation>>();
        }
    }
}
