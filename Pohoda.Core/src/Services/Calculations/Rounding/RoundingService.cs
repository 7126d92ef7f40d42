/*
 * Rounds a decimal to a multiple of a precision step using the method in a RoundingInfo, resolving
 * the 5-cent method into Mathematical or Up first.
 */
using System;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class RoundingService : IRoundingService
    {
        public decimal Round(decimal number, RoundingInfo roundingInfo)
        {
            var roundingMethod = roundingInfo.Method;

            // A zero step would divide by zero below, so it is rejected for every method that
            // divides.
            if (roundingMethod != RoundingMethod.NoRounding && roundingInfo.Precision == decimal.Zero)
            {
                throw new ArgumentException($"Invalid rounding precision: '{roundingInfo.Precision}'");
            }

            var roundingPrecision = roundingInfo.Precision;

            // Negating the step for negative numbers keeps the quotient positive, so Up and Down
            // act on magnitude: -1.234 at 0.01 with Up gives a quotient of 123.4, a ceiling of 124
            // and a result of -1.24.
            if (number < decimal.Zero)
            {
                roundingPrecision = -roundingPrecision;
            }

            if (roundingMethod == RoundingMethod.RoundingTo5Cent)
            {
                // The 5-cent method rounds normally from 0.05 in magnitude up, and rounds smaller
                // amounts away from zero, so 0.01 at 0.05 precision becomes 0.05.
                roundingMethod = Math.Abs(number) >= 0.05m ? RoundingMethod.Mathematical : RoundingMethod.Up;
            }

            switch (roundingMethod)
            {
                case RoundingMethod.Mathematical:
                    // Midpoints go away from zero: 0.125 at 0.01 gives a quotient of 12.5, which
                    // rounds to 13, for a result of 0.13.
                    return Math.Round(number / roundingPrecision, MidpointRounding.AwayFromZero) *
                           roundingPrecision;

                case RoundingMethod.Up:
                    return Math.Ceiling(number / roundingPrecision) * roundingPrecision;

                case RoundingMethod.Down:
                    return Math.Floor(number / roundingPrecision) * roundingPrecision;

                case RoundingMethod.NoRounding:
                    return number;

                default:
                    throw new ArgumentException($"Unknown rounding method: '{roundingInfo.Method}'.");
            }
        }
    }
}
