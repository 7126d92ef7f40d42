/*
 * Rounds one decimal according to a RoundingInfo and returns the rounded value.
 */
namespace Pohoda.Core.Services.Calculations.Rounding
{
    public interface IRoundingService
    {
        decimal Round(decimal number, RoundingInfo roundingInfo);
    }
}
