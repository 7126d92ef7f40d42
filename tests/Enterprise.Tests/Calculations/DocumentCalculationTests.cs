/*
 * Tests the Czech document calculation and number rounding services from outside, using fixed VAT
 * rates and two-decimal rounding. CreateService builds each service, setting the rounding and the
 * VAT calculation method for a tax date before any calculation runs. The tests trace item prices,
 * tax bases and VAT, and how the requested method is resolved by tax date. They also cover amounts
 * outside the money range and every document rounding type on positive and negative totals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Velsara.Calculations.DataModels;
using Velsara.Calculations.DocumentCalculation;
using Velsara.Calculations.Interfaces;
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Calculations.VatCalculation.DataModels;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Calculations
{
    public class DocumentCalculationTests
    {
        /// <summary>
        /// A VAT rate with no validity bounds, so only its type, tariff and coefficient affect the
        /// calculation.
        /// </summary>
        private class VatRate : IVatRate
        {
            public VatRate(VatRateTypeEnum type, decimal tariff, decimal coefficient)
            {
                VatRateType = type;
                VatTariff = tariff;
                Coefficient = coefficient;
            }

            public DateTime? ValidFrom => null;
            public DateTime? ValidTo => null;
            public VatRateTypeEnum VatRateType { get; }
            public decimal VatTariff { get; }
            public decimal Coefficient { get; }
        }

        /// <summary>
        /// 0.1736 is 21/121 (0.173553…) to four places, and 0.1071 is 12/112 (0.107142…) to four
        /// places. The coefficient test below tells the rounded and exact coefficients apart by
        /// this difference.
        /// </summary>
        private static readonly IVatRate Basic = new VatRate(VatRateTypeEnum.High, 21m, 0.1736m);
        private static readonly IVatRate Reduced = new VatRate(VatRateTypeEnum.Low, 12m, 0.1071m);

        /// <summary>
        /// Mathematical rounding to the given step, for instance 0.01 for two decimals.
        /// </summary>
        private static NumberRoundingInfo Math(decimal precision) => new NumberRoundingInfo(RoundingMethod.Mathematical, precision);

        /// <summary>
        /// The Czech service as the container hands it out, set up with two-decimal amounts and VAT.
        /// </summary>
        private static StwDocumentCalculationService CreateService(DateTime taxDate, VatCalculationMethodEnum method = VatCalculationMethodEnum.Unknown)
        {
            var rounding = new NumberRoundingService();
            var service = new StwDocumentCalculationService(rounding, new CzStwVatCalculationService(rounding));
            service.InitializeRounding(new StwDocumentRoundingInfo
            {
                QuantityRoundingInfo = Math(0.0001m),
                UnitPriceRoundingInfo = Math(0.0001m),
                DiscountPercentageRoundingInfo = Math(0.01m),
                AmountRoundingInfo = Math(0.01m),
                VatRoundingInfo = Math(0.01m),
            });
            service.InitializeVatCalculationMethod(VatCalculationMethodDeterminingInfo.Create(method, taxDate));
            return service;
        }

        [Fact]
        public void DocumentWithItemsAtTwoRates_GivesBaseVatAndTotal()
        {
            var service = CreateService(new DateTime(2026, 12, 1));

            // 3 x 100 less 10 % without VAT at 21 %, 2 x 55.50 with VAT at 12 %, 20 outside VAT.
            decimal first = service.CalculatePriceFromUnitPriceAndQuantity(100m, 3m, 10m).Value;
            // 2 × 55.50 = 111.00, with no discount.
            decimal second = service.CalculatePriceFromUnitPriceAndQuantity(55.5m, 2m, 0m).Value;
            // The third argument says whether the price already includes VAT, and a null rate
            // makes the whole price tax base. 270.00 without VAT adds 56.70 at 21 %. 111.00 with
            // VAT at 12 % splits into 99.11 base and 11.89 VAT. 20 carries no VAT.
            var items = new List<TaxBaseAndVat>
            {
                service.CalculateTaxBaseAndVatFromPrice(first, Basic, false).Value,
                service.CalculateTaxBaseAndVatFromPrice(second, Reduced, true).Value,
                service.CalculateTaxBaseAndVatFromPrice(20m, null, true).Value,
            };

            Assert.Equal(270.00m, first);
            Assert.Equal(111.00m, second);
            Assert.Equal(new[] { 270.00m, 99.11m, 20.00m }, items.Select(x => x.TaxBase));
            Assert.Equal(new[] { 56.70m, 11.89m, 0m }, items.Select(x => x.Vat));
            // 270.00 + 99.11 + 20.00 = 389.11 and 56.70 + 11.89 = 68.59, which together make
            // 457.70.
            Assert.Equal(389.11m, items.Sum(x => x.TaxBase));
            Assert.Equal(68.59m, items.Sum(x => x.Vat));
            Assert.Equal(457.70m, items.Sum(x => x.TaxBase + x.Vat));
        }

        /// <summary>
        /// A price with VAT of 1000 at 21 % gives 1000 × 0.1736 = 173.60 with the rounded
        /// coefficient, and 1000 × 21/121 = 173.553… → 173.55 with the exact one. Unknown switches
        /// from rounded to exact between the first two rows' days. An exact request before that
        /// switch falls back to rounded. A rounded request is kept up to a later day and replaced
        /// by exact from the next day on.
        /// </summary>
        [Theory]
        [InlineData(VatCalculationMethodEnum.Unknown, "2019-03-31", VatCalculationMethodEnum.RoundedCoefficient, 173.60)]
        [InlineData(VatCalculationMethodEnum.Unknown, "2019-04-01", VatCalculationMethodEnum.ExactCoefficient, 173.55)]
        [InlineData(VatCalculationMethodEnum.ExactCoefficient, "2019-03-31", VatCalculationMethodEnum.RoundedCoefficient, 173.60)]
        [InlineData(VatCalculationMethodEnum.RoundedCoefficient, "2019-09-30", VatCalculationMethodEnum.RoundedCoefficient, 173.60)]
        [InlineData(VatCalculationMethodEnum.RoundedCoefficient, "2019-10-01", VatCalculationMethodEnum.ExactCoefficient, 173.55)]
        public void VatFromPriceWithVat_FollowsTheMethodAllowedOnTheTaxDate(
            VatCalculationMethodEnum requested, string taxDate, VatCalculationMethodEnum expectedMethod, decimal expectedVat)
        {
            var service = CreateService(DateTime.Parse(taxDate), requested);

            // The service exposes the method it resolved, which may differ from the one requested.
            Assert.Equal(expectedMethod, service.VatCalculationMethod);
            Assert.Equal(expectedVat, service.CalculateVatFromPrice(1000m, Basic, true));
        }

        /// <summary>
        /// Each result carries IsOk and a Value. The first row lies outside the money range and
        /// fails with Value 0. The second row, decimal.MaxValue × 2, overflows decimal itself and
        /// fails with Value -1. The third row, at the range's lower end, passes through unchanged.
        /// </summary>
        [Theory]
        [InlineData("922337203685477.59", 1, false, "0")]
        [InlineData("79228162514264337593543950335", 2, false, "-1")]
        [InlineData("-922337203685477.58", 1, true, "-922337203685477.58")]
        public void AmountOutsideTheMoneyRange_IsAnError(string unitPrice, int quantity, bool isOk, string value)
        {
            var result = CreateService(new DateTime(2026, 12, 1))
                .CalculatePriceFromUnitPriceAndQuantity(decimal.Parse(unitPrice, CultureInfo.InvariantCulture), quantity, 0m);

            Assert.Equal(isOk, result.IsOk);
            Assert.Equal(decimal.Parse(value, CultureInfo.InvariantCulture), result.Value);
        }

        /// <summary>
        /// Each document rounding type as its name reads: method, then the step.
        /// </summary>
        private static readonly Dictionary<SupportedDocumentRoundingTypeEnum, NumberRoundingInfo> RoundingByType = new Dictionary<SupportedDocumentRoundingTypeEnum, NumberRoundingInfo>
        {
            { SupportedDocumentRoundingTypeEnum.None, new NumberRoundingInfo(RoundingMethod.NoRounding, 0m) },
            { SupportedDocumentRoundingTypeEnum.Math2One, Math(1m) },
            { SupportedDocumentRoundingTypeEnum.Math2Half, Math(0.5m) },
            { SupportedDocumentRoundingTypeEnum.Math2Tenth, Math(0.1m) },
            { SupportedDocumentRoundingTypeEnum.Up2One, new NumberRoundingInfo(RoundingMethod.Up, 1m) },
            { SupportedDocumentRoundingTypeEnum.Up2Half, new NumberRoundingInfo(RoundingMethod.Up, 0.5m) },
            { SupportedDocumentRoundingTypeEnum.Up2Tenth, new NumberRoundingInfo(RoundingMethod.Up, 0.1m) },
            { SupportedDocumentRoundingTypeEnum.Down2One, new NumberRoundingInfo(RoundingMethod.Down, 1m) },
            { SupportedDocumentRoundingTypeEnum.Down2Half, new NumberRoundingInfo(RoundingMethod.Down, 0.5m) },
            { SupportedDocumentRoundingTypeEnum.Down2Tenth, new NumberRoundingInfo(RoundingMethod.Down, 0.1m) },
            { SupportedDocumentRoundingTypeEnum.Math5Cent, Math(0.05m) },
        };

        /// <summary>
        /// 457.26 rounds to 457 by whole units and to 457.5 by halves, since it is 0.24 from 457.5
        /// and 0.26 from 457. It rounds to 457.3 by tenths and to 457.25 by 5 cents. Negative
        /// results mirror positive ones, so Up rounds away from zero (−457.26 to −458) and Down
        /// rounds toward it (−457.26 to −457).
        /// </summary>
        [Theory]
        [InlineData(SupportedDocumentRoundingTypeEnum.None, 457.26, -457.26)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Math2One, 457, -457)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Math2Half, 457.5, -457.5)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Math2Tenth, 457.3, -457.3)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Up2One, 458, -458)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Up2Half, 457.5, -457.5)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Up2Tenth, 457.3, -457.3)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Down2One, 457, -457)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Down2Half, 457, -457)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Down2Tenth, 457.2, -457.2)]
        [InlineData(SupportedDocumentRoundingTypeEnum.Math5Cent, 457.25, -457.25)]
        public void EachDocumentRoundingType_RoundsTheTotalAsNamed(SupportedDocumentRoundingTypeEnum type, decimal expected, decimal expectedNegative)
        {
            var rounding = new NumberRoundingService();

            Assert.Equal(expected, rounding.Round(457.26m, RoundingByType[type]));
            Assert.Equal(expectedNegative, rounding.Round(-457.26m, RoundingByType[type]));
            // The Slovak and Czech types after Math5Cent are resolved by Core's RoundingTypeResolver.
            Assert.Equal(Enum.GetValues<SupportedDocumentRoundingTypeEnum>().Count(t => t <= SupportedDocumentRoundingTypeEnum.Math5Cent), RoundingByType.Count);
        }

        [Fact]
        public void RoundingToAZeroStep_IsRejected()
        {
            // A zero step has nothing to round to, so Round throws instead of returning a value.
            Assert.Throws<ArgumentException>(() => new NumberRoundingService().Round(1.5m, Math(0m)));
        }
    }
}
