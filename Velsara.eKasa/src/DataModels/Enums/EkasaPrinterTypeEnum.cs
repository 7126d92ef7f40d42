/*
 * Printer model stored in EkasaPrinterSettings; IsFiscalProAndroidPrinter groups A8 and N86.
 */
namespace Velsara.eKasa.DataModels.Enums
{
    public enum EkasaPrinterTypeEnum
    {
        Undefined = 0,
        FiscalProVx675 = 1,
        FiscalProA8 = 2,
        FiscalProN86 = 3
    }
}
