/*
 * Declares a manager that turns a data container of type TDataContainer into printable bytes for
 * its assignable BasePrinter, with Init taking a culture and an application locale.
 */
using System.Collections.Generic;
using System.Globalization;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;
using Velsara.Print.Printers;

namespace Velsara.Print.Managers
{
    public interface IPrintManager<TDataContainer> where TDataContainer : IPrintDataContainer
    {
        BasePrinter Printer { get; set; }
        IEnumerable<byte> GetPrintableData(TDataContainer document);
        void Init(CultureInfo cultureInfo, StwApplicationLocaleEnum stwApplicationLocaleEnum);
    }
}
