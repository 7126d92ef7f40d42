namespace Velsara.Pdf.Model
{
    /// <summary>
    /// One payment used on a sale voucher, with its amount in the payment currency and in the home
    /// currency.
    /// </summary>
    public class SaleVoucherPaymentTypePdfInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// Type / kind of payment
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Rate for the unit of forecast currency
        /// Optional only for foreign currency
        /// </summary>
        public int? ExchangeRateQuantity { get; set; }

        /// <summary>
        /// Exchange rate only for foreign currency
        /// Optional only for foreign currency
        /// </summary>
        public decimal? ExchangeRate { get; set; }

        /// <summary>
        /// Paid price in home currency
        /// </summary>
        public decimal ReceivedAmountInHomeCurrency { get; set; }

        /// <summary>
        /// Paid price
        /// </summary>
        public decimal ReceivedAmount { get; set; }
    }
}
