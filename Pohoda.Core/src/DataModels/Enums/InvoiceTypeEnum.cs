/*
 * Numeric invoice kind codes written in hex with decimal notes; IssuedCashTransaction is built as
 * IssuedInvoice | 0x68, giving 105.
 */
using System;
namespace Pohoda.Core.DataModels.Enums
{
	[Flags]
	public enum InvoiceTypeEnum
	{
		IssuedInvoice = 0x1, // 1
		IssuedAdvanceInvoice= 0x4, // 4
		issuedProformaInvoice = 0x6, // 6
		IssuedAdvanceInvoiceTaxDocument = 0x68, // 104
		IssuedCashTransaction = IssuedInvoice | 0x68, // 105
		SaleVoucher = 0x6a, // 106
		ReceivedOrder = 0x6b, // 107
		IssueSlip = 0x6c, // 108
		Deposit = 0x6d, // 109
		Withdrawal = 0x6e, // 110
	}
}
