/*
 * Collects a font's descriptor metrics and per-code glyph widths from a PDF font dictionary into
 * one object. FromFontDictionary picks the dictionary that holds the descriptor and /W: the first
 * descendant font when there is one, else the font itself. It builds the metrics through the
 * constructor, then fills the private width table and default width that GetWidth reads. Codes
 * absent from the table fall back to the default width.
 */
using System.Collections.Generic;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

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
            // A missing box, or one with fewer than four numbers, gives an all-zero rectangle;
            // numbers beyond the fourth are ignored.
            BoundingBox = fontBoundingBox != null && fontBoundingBox.Length >= 4
                ? new PdfStandardRectangle(fontBoundingBox[0], fontBoundingBox[1], fontBoundingBox[2], fontBoundingBox[3])
                : new PdfStandardRectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Glyph widths keyed by character code or CID; only FromFontDictionary fills this table.
        /// </summary>
        private readonly Dictionary<int, double> widths = new Dictionary<int, double>();

        /// <summary>
        /// Width GetWidth returns for codes not in the table: /MissingWidth for the /Widths path,
        /// or /DW (default 1000) for the /W path.
        /// </summary>
        private double defaultWidth;

        /// <summary>
        /// The metrics of a font read from a document: its descriptor, and the widths of its
        /// codes (/FirstChar and /Widths, or the descendant font's /W and /DW). Null when the font
        /// has no descriptor.
        /// </summary>
        internal static PdfFontMetrics FromFontDictionary(PdfCosDictionary font, PdfEncoding encoding)
        {
            PdfCosDictionary widthSource = font;
            PdfCosArray descendants = font[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendants != null && descendants.Length > 0 && descendants[0] is PdfCosDictionary)
            {
                widthSource = (PdfCosDictionary)descendants[0];
            }
            PdfCosDictionary descriptor = widthSource[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                return null;
            }
            PdfCosArray box = descriptor[PdfNames.FontBBox] as PdfCosArray;
            // When /FontName is absent, the default "/" with its slash removed yields an empty
            // name.
            PdfFontMetrics metrics = new PdfFontMetrics(descriptor.GetStringValue("/FontName", "/").Substring(1),
                descriptor.GetNumberValue("/Ascent", 0), descriptor.GetNumberValue("/Descent", 0), descriptor.GetNumberValue("/Leading", 0),
                descriptor.GetNumberValue("/CapHeight", 0), descriptor.GetNumberValue("/XHeight", 0), descriptor.GetNumberValue("/StemV", 0),
                descriptor.GetNumberValue("/StemH", 0), descriptor.GetNumberValue("/AvgWidth", 0), descriptor.GetNumberValue("/MaxWidth", 0),
                box != null ? box.ToDoubleArray() : null);
            // /Widths is read from the top-level dictionary, not the descendant; when it is
            // present, the simple-font path is taken and /W is never consulted.
            PdfCosArray simpleWidths = font[PdfNames.Widths] as PdfCosArray;
            if (simpleWidths != null)
            {
                int first = font.GetIntValue("/FirstChar", 0);
                for (int i = 0; i < simpleWidths.Length; i++)
                {
                    // With /FirstChar 32 and /Widths [250 333], code 32 gets 250 and code 33 gets
                    // 333.
                    metrics.widths[first + i] = simpleWidths.GetElementAsNumber(i);
                }
                metrics.defaultWidth = descriptor.GetNumberValue("/MissingWidth", 0);
                return metrics;
            }
            // Composite path: both /DW and /W come from widthSource.
            metrics.defaultWidth = widthSource.GetNumberValue("/DW", 1000);
            PdfCosArray w = widthSource[PdfNames.W] as PdfCosArray;
            // /W mixes two forms: "first [w1 w2 ...]" gives consecutive codes starting at first,
            // and "first last w" gives every code in the range one width. For [1 [500 600] 10 12
            // 300], codes 1 and 2 get 500 and 600, and codes 10 to 12 get 300.
            for (int i = 0; w != null && i + 1 < w.Length;)
            {
                int first = (int)w.GetElementAsNumber(i);
                PdfCosArray list = w[i + 1] as PdfCosArray;
                if (list != null)
                {
                    for (int j = 0; j < list.Length; j++)
                    {
                        // A code listed twice keeps the width written last, since both forms
                        // assign by index.
                        metrics.widths[first + j] = list.GetElementAsNumber(j);
                    }
                    i += 2;
                }
                else if (i + 2 < w.Length)
                {
                    int last = (int)w.GetElementAsNumber(i + 1);
                    double width = w.GetElementAsNumber(i + 2);
                    // The second test caps one range at 65536 codes, so a huge last value cannot
                    // grow the table without bound; a range whose last is below first stores
                    // nothing.
                    for (int code = first; code <= last && code - first < 65536; code++)
                    {
                        metrics.widths[code] = width;
                    }
                    i += 3;
                }
                else
                {
                    // A lone trailing number with no list or range after it ends the scan.
                    break;
                }
            }
            return metrics;
        }

        /// <summary>
        /// The width of a character code in thousandths of the font size.
        /// </summary>
        internal double GetWidth(int code)
        {
            double width;
            // For example, this returns 250 for code 32 after the /Widths example above; any
            // unknown code gives defaultWidth.
            return widths.TryGetValue(code, out width) ? width : defaultWidth;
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
