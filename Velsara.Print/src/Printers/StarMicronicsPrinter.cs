/*
 * Printer with its own sequences for character set, bold, font size, paper cut and default drawer
 * opening, keeping the base PrinterInit and LineFeed.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models;


namespace Velsara.Print.Printers
{
      public class StarMicronicsPrinter : BasePrinter
      {
            public override byte[] CharSet => new byte[] { 27, 29, 116, 5 };
            public override byte[] BoldOn => new byte[] { 27, 69 };
            public override byte[] BoldOff => new byte[] { 27, 70 };
            public override byte[] NormalFont => new byte[] { 27, 30, 70, 0 };
            public override byte[] SmallFont => new byte[] { 27, 30, 70, 2 };
            public override byte[] CutPaper => new byte[] { 27, 100, 1 };

            /// <summary>
            /// As in the base class, enabled special chars replace this default even when they
            /// parsed to an empty array.
            /// </summary>
            public override byte[] OpenCashDrawer => this.IsSpecialCharsForOpenCashDrawerAllowed ? this.SpecialCharsForOpenCashDrawer : new byte[] { 27, 7, 11, 55, 7 };

            public StarMicronicsPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
            }
      }
}
