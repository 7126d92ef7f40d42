/*
 * Plain holder of a price and its VAT, each kept in home and foreign currency.
 */
namespace Pohoda.Core.Helpers.RoundingUtils
{
    public class PriceAndVatValues
    {
        public decimal PriceInHomeCurrency { get; set; }
        public decimal VatInHomeCurrency { get; set; }
        public decimal PriceInForeignCurrency { get; set; }
        public decimal VatInForeignCurrency { get; set; }
    }
}
