using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Matrix 2of5 barcode.
    /// </summary>
    public class PdfMatrix25Barcode : PdfCode25Barcode
    {
        public PdfMatrix25Barcode()
        {
        }

        public PdfMatrix25Barcode(string data)
            : base (data)
        {
        }

        protected override void Initialize()
        {
            // Set up start-stop symbols
            this.startSymbol = this.stopSymbol = (char)255;

            this.allowedSymbols = "0123456789";

            // Ratio of wide to narrow bars. Matrix 2of5 is limited to 2.0 - 3.0
            this.wideToNarrowRatio = 2.0;

            //      Our table is formatted in terms of bar followed by space with
            //      the end of it containing start and stop patterns.
            //      That is:                  Bar,space, bar, space, bar

            // 0's Pattern: Narrow, Narrow, Wide, Wide, Narrow 
            this.symbolTable['0'] = new BarcodeSymbol('0', 0x00, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x01 });

            // 1's Pattern: Wide, Narrow, Narrow, Narrow, Wide 
            this.symbolTable['1'] = new BarcodeSymbol('1', 0x01, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x02 });

            // 2's Pattern: Narrow, Wide, Narrow, Narrow, Wide 
            this.symbolTable['2'] = new BarcodeSymbol('2', 0x02, new byte[] { 0x01, 0x02, 0x01, 0x01, 0x02 });

            // 3's Pattern: Wide, Wide, Narrow, Narrow, Narrow 
            this.symbolTable['3'] = new BarcodeSymbol('3', 0x03, new byte[] { 0x02, 0x02, 0x01, 0x01, 0x01 });

            // 4's Pattern: Narrow, Narrow, Wide, Narrow, Wide 
            this.symbolTable['4'] = new BarcodeSymbol('4', 0x04, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x02 });

            // 5's Pattern: Wide, Narrow, Wide, Narrow, Narrow 
            this.symbolTable['5'] = new BarcodeSymbol('5', 0x05, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x01 });

            // 6's Pattern: Narrow, Wide, Wide, Narrow, Narrow 
            this.symbolTable['6'] = new BarcodeSymbol('6', 0x06, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01 });

            // 7's Pattern: Narrow, Narrow, Narrow, Wide, Wide 
            this.symbolTable['7'] = new BarcodeSymbol('7', 0x07, new byte[] { 0x01, 0x01, 0x01, 0x02, 0x02 }); 

            // 8's Pattern: Wide, Narrow, Narrow, Wide, Narrow 
            this.symbolTable['8'] = new BarcodeSymbol('8', 0x08, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01 }); 

            // 9's Pattern: Narrow, Wide, Narrow, Wide, Narrow 
            this.symbolTable['9'] = new BarcodeSymbol('9', 0x09, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x01 });

            // Start-Stop: Wide, Narrow, Narrow, Narrow, Narrow 
            this.symbolTable[(char)255] = new BarcodeSymbol((char)255, 0x00, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x01 });
        }
    }
}
