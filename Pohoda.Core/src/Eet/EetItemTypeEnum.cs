/*
 * Lists the EET item types an item can carry, each paired with a localized display name taken from
 * SharedStrings.
 */
using Pohoda.Core.DataModels.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Eet
{
    public enum EetItemTypeEnum
    {
        /// <summary>
        /// Zero is the enum default, so an item whose type was never assigned reads as NotSet.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "NotSelected")]
        NotSet = 0,

        [Display(ResourceType = typeof(SharedStrings), Name = "Coupon")]
        Coupon = 1,

        [Display(ResourceType = typeof(SharedStrings), Name = "UsedGoodsBasicVatRate")]
        UsedGoodsBasicVatRate = 2,

        [Display(ResourceType = typeof(SharedStrings), Name = "UsedGoodsFirstReducedVatRate")]
        UsedGoodsFirstReducedVatRate = 3,

        [Display(ResourceType = typeof(SharedStrings), Name = "UsedGoodsSecondReducedVatRate")]
        UsedGoodsSecondReducedVatRate = 4,

        [Display(ResourceType = typeof(SharedStrings), Name = "Exempt")]
        Exempt = 5,

        /// <summary>
        /// Explicit numbers keep each member's stored value fixed even if members are reordered.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "TravelService")]
        TravelService = 6
    }
}
