/*
 * Draws Pharmacode. GetDataToEncode turns the decimal value into a string of '0' and '1' symbols,
 * and ValidateData accepts only values from 3 to 131070. DrawSymbol paints each symbol as one wide
 * or narrow bar. The wide ratio and the gap size are exposed as properties, and the start and stop
 * symbols are '\0'.
 */
using System.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents pharmacode barcode.
    /// </summary>
    public class PdfPharmacodeBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Multiplies barWidth for symbols whose first pattern entry is above 1.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfPharmacodeBarcode()
        {
        }

        public PdfPharmacodeBarcode(string data)
            : base(data)
        {
        }

        public double WideToNarrowRatio
        {
            get
            {
                return this.wideToNarrowRatio;
            }
            set
            {
                this.wideToNarrowRatio = value;
            }
        }

        public double IntercharacterSpaceSize
        {
            get
            {
                return this.intercharacterGapSize;
            }
            set
            {
                this.intercharacterGapSize = value;
            }
        }

        protected override void Initialize()
        {
            this.startSymbol = '\0';
            this.stopSymbol = '\0';
            this.xDimension = 1.44f;
            // Wide bars are three times the narrow width; the '0' pattern value 3 marks a wide bar
            // in DrawSymbol.
            this.wideToNarrowRatio = 3.0;
            this.intercharacterGapSize = 2.8f;

            this.allowedSymbols = "0123456789";

            this.symbolTable['0'] = new BarcodeSymbol('0', 0x00, new byte[] { 0x03 });
            this.symbolTable['1'] = new BarcodeSymbol('1', 0x01, new byte[] { 0x01 });
        }

        /// <summary>
        /// Takes a position relative to left and returns the width it used. At barWidth 1.44 a wide
        /// bar advances 4.32 and a narrow one 1.44.
        /// </summary>
        internal override double DrawSymbol(char symbol, double position, double top, double height, double barWidth)
        {
            //Store the supplied coordinate position so we can properly compute our return value.
            var startPosition = position;

            // Output the next bar of a character
            position = left + position;
            var barSymbol = this.symbolTable[symbol];
            if (barSymbol.Bars[0] > 1)
            {
                // The rectangle is narrowed by barWidthReduction and shifted right by half of it,
                // so it stays centred while position still advances by the full width.
                this.drawer.FillRectangle(position + this.barWidthReduction / 2, top, barWidth * this.wideToNarrowRatio - this.barWidthReduction, height, this.barColor);
                position += barWidth * this.wideToNarrowRatio;
            }
            else
            {
                this.drawer.FillRectangle(position + this.barWidthReduction / 2, top, barWidth - this.barWidthReduction, height, this.barColor);
                position += barWidth;
            }

            return position - left - startPosition;
        }

        protected override string GetDataToEncode(string originalData)
        {
            var result = new StringBuilder();

            var value = int.Parse(originalData);

            // An even value emits '0' and drops by 2 before halving; an odd value emits '1' and
            // drops by 1. Digits are prepended, so 10 goes to 4, then 1, then 0, giving "100".
            while (value != 0)
            {
                if (value % 2 == 0) // Bit clear
                {
                    result.Insert(0, "0");
                    value = (value - 2) / 2;
                }
                else // Bit set
                {
                    result.Insert(0, "1");
                    value = (value - 1) / 2;
                }
            }

            return result.ToString();
        }

        protected internal override bool ValidateData(string rawData)
        {
            var result = base.ValidateData(rawData);

            if (result)
            {
                var intVal = int.Parse(rawData);
                // 3 encodes as "11" and 131070 as sixteen '0's, so accepted values give 2 to 16
                // bars. int.Parse runs only after the base check passes.
                result = intVal >= 3 && intVal <= 131070;
            }
            
            return result;
        }
    }
}
