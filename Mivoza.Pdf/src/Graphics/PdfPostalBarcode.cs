namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Base of the postal barcodes (POSTNET, PLANET, RM4SCC, KIX): every bar is one module wide
    /// and one module apart, and its value gives its height: 2 full, 1 half (from the bottom),
    /// 0 tracker (middle third), 3 ascender (top two thirds), 6 descender (bottom two thirds).
    /// </summary>
    public class PdfPostalBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfPostalBarcode class.
        /// </summary>
        public PdfPostalBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPostalBarcode class with the data to encode.
        /// </summary>
        public PdfPostalBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            intercharacterGapSize = 1;
        }

        internal override double DrawSymbol(char symbolChar, double x, double y, double height, double moduleWidth)
        {
            Mivoza.Pdf.Pcl.BarcodeSymbol symbol;
            if (!symbolTable.TryGetValue(symbolChar, out symbol) || symbol == null)
            {
                return 0;
            }
            byte[] bars = symbol.Bars;
            double position = x + left;
            for (int i = 0; i < bars.Length; i++)
            {
                double top = y;
                double barHeight = height;
                switch (bars[i])
                {
                    case 0:
                        top = y + height / 3;
                        barHeight = height / 3;
                        break;
                    case 1:
                        top = y + height / 2;
                        barHeight = height / 2;
                        break;
                    case 3:
                        barHeight = height * 2 / 3;
                        break;
                    case 6:
                        top = y + height / 3;
                        barHeight = height * 2 / 3;
                        break;
                }
                this.drawer.FillRectangle(position, top, moduleWidth, barHeight, barColor);
                position += 2 * moduleWidth;
            }
            return position - moduleWidth - x - left;
        }
    }
}
