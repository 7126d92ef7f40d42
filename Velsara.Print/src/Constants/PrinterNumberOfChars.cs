/*
 * Enumerates supported printer line widths; each member's value is its character count per line.
 */
namespace Velsara.Print.Constants
{
    public enum PrinterNumberOfChars
    {
        NumberOfChars32 = 32,
        NumberOfChars36 = 36,
        NumberOfChars42 = 42,
        NumberOfChars48 = 48,
        NumberOfChars76 = 76
    }
}
