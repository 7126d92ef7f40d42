/*
 * Sets up the postal base for PLANET codes of 12 or 14 digits, framed by a start and stop symbol
 * keyed as char 42. It computes a check digit that brings the digit sum to a multiple of ten. The
 * check is made only while enableCheckSum is true, which Initialize sets.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents PLANET barcode.
    /// </summary>
    public class PdfPlanetBarcode : PdfPostalBarcode
    {
        public PdfPlanetBarcode() 
        {
        }

        public PdfPlanetBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Start and stop share one symbol, defined at the end of the table with a single-entry
            // pattern.
            this.startSymbol = this.stopSymbol = (char)42;
            this.enableCheckSum = true;
            this.allowedSymbols = "0123456789";

            this.requiredLength = new int[] { 12, 14 };

            this.symbolTable['0'] = new PostalBarcodeSymbol('0', 0x00, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x02 });
            this.symbolTable['1'] = new PostalBarcodeSymbol('1', 0x01, new byte[] { 0x02, 0x02, 0x02, 0x01, 0x01 });
            this.symbolTable['2'] = new PostalBarcodeSymbol('2', 0x02, new byte[] { 0x02, 0x02, 0x01, 0x02, 0x01 });
            this.symbolTable['3'] = new PostalBarcodeSymbol('3', 0x03, new byte[] { 0x02, 0x02, 0x01, 0x01, 0x02 });
            this.symbolTable['4'] = new PostalBarcodeSymbol('4', 0x04, new byte[] { 0x02, 0x01, 0x02, 0x02, 0x01 });
            this.symbolTable['5'] = new PostalBarcodeSymbol('5', 0x05, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x02 });
            this.symbolTable['6'] = new PostalBarcodeSymbol('6', 0x06, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x02 });
            this.symbolTable['7'] = new PostalBarcodeSymbol('7', 0x07, new byte[] { 0x01, 0x02, 0x02, 0x02, 0x01 });
            this.symbolTable['8'] = new PostalBarcodeSymbol('8', 0x08, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x02 });
            this.symbolTable['9'] = new PostalBarcodeSymbol('9', 0x09, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x02 });

            this.symbolTable[(char)42] = new PostalBarcodeSymbol((char)42, 0x00, new byte[] { 0x02 });
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {
                var result = new char[1];

                var sum = 0;
                // Summing right to left gives the same total as left to right; for "123456789012"
                // the sum is 48.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    var val = data[i] - '0';
                    sum += val;
                }

                // 48 % 10 is 8, so the check is 2. The zero case is split out so that a remainder
                // of 0 gives '0' instead of the value 10.
                if (sum % 10 == 0)
                {
                    result[0] = '0';
                }
                else
                {
                    result[0] = (char)('0' + (10 - sum % 10));
                }

                return result;
            }

            // With the check disabled, no check character is produced.
            return null;
        }
    }
}
