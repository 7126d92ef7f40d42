/*
 * VAT rate categories, with ZeroVatRate as the zero default value.
 */
namespace Velsara.Eet.Constants
{
    public enum AlredorVatRateType
    {
        ZeroVatRate = 0,
        BasicVatRate = 1,
        FirstReducedVatRate = 2,
        SecondReducedVatRate = 3
    }
}
