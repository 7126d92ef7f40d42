/*
 * Classifies error codes, reporting whether a code belongs to the fixed set that signals the
 * requested entity was deleted.
 */
using Pohoda.Core.Services;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class ErrorCodeExtensions
	{
		public static bool IsExceptionTypeMeaningThatEntityIsDeleted(this ErrorCode errorCode)
		{
			// Any code not in this list, including every other kind of error, gives false.
			return errorCode.In(
				ErrorCode.AdvanceInvoiceDeleted,
				ErrorCode.AdvanceInvoiceTaxDocumentDeleted,
				ErrorCode.InvoiceDeleted,
				ErrorCode.ItemTemplateDeleted,
				ErrorCode.CashTransactionDeleted,
				ErrorCode.SaleVoucherDeleted,
				ErrorCode.ReceivedOrderDeleted,
				ErrorCode.ReceivedOrderDeleted,
				ErrorCode.InvoiceLiquidationDeleted,
				ErrorCode.AdvanceInvoiceLiquidationDeleted,
				ErrorCode.EntityDeleted,
				ErrorCode.IssueSlipDeleted);
		}
	}
}
