/*
 * Enumerates the two sale modes, numbered 0 and 1.
 */
namespace Velsara.Eet.Constants
{
    public enum SaleMode
    {
        Common = 0,
        Simplified = 1,
    }
}
