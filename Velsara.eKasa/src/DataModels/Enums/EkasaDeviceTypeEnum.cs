/*
 * Device models numbered 1 to 3 like EkasaPrinterTypeEnum; 0 is Unknown.
 */
namespace Velsara.eKasa.DataModels.Enums
{
    public enum EkasaDeviceTypeEnum
    {
        Unknown = 0,
        FiskalProVX675 = 1,
        FiscalProA8 = 2,
        FiscalProN86 = 3
    }
}
