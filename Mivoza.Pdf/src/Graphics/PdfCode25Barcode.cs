/*
 * Draws Code 2 of 5 style barcodes of digits, where each symbol is a sequence of bars and spaces
 * that are either narrow or wide. Initialize sets up the digit, start and stop entries and sets
 * the wide-to-narrow ratio to 3. GetSymbolWidth and DrawSymbol both read that ratio to turn widths
 * into distances. An optional check digit comes from a mod-10 sum weighted 3 and 1.
 */
using System;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics
{
    public class PdfCode25Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Represents wide to narrow ratio for this barcode. Default value is 3
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfCode25Barcode()
        {

        }

        public PdfCode25Barcode(String data)
            : base(data)
        {
        }

        /// <summary>
        /// There is no range check. Both GetSymbolWidth and DrawSymbol read this ratio, so set it
        /// before measuring or drawing.
        /// </summary>
        public double WideToNarrowRatio
        {
            get
            {
                return wideToNarrowRatio;
            }
            set
            {
                wideToNarrowRatio = value;
            }
        }

        internal override double GetSymbolWidth(char symbolChar)
        {
            BarcodeSymbol symbol = symbolTable[symbolChar];

            // A char with no table entry takes no width, and DrawSymbol draws nothing for it.
            if (symbol == null)
                return 0;

            return symbol.GetWidth(wideToNarrowRatio);
        }

        protected override void Initialize()
        {
            startSymbol = (Char)254;
            stopSymbol = (Char)255;
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 3;


            // Digit entries have nine widths and the start and stop entries have five. DrawSymbol
            // reads any width above 1 as wide.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new Byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new Byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new Byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new Byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new Byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new Byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new Byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new Byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new Byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new Byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });

            symbolTable[startSymbol] = new BarcodeSymbol(startSymbol, 0, new Byte[] { 3, 1, 3, 1, 1 });
            symbolTable[stopSymbol] = new BarcodeSymbol(stopSymbol, 0, new Byte[] { 3, 1, 1, 1, 3 });
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] checkSymbols = new char[1];

                int tempValue = 0;

                bool toggle = true;
                // Weights run from the rightmost digit, starting at 3. For "123" that gives 3*3 +
                // 2*1 + 1*3 = 14.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int toggleValue = (toggle ? 3 : 1);
                    int currIntValue = data[i] - '0';

                    tempValue += currIntValue * toggleValue;
                    toggle = !toggle;
                }

                // The check digit is (10 - sum % 10), or 0 when the sum is a multiple of 10. A sum
                // of 14 gives '6'.
                if (tempValue % 10 == 0)
                    checkSymbols[0] = '0';
                else
                    checkSymbols[0] = (char)('0' + (10 - tempValue % 10));


                return checkSymbols;
            }
            else
                return null;
        }





        /// <summary>
        /// Draws one symbol starting at x and returns the width it took, with the left
        /// offset excluded.
        /// </summary>
        internal override double DrawSymbol(char symbolChar, double x, double y, double height, double moduleWidth)
        {
            BarcodeSymbol symbol = symbolTable[symbolChar];

            double startX = x;

            // The left offset moves where drawing starts but is subtracted from the value
            // returned.
            x += left;

            if (symbol != null)
            {
                for (int j = 0; j < symbol.Bars.Length; j++)
                {
                    // Even indexes are bars and odd indexes are spaces, so every sequence starts
                    // with a bar.
                    if (j % 2 == 0) // bar
                    {
                        if (symbol.Bars[j] > 1) // wide
                        {
                            // Each bar is narrowed by barWidthReduction, with half taken from each
                            // side. x still advances by the full width, so the spacing between
                            // symbols does not change.
                            this.drawer.FillRectangle(x + barWidthReduction / 2, y, moduleWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
                            x += moduleWidth * wideToNarrowRatio;
                        }
                        else // narrow
                        {
                            this.drawer.FillRectangle(x + barWidthReduction / 2, y, moduleWidth - barWidthReduction, height, barColor);
                            x += moduleWidth;
                        }
                    }
                    else // blank
                    {
                        if (symbol.Bars[j] > 1) // wide
                        {
                            x += moduleWidth * wideToNarrowRatio;
                        }
                        else // narrow
                        {
                            x += moduleWidth;
                        }

                    }
                }
            }

            return x - left - startX;
        }
    }
}
