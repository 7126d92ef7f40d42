/*
 * Holds the outcome of a cash transaction liquidation dialog for a document with liquidations:
 * success and cancellation flags, an error code, a message, the cash transaction and the document.
 * The constraints require every type parameter to have a parameterless constructor.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Dialogs
{
    public class DocumentCashTransactionLiquidationResult<T, TDocumentItem, TLiquidation>
        where T : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation<TLiquidation>, new()
    {
        public bool IsSuccess { get; set; }
        public bool IsCancelled { get; set; }
        public ErrorCode ErrorCode { get; set; }
        public string Message { get; set; }
        public CashTransaction CashTransaction { get; set; }
        public T Document { get; set; }
    }
}
