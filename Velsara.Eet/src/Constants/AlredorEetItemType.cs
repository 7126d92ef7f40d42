/*
 * Kinds of sale item; NotSet is zero, the default for an unassigned value.
 */
namespace Velsara.Eet.Constants
{
    public enum AlredorEetItemType
    {
        NotSet = 0,
        Coupon = 1,
        UsedGoodsBasicVatRate = 2,
        UsedGoodsFirstReducedVatRate = 3,
        UsedGoodsSecondReducedVatRate = 4,
        Exempt = 5,
        TravelService = 6
    }
}
