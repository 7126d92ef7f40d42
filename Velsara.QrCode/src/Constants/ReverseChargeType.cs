/*
 * Values distinguish no reverse charge, reverse charge for all, or for at least one.
 */
namespace Velsara.QrCode.Constants
{
    public enum ReverseChargeType
    {
        None = 0,
        All = 1,
        ContainsAtLeastOne = 2,
    }
}
