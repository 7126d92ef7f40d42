/*
 * Lists printer kinds; GetPrinter builds a dedicated class for values one to three and Common
 * otherwise.
 */
namespace Velsara.Print.Constants
{
    public enum PrinterType
    {
        Common = 0,
        StarMicronics = 1,
        SunmiTerminal = 2,
        Intermec = 3
    }
}
