/*
 * Translates a document rounding type into a RoundingInfo built from a rounding method and a
 * precision. Two lookup tables keyed by the same SupportedDocumentRoundingTypeEnum values supply
 * these two halves. One table maps each type to Mathematical, Up, Down, RoundingTo5Cent or
 * NoRounding, and the other maps it to a step size. Both tables are built lazily on first use and
 * then reused by later calls. Each value must appear in both tables; a type present in only one
 * makes GetRoundingInfoByDocumentRoundingType throw.
 */
using System.Collections.Generic;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.RoundingResolver
{
    /// <summary>
    /// Service for resolving instance of <see cref="IRoundingType"/>s
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class RoundingTypeResolver : IRoundingTypeResolver
    {
        /// <summary>
        /// A step of one hundredth, used by None and NoRoundingSk, which pair it with NoRounding,
        /// and by Mathematics_1h, which pairs it with Mathematical.
        /// </summary>
        private const decimal NoRoundingDefaultPrecision = 0.01m;
        /// <summary>
        /// Used only by Math5Cent and Mathematics_RealSk, both mapped to RoundingTo5Cent, so that
        /// method always receives a step of 0.05.
        /// </summary>
        private const decimal Math5CentDefaultPrecision = 0.05m;
        /// <summary>
        /// A step of 0.10, shared by the MathToTenth, UpToTenth and DownToTenth types.
        /// </summary>
        private const decimal TenthDefaultPrecision = 0.10m;
        /// <summary>
        /// The step for Math2Half, Up2Half, Down2Half and Mathematics_50h; the method table decides
        /// whether the half step rounds mathematically, up or down.
        /// </summary>
        private const decimal HalfDefaultPrecision = 0.50m;
        /// <summary>
        /// A step of a whole unit for the One variants, Math1X, Whole, Significant and
        /// AutoSignificant; the larger steps of Math10X to Math500X are written inline as 10, 50,
        /// 100 and 500.
        /// </summary>
        private const decimal OneDefaultPrecision = 1.00m;

        /// <summary>
        /// Holds documentrounding methods to it's corresponding enum values
        /// </summary>
        private Dictionary<SupportedDocumentRoundingTypeEnum, RoundingMethod> roundingMethodByDocumentRoundingType;

        /// <summary>
        /// Holds documentrounding precisions to it's corresponding enum values
        /// </summary>
        private Dictionary<SupportedDocumentRoundingTypeEnum, decimal> precisionByDocumentRoundingType;

        /// <summary>
        /// Holds documentrounding methods to it's corresponding enum values
        /// </summary>
        private Dictionary<SupportedDocumentRoundingTypeEnum, RoundingMethod> RoundingMethodByDocumentRoundingType =>
            roundingMethodByDocumentRoundingType ??= new Dictionary<SupportedDocumentRoundingTypeEnum, RoundingMethod>
            {
                {SupportedDocumentRoundingTypeEnum.None, RoundingMethod.NoRounding},
                {SupportedDocumentRoundingTypeEnum.Math2One, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math2Half, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math2Tenth, RoundingMethod.Mathematical},

                {SupportedDocumentRoundingTypeEnum.Math5Cent, RoundingMethod.RoundingTo5Cent},

                {SupportedDocumentRoundingTypeEnum.Up2One, RoundingMethod.Up},
                {SupportedDocumentRoundingTypeEnum.Up2Half, RoundingMethod.Up},
                {SupportedDocumentRoundingTypeEnum.Up2Tenth, RoundingMethod.Up},

                {SupportedDocumentRoundingTypeEnum.Down2One, RoundingMethod.Down},
                {SupportedDocumentRoundingTypeEnum.Down2Half, RoundingMethod.Down},
                {SupportedDocumentRoundingTypeEnum.Down2Tenth, RoundingMethod.Down},

                {SupportedDocumentRoundingTypeEnum.NoRoundingSk, RoundingMethod.NoRounding},
                {SupportedDocumentRoundingTypeEnum.Mathematics_RealSk, RoundingMethod.RoundingTo5Cent},
                {SupportedDocumentRoundingTypeEnum.Mathematics_1h, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Mathematics_50h, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math1X, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math10X, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math50X, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math100X, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Math500X, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Whole, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.Significant, RoundingMethod.Mathematical},
                {SupportedDocumentRoundingTypeEnum.AutoSignificant, RoundingMethod.Mathematical},
            };

        /// <summary>
        /// Holds documentrounding precisions to it's corresponding enum values
        /// </summary>
        private Dictionary<SupportedDocumentRoundingTypeEnum, decimal> PrecisionByDocumentRoundingType =>
                        precisionByDocumentRoundingType ??= new Dictionary<SupportedDocumentRoundingTypeEnum, decimal>
            {
                {SupportedDocumentRoundingTypeEnum.None, NoRoundingDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Math2One, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Math2Half, HalfDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Math2Tenth, TenthDefaultPrecision},

                {SupportedDocumentRoundingTypeEnum.Up2One, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Up2Half, HalfDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Up2Tenth, TenthDefaultPrecision},

                {SupportedDocumentRoundingTypeEnum.Down2One, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Down2Half, HalfDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Down2Tenth, TenthDefaultPrecision},

                {SupportedDocumentRoundingTypeEnum.Math5Cent, Math5CentDefaultPrecision},

                {SupportedDocumentRoundingTypeEnum.NoRoundingSk, NoRoundingDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Mathematics_RealSk, Math5CentDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Mathematics_1h, NoRoundingDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Mathematics_50h, HalfDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Math1X, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Math10X, 10m},
                {SupportedDocumentRoundingTypeEnum.Math50X, 50m},
                {SupportedDocumentRoundingTypeEnum.Math100X, 100m},
                {SupportedDocumentRoundingTypeEnum.Math500X, 500m},
                {SupportedDocumentRoundingTypeEnum.Whole, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.Significant, OneDefaultPrecision},
                {SupportedDocumentRoundingTypeEnum.AutoSignificant, OneDefaultPrecision},
            };

        /// <summary>
        /// Converts <paramref name="documentRoundingType"/> to its opposite <see cref="RoundingInfo"/>
        /// </summary>
        /// <param name="documentRoundingType"><see cref="SupportedDocumentRoundingTypeEnum"/> to be converted to its opposite <see cref="RoundingInfo"/>...</param>
        /// <returns>Corresponding instance of <see cref="RoundingInfo"/></returns>
        public RoundingInfo GetRoundingInfoByDocumentRoundingType(SupportedDocumentRoundingTypeEnum documentRoundingType)
        {
            // The indexer throws KeyNotFoundException for an enum value that is missing from the
            // table, so a new SupportedDocumentRoundingTypeEnum member needs an entry here and in
            // the precision table.
            var roundingMethod = this.RoundingMethodByDocumentRoundingType[documentRoundingType];
            // Precision is looked up separately by the same key; for example, Up2Half gives Up
            // with 0.50, and Math100X gives Mathematical with 100.
            var precision = this.PrecisionByDocumentRoundingType[documentRoundingType];

            // A new RoundingInfo is created on every call, so the tables themselves are never
            // handed out to callers.
            return new RoundingInfo(roundingMethod, precision);
        }
    }
}
