/*
 * Emits text markers instead of control bytes for bold and font size, encoded with the
 * Strings.CodePage852 encoding. Initialization and character set send nothing, while line feed,
 * paper cut and drawer keep the base sequences.
 */
using System.Text;
using Velsara.Common.Interfaces;
using Velsara.Print.Models;
using Velsara.Print.Resources;


namespace Velsara.Print.Printers
{
      public class PdfPrinter : BasePrinter
      {
            public override byte[] PrinterInit => new byte[0];
            public override byte[] CharSet => new byte[0];
            public override byte[] BoldOn => this.Encoding.GetBytes("##BoldOn##");
            public override byte[] BoldOff => this.Encoding.GetBytes("##BoldOff##");
            public override byte[] NormalFont => this.Encoding.GetBytes("##SmallOff##");
            public override byte[] SmallFont => this.Encoding.GetBytes("##SmallOn##");

            private Encoding Encoding { get; }

            public PdfPrinter(PrinterSettings printerSettings, IStringEncoder stringEncoder)
                  : base(printerSettings, stringEncoder)
            {
                  // Assigned after the base constructor has run; the marker properties read it, so
                  // the base constructor must not call them.
                  this.Encoding = Encoding.GetEncoding(Strings.CodePage852);
            }
      }
}
