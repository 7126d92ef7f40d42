/*
 * Gives the Czech locale one fixed set of rounding settings, all Mathematical. Quantities and unit
 * prices round to 0.0001, while discount percentages, amounts, VAT and both document totals round
 * to 0.01. No document or VAT rounding type is set.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public class CzechDocumentRoundingInfoProvider : DocumentRoundingInfoProviderBase
    {
        /// <summary>
        /// Built once per provider and returned on every GetRoundingInfo call, so all callers
        /// receive this same value.
        /// </summary>
        private readonly DocumentRoundingInfo roundingInfo =
            new DocumentRoundingInfo
            {
                Quantity = new RoundingInfo(RoundingMethod.Mathematical,0.0001m),
                UnitPrice = new RoundingInfo(RoundingMethod.Mathematical, 0.0001m),
                DiscountPercentage = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Amount = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Vat = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Document = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                ForeignCurrencyDocument = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                DocumentRoundingType = SupportedDocumentRoundingTypeEnum.None,
                VatRoundingType = SupportedVatRoundingTypeEnum.None,
                IsVatCalculatedFromRounding = false
            };

        public override DocumentRoundingInfo GetRoundingInfo()
        {
            return this.roundingInfo;
        }
    }
};
