/*
 * One row of the cash and valuables report, with a visibility flag for each numeric field.
 */
namespace Velsara.Common.Models.Reports
{
	public class CashAndValuablesStatusPrintData
	{
		public string PaymentMethodName { get; set; }
		public int PaymentMethodNameSuffix { get; set; }
		public int Quantity { get; set; }
		public decimal ForeignCurrencyQuantity { get; set; }
		public decimal TotalAmount { get; set; }
		/// <summary>
		/// Each flag is true only when its value is nonzero.
		/// </summary>
		public bool IsPaymentMethodNameSuffixVisible => PaymentMethodNameSuffix != 0;
		public bool IsQuantityVisible => Quantity != 0;
		public bool IsForeignCurrencyQuantityVisible => ForeignCurrencyQuantity != decimal.Zero;
		public bool IsTotalAmountVisible => TotalAmount != decimal.Zero;
	}
}
