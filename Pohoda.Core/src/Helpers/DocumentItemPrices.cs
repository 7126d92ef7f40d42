/*
 * Plain container for one document item's unit price, VAT and price, each held in home and foreign
 * currency.
 */
namespace Pohoda.Core.Helpers
{
    public class DocumentItemPrices
    {
        public decimal UnitPrice { get; set; }
        public decimal PriceVAT { get; set; }
        public decimal Price { get; set; }
        public decimal UnitPriceInForeignCurrency { get; set; }
        public decimal PriceVatInForeignCurrency { get; set; }
        public decimal PriceInForeignCurrency { get; set; }
    }
}
