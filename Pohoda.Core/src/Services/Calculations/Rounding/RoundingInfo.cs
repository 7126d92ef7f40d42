/*
 * Pairs a rounding method with the step to round to; RoundingService rejects a zero step unless
 * the method is NoRounding.
 */
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    public class RoundingInfo
    {
        public RoundingInfo(RoundingMethod method, decimal precision)
        {
            Method = method;
            Precision = precision;
        }

        public RoundingMethod Method { get; }
        public decimal Precision { get; }
    }
}
