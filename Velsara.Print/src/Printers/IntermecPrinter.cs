/*
 * CommonPrinter variant whose LineFeed appends three bytes after the base line-feed byte, so every
 * wrapped line carries them.
 */
using Velsara.Common.Interfaces;
using Velsara.Print.Models;


namespace Velsara.Print.Printers
{
      public class IntermecPrinter : CommonPrinter
      {
            public override byte[] LineFeed => new byte[] { 10, 32, 32, 32 };

            public IntermecPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
            }
      }
}
