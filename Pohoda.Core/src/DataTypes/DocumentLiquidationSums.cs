/*
 * Liquidated amount of a document in foreign and home currency.
 */
namespace Pohoda.Core.DataTypes
{
    public class DocumentLiquidationSums
    {
        public decimal LiquidatedAmountInForeignCurrency { get; set; }

        public decimal LiquidatedAmountInHomeCurrency { get; set; }
    }
}
