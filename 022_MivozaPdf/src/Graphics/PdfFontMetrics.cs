namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Metrics of a font, in glyph space units (thousandths of the font size).
    /// </summary>
    public class PdfFontMetrics
    {
        internal PdfFontMetrics(string fontName, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maximumWidth, double[] fontBoundingBox)
        {
            FontName = fontName;
            Ascent = ascent;
            Descent = descent;
            Leading = leading;
            CapHeight = capHeight;
            XHeight = xHeight;
            StemV = stemV;
            StemH = stemH;
            AverageWidth = averageWidth;
            MaximumWidth = maximumWidth;
            BoundingBox = fontBoundingBox != null && fontBoundingBox.Length >= 4
                ? new PdfStandardRectangle(fontBoundingBox[0], fontBoundingBox[1], fontBoundingBox[2], fontBoundingBox[3])
                : new PdfStandardRectangle(0, 0, 0, 0);
        }

        public string FontName { get; private set; }

        public double Ascent { get; private set; }

        public double Descent { get; private set; }

        public double Leading { get; private set; }

        public double CapHeight { get; private set; }

        public double XHeight { get; private set; }

        public double StemV { get; private set; }

        public double StemH { get; private set; }

        public double AverageWidth { get; private set; }

        public double MaximumWidth { get; private set; }

        /// <summary>
        /// The font bounding box.
        /// </summary>
        public PdfStandardRectangle BoundingBox { get; private set; }
    }
}
