/*
 * Per-payment-method amounts for the detailed cash and valuables report, with computed flags and a
 * sales text for display.
 */
using Velsara.Common.Extensions;

namespace Velsara.Common.Models.Reports
{
	public class CashAndValuablesStatusInDetailPrintData
	{
		public string PaymentMethodName { get; set; }
		public int PaymentMethodNameSuffix { get; set; }
		public string PaymentMethodCurrencySymbol { get; set; }
		public decimal OpeningTotalAmount { get; set; }
		public decimal ClosingTotalAmount { get; set; }
		public decimal TotalSalesIncludingReturnedAmount { get; set; }
		/// <summary>
		/// A nonzero ticket count wins over the amount. Example: TotalSalesForTicket 0 gives the
		/// amount through ToCzString, while 3 gives the count 3 through ToCzStringOrEmptyString.
		/// </summary>
		public string TotalSalesIncludingReturnedAmountInString => TotalSalesForTicket == 0 ? TotalSalesIncludingReturnedAmount.ToCzString() : TotalSalesForTicket.ToCzStringOrEmptyString();
		public int TotalSalesForTicket { get; set; }
		public decimal DepositTotalAmount { get; set; }
		public decimal WithdrawalTotalAmount { get; set; }
		public decimal TotalAmount { get; set; }
		/// <summary>
		/// Each Is...Visible flag is true only when its value is nonzero, so zero amounts and a
		/// zero suffix can be hidden.
		/// </summary>
		public bool IsPaymentMethodNameSuffixVisible => PaymentMethodNameSuffix != 0;
		public bool IsOpeningTotalAmountVisible => OpeningTotalAmount != decimal.Zero;
		public bool IsClosingTotalAmountVisible => ClosingTotalAmount != decimal.Zero;
		public bool IsDepositTotalAmountVisible => DepositTotalAmount != decimal.Zero;
		public bool IsWithdrawalTotalAmountVisible => WithdrawalTotalAmount != decimal.Zero;
	}
}
