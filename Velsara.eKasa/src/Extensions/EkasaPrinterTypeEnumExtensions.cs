/*
 * Reports whether a printer type is one of the two listed Android-based FiscalPro models, A8 or
 * N86, through the In extension.
 */
using Velsara.Common.Extensions;
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.Extensions
{
    public static class EkasaPrinterTypeEnumExtensions
    {
        public static bool IsFiscalProAndroidPrinter(this EkasaPrinterTypeEnum ekasaPrinterType)
        {
            return ekasaPrinterType.In(new EkasaPrinterTypeEnum[]
            {
                EkasaPrinterTypeEnum.FiscalProA8,
                EkasaPrinterTypeEnum.FiscalProN86,
            });
        }
    }
}
