using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Dialogs;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// Unified service used to liquidate documents with cash transactions or cash transactions with documents.
    /// For CashTransactionLiquidation => Liquidate ReceivedInvoice, AdvanceInvoice, ReceivedOrder, ...
    /// For Document Liquidation => Liquidate CashTransaction
    /// </summary>
    public interface IDocumentLiquidationByCashTransactionService<TDocument>
        where TDocument : class, IDocumentWithLiquidations, new()
    {
        /// <summary>
        /// For Invoice and Advance invoice it should be null
        /// </summary>
        ViewModelProgressIndicatorHandler ProgressHandler { get; set; }

        /// <summary>
        /// Builds the grid row shown for a document liquidated by a cash transaction.
        /// </summary>
        Task<LiquidatedDocumentGridRow> CreateLiquidatedDocumentGridRow(Guid documentId);

        /// <summary>
        /// Called from Document liquidation => Liquidate CashTransaction using document
        /// </summary>
        Task<DocumentCashTransactionLiquidationResult<TDocument>>
            LiquidateDocumentWithCashTransaction(TDocument document);

        /// <summary>
        /// Called from CashTransaction liquidation => Liquidate Invoice / AdvanceInvoice / ReceivedOrder ... , using new cash transaction
        /// </summary>
        void SendMessageToCashTransactionSubscriberIfExist(ICashTransaction cashTransaction);
    }
}
