/*
 * Enumerates the rounding methods available to amount calculations.
 */
namespace Pohoda.Core.Services.Calculations.Rounding
{
    [System.Flags]
    public enum RoundingMethod
    {
        Mathematical,
        Up,
        Down,
        NoRounding,
        RoundingTo5Cent
    }
}
