/*
 * Holds a reverse-charge flag together with three decimal price sums labelled high, low and third.
 */
namespace Velsara.Print.DataTypes
{
    public class SumItemWithReverseCharge
    {
        public bool ReverseCharge { get; set; }
        public decimal PriceHigh { get; set; }
        public decimal PriceLow { get; set; }
        public decimal PriceThird { get; set; }
    }
}
