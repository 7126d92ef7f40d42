using Velsara.Common.Constants.Enums;

namespace Velsara.Common.Extensions.SpecificEnumExtensions
{
    public static class PriceVatTypeEnumExtensions
    {
        /// <summary>
        /// True when prices are entered with VAT included.
        /// </summary>
        public static bool ToPayVatBool(this PriceVatTypeEnum priceVatType) => priceVatType == PriceVatTypeEnum.WithVat;

        /// <summary>
        /// True when prices are in reverse charge mode.
        /// </summary>
        public static bool ToReverseChargeBool(this PriceVatTypeEnum priceVatType) => priceVatType == PriceVatTypeEnum.WithReverseCharge;
    }
}
