/*
 * Draws MSI Plessey codes from decimal digits. Initialize fills the symbol table with an
 * eight-entry pattern for each digit, plus shorter start and stop patterns keyed by chars 254 and
 * 255. GetCheckSumSymbols adds a modulo-11 check of one or two characters. The check is made only
 * while enableCheckSum is true, which Initialize sets.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents MSI Plessey barcode.
    /// </summary>
    public class PdfMsiPlesseyBarcode : Pdf1DBarcode
    {
        public PdfMsiPlesseyBarcode() 
        {
        }

        public PdfMsiPlesseyBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // Note that MSI Plessey utilizes 2 elements per character instead of four.
            // This means that we need to output our bars/spaces differently.

            this.startSymbol = (char)254;
            this.stopSymbol = (char)255; // 121={Narrow, Wide, Narrow}
            this.enableCheckSum = true;
            this.allowedSymbols = "0123456789";

            this.intercharacterGapSize = 0;

            this.symbolTable['0'] = new BarcodeSymbol('0', 0x00, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x01, 0x02, 0x01, 0x02 });
            this.symbolTable['1'] = new BarcodeSymbol('1', 0x01, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x01, 0x02, 0x02, 0x01 });
            this.symbolTable['2'] = new BarcodeSymbol('2', 0x02, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x02, 0x01, 0x01, 0x02 });
            this.symbolTable['3'] = new BarcodeSymbol('3', 0x03, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x02, 0x01, 0x02, 0x01 });
            this.symbolTable['4'] = new BarcodeSymbol('4', 0x04, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01, 0x02, 0x01, 0x02 });
            this.symbolTable['5'] = new BarcodeSymbol('5', 0x05, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01, 0x02, 0x02, 0x01 });
            this.symbolTable['6'] = new BarcodeSymbol('6', 0x06, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x02, 0x01, 0x01, 0x02 });
            this.symbolTable['7'] = new BarcodeSymbol('7', 0x07, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x02, 0x01, 0x02, 0x01 });
            this.symbolTable['8'] = new BarcodeSymbol('8', 0x08, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01, 0x02, 0x01, 0x02 });
            this.symbolTable['9'] = new BarcodeSymbol('9', 0x09, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01, 0x02, 0x02, 0x01 });
            this.symbolTable[(char)254] = new BarcodeSymbol((char)254, 0x00, new byte[] { 0x02, 0x01 }); // Start- Wide/Narrow
            this.symbolTable[(char)255] = new BarcodeSymbol((char)255, 0x00, new byte[] { 0x01, 0x02, 0x01 }); // Stop - Narrow/Wide/Narrow
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {
                var result = new char[1];
                var sum = 0;
                // Weights start at 2 on the rightmost digit and rise to 7 before wrapping back to
                // 2. For "1234567" the products 14, 18, 20, 20, 18, 14 and 2 sum to 106.
                var multiplier = 2;

                for (int i = data.Length - 1; i >= 0; i--)
                {
                    // Each character is taken as a digit; a non-digit gives a value outside 0 to 9
                    // and raises no error here.
                    var val = data[i] - '0';
                    sum += val * multiplier;
                    
                    multiplier++;
                    if (multiplier > 7)
                    {
                        multiplier = 2;
                    }
                }

                // 106 % 11 is 7, so the check is '4'. A remainder of 0 is handled here so that 11
                // - 0 = 11 never reaches the digit conversion.
                if (sum % 11 == 0)
                {
                    result[0] = '0';
                }
                else
                {
                    // A remainder of 1 gives 11 - 1 = 10, written as the two digits '1' and '0'.
                    // Example: "12" sums 2*2 + 1*3 = 7, so the check is 11 - 7 = 4.
                    if (sum % 11 == 1)
                    {
                        return new char[] { '1', '0' };
                    }

                    // Remainders 2 to 10 map to the single digits 9 down to 1.
                    result[0] = (char)('0' + (11 - sum % 11));
                }

                return result;
            }

            // With the check disabled, no check characters are produced.
            return null;
        }
    }
}
