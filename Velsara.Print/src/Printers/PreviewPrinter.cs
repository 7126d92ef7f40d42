/*
 * Printer whose init, character-set, bold and font members are all empty, so output is the encoded
 * text plus the inherited line feeds; CutPaper and OpenCashDrawer still use the base bytes.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models;


namespace Velsara.Print.Printers
{
      public class PreviewPrinter : BasePrinter
      {
            public override byte[] PrinterInit => new byte[0];
            public override byte[] CharSet => new byte[0];
            public override byte[] BoldOn => new byte[0];
            public override byte[] BoldOff => new byte[0];
            public override byte[] NormalFont => new byte[0];
            public override byte[] SmallFont => new byte[0];

            public PreviewPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
            }
      }
}
