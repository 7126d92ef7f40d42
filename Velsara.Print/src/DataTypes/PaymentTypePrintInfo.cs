/*
 * Carries one payment type's name and code, the amount received in its own terms and in home
 * currency, and an optional exchange rate with its rate quantity.
 */
namespace Velsara.Print.DataTypes
{
    public class PaymentTypePrintInfo
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public decimal ReceivedAmount { get; set; }
        public decimal ReceivedAmountInHomeCurrency { get; set; }
        public decimal? ExchangeRate { get; set; }
        public int? ExchangeRateQuantity { get; set; }
    }
}
