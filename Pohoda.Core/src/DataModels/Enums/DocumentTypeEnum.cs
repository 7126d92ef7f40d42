/*
 * Flag values, one bit each, so several document types can be combined.
 */
using System;

namespace Pohoda.Core.DataModels.Enums
{
	[Flags]
	public enum DocumentTypeEnum
	{
		Invoice = 1,
		AdvanceInvoice = 2,
		CashTransaction = 4,
		SaleVoucher = 8,
		ReceivedOrder = 16,
		IssueSlip = 32
	}
}
