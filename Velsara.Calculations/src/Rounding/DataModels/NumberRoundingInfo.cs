/*
 * Pairs a rounding method with the step NumberRoundingService rounds to; a zero step is accepted
 * only with NoRounding.
 */
using Velsara.Calculations.Rounding.Enums;

namespace Velsara.Calculations.Rounding.DataModels
{
    public class NumberRoundingInfo
    {
        public RoundingMethod RoundingMethod { get; set; }
        /// <summary>
        /// The step size of the result, for example 0.01 to round to cents; its sign is flipped
        /// internally for negative numbers.
        /// </summary>
        public decimal RoundingPrecision { get; set; }

        public NumberRoundingInfo(RoundingMethod roundingMethod, decimal roundingPrecision)
        {
            RoundingMethod = roundingMethod;
            RoundingPrecision = roundingPrecision;
        }
    }
}
