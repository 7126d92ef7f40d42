/*
 * Returns true only for Exempt, the three used-goods rates and TravelService, which are the item
 * types grouped here as carrying a zero VAT rate. All other types return false.
 */
using Pohoda.Core.Eet;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
    public static class EetItemTypeExtensions
    {
        public static bool IsEetItemTypeWithZeroVatRate(this EetItemTypeEnum eetItemType)
            => eetItemType.In(EetItemTypeEnum.Exempt,
                              EetItemTypeEnum.UsedGoodsBasicVatRate,
                              EetItemTypeEnum.UsedGoodsFirstReducedVatRate,
                              EetItemTypeEnum.UsedGoodsSecondReducedVatRate,
                              EetItemTypeEnum.TravelService);
    }
}
