/*
 * Result of liquidating a document through a cash transaction: success and cancellation flags,
 * error code and message, and the cash transaction and document involved.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.Services.Dialogs
{
	public class DocumentCashTransactionLiquidationResult<TDocument> where TDocument : IDocumentWithLiquidations, new()
	{
		public bool IsSuccess { get; set; }
		public bool IsCancelled { get; set; }
		public ErrorCode ErrorCode { get; set; }
		public string Message { get; set; }
		public ICashTransaction CashTransaction { get; set; }
		public TDocument Document { get; set; }
	}
}
