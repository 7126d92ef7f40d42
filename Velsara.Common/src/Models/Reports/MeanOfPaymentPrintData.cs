/*
 * One means-of-payment row with a currency value, a quantity and a name.
 */
namespace Velsara.Common.Models.Reports
{
	public class MeanOfPaymentPrintData
	{
		public decimal CurrencyValue { get; set; }
		public int Quantity { get; set; }
		public string MeanOfPaymentName { get; set; }
	}
}
