/*
 * Plain container of document-level totals. It holds the price and VAT for the low, high and third
 * rate bands, and the total with VAT before and after rounding together with the rounding amount.
 * It also holds the same total, unrounded total and rounding in foreign currency. Nothing here
 * keeps these values consistent with each other.
 */
namespace Pohoda.Core.Helpers
{
    public class DocumentPrices
    {
        public decimal Price { get; set; }
        public decimal PriceLow { get; set; }
        public decimal PriceLowVAT { get; set; }
        public decimal PriceHigh { get; set; }
        public decimal PriceHighVAT { get; set; }
        public decimal PriceThird { get; set; }
        public decimal PriceThirdVAT { get; set; }
        public decimal TotalPriceWithVAT { get; set; }
        public decimal TotalPriceWithVatWithoutRounding { get; set; }
        public decimal RoundingAmount { get; set; }
        public decimal TotalPriceWithoutRoundingInForeignCurrency { get; set; }
        public decimal TotalPriceInForeignCurrency { get; set; }
        public decimal RoundingAmountInForeignCurrency { get; set; }
    }
}
