/*
 * Printer with its own character-set, bold and drawer defaults. NormalFont and SmallFont are
 * empty, so font-size switches add nothing, and init, line feed and paper cut come from
 * BasePrinter.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models;


namespace Velsara.Print.Printers
{
      public class SunmiTerminalPrinter : BasePrinter
      {
            public override byte[] CharSet => new byte[] { 28, 46, 27, 116, 18 };
            public override byte[] BoldOn => new byte[] { 27, 69, 1 };
            public override byte[] BoldOff => new byte[] { 27, 69, 0 };
            public override byte[] NormalFont => new byte[0];
            public override byte[] SmallFont => new byte[0];

            /// <summary>
            /// Special chars from settings still take precedence when enabled.
            /// </summary>
            public override byte[] OpenCashDrawer => this.IsSpecialCharsForOpenCashDrawerAllowed ? this.SpecialCharsForOpenCashDrawer : new byte[] { 16, 20, 0, 0, 0 };

            public SunmiTerminalPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
            }
      }
}
