/*
 * Concrete printer that fills the abstract character-set, bold and font-size members with its own
 * byte sequences. It keeps every other base default, including PrinterInit, LineFeed, CutPaper and
 * OpenCashDrawer, and IntermecPrinter builds on it.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models;


namespace Velsara.Print.Printers
{
      public class CommonPrinter : BasePrinter
      {
            public override byte[] CharSet => new byte[] { 27, 116, 18 };
            public override byte[] BoldOn => new byte[] { 27, 69, 1 };
            public override byte[] BoldOff => new byte[] { 27, 69, 0 };
            public override byte[] NormalFont => new byte[] { 27, 77, 0 };
            public override byte[] SmallFont => new byte[] { 27, 77, 2 };

            public CommonPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
            }
      }
}
