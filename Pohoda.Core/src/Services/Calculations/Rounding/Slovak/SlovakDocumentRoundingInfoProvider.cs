/*
 * Supplies one fixed Slovak rounding setup that does not depend on any document; GetRoundingInfo
 * returns the same field on every call.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public class SlovakDocumentRoundingInfoProvider : DocumentRoundingInfoProviderBase
    {
        /// <summary>
        /// Quantity and unit price round to 0.0001 and all other values to 0.01; example: a
        /// quantity of 1.23456 becomes 1.2346. VAT rounding is Mathematics_10ths_Cents, unlike the
        /// by-document providers' default of None.
        /// </summary>
        private readonly DocumentRoundingInfo roundingInfo = new DocumentRoundingInfo
        {
            Quantity = new RoundingInfo(RoundingMethod.Mathematical, 0.0001M),
            UnitPrice = new RoundingInfo(RoundingMethod.Mathematical, 0.0001M),
            DiscountPercentage = new RoundingInfo(RoundingMethod.Mathematical, 0.01M),
            Amount = new RoundingInfo(RoundingMethod.Mathematical, 0.01M),
            Vat = new RoundingInfo(RoundingMethod.Mathematical, 0.01M),
            Document = new RoundingInfo(RoundingMethod.Mathematical, 0.01M),
            ForeignCurrencyDocument = new RoundingInfo(RoundingMethod.Mathematical, 0.01M),
            DocumentRoundingType = SupportedDocumentRoundingTypeEnum.None,
            VatRoundingType = SupportedVatRoundingTypeEnum.Mathematics_10ths_Cents,
            IsVatCalculatedFromRounding = false
        };

        public override DocumentRoundingInfo GetRoundingInfo()
        {
            return roundingInfo;
        }
    }
}
