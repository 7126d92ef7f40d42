/*
 * Selling price kinds; BasicPrice is the zero default.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum SellingPriceTypeEnum
    {
        BasicPrice = 0,
        SecondaryPrice = 1,
        Discount = 2
    }
}
