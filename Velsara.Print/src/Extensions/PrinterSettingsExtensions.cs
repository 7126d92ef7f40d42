/*
 * Turns stored printer settings into a concrete printer object. SelectedPrinterType, held as an
 * int, is compared with the PrinterType values, and the matching printer class is built from the
 * same settings and string encoder, so callers only ever get a BasePrinter.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Constants;
using Velsara.Print.Models;
using Velsara.Print.Printers;

// ReSharper disable once CheckNamespace
namespace Velsara.Print.Extensions
{
    public static class PrinterSettingsExtensions
    {
        public static BasePrinter GetPrinter(this PrinterSettings printerSettings, IStringEncoder stringEncoder)
        {
            switch (printerSettings.SelectedPrinterType)
            {
                case (int)PrinterType.StarMicronics:
                    return new StarMicronicsPrinter(printerSettings, stringEncoder);
                case (int)PrinterType.SunmiTerminal:
                    return new SunmiTerminalPrinter(printerSettings, stringEncoder);
                case (int)PrinterType.Intermec:
                    return new IntermecPrinter(printerSettings, stringEncoder);
                // Common is the fallback both for value zero and for any int outside the enum, so
                // an unknown stored type still yields a printer instead of throwing.
                default:
                    return new CommonPrinter(printerSettings, stringEncoder);
            }
        }
    }
}
