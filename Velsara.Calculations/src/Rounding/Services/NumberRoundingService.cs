/*
 * Rounds a decimal to a multiple of a given step by dividing by the step, applying round, ceiling
 * or floor, and multiplying back. For negative numbers the step's sign is flipped first, so Up
 * always moves away from zero and Down toward it.
 */
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.Rounding.Enums;
using Velsara.DependencyInjection;
using System;

namespace Velsara.Calculations.Rounding.Services
{
	/// <summary>
	/// Service, that handles rounding of numbers.
	/// </summary>
	[StwDi.Transient]
	public class NumberRoundingService
	{
		/// <summary>
		/// Rounds number by given rounding info.
		/// </summary>
		public decimal Round(decimal number, NumberRoundingInfo roundingInfo)
		{
			var roundingMethod = roundingInfo.RoundingMethod;
			var roundingPrecision = roundingInfo.RoundingPrecision;

			// A zero step would divide by zero below, so it is rejected unless no rounding is
			// asked for.
			if (roundingMethod != RoundingMethod.NoRounding && roundingPrecision == decimal.Zero)
			{
				throw new ArgumentException($"Invalid rounding precision: '{roundingPrecision}'");
			}

			if (number < decimal.Zero)
			{
				// Example: Up on -1.234 with step 0.01 uses -0.01, giving ceiling(123.4) = 124 and
				// a result of -1.24.
				roundingPrecision *= -1;
			}

			switch (roundingMethod)
			{
				case RoundingMethod.Mathematical:
					// Midpoints go away from zero: 1.005 with step 0.01 becomes 100.5, rounds to
					// 101 and returns 1.01.
					return Math.Round(d: number / roundingPrecision, mode: MidpointRounding.AwayFromZero)
						* roundingPrecision;

				case RoundingMethod.Up:
					return Math.Ceiling(number / roundingPrecision) * roundingPrecision;

				case RoundingMethod.Down:
					return Math.Floor(number / roundingPrecision) * roundingPrecision;
				case RoundingMethod.NoRounding:
					return number;
				// Any method value not handled above, including ones defined in the enum, throws
				// here.
				default: throw new ArgumentException($"Unknown rounding method: '{roundingMethod}'.");
			}
		}
	}
}
