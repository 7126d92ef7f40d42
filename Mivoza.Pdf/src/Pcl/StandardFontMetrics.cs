using System;
using System.IO;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Metrics of the 14 standard Type 1 fonts, in the order of PdfStandardFontFace: names,
    /// ascent, descent, cap height, x-height, bounding box and the widths of the 256 WinAnsi
    /// codes. Courier widths are 600; the Helvetica and Times widths are taken from a
    /// metric-compatible TrueType font installed on the machine (Liberation Sans and Serif, or
    /// Arial and Times New Roman), and failing that from DejaVu, or an average width.
    /// </summary>
    internal static class StandardFontMetrics
    {
        internal static readonly string[] BaseFontNames =
        {
            "/Helvetica", "/Helvetica-Bold", "/Helvetica-Oblique", "/Helvetica-BoldOblique",
            "/Times-Roman", "/Times-Bold", "/Times-Italic", "/Times-BoldItalic",
            "/Courier", "/Courier-Bold", "/Courier-Oblique", "/Courier-BoldOblique",
            "/Symbol", "/ZapfDingbats",
        };

        /// <summary>
        /// Ascent.
        /// </summary>
        internal static readonly double[] Ascents = { 718, 718, 718, 718, 683, 683, 683, 683, 629, 629, 629, 629, 1010, 820 };

        /// <summary>
        /// Descent.
        /// </summary>
        internal static readonly double[] Descents = { -207, -207, -207, -207, -217, -217, -217, -217, -157, -157, -157, -157, -293, -143 };

        /// <summary>
        /// Baseline offset (ascent of capitals).
        /// </summary>
        internal static readonly double[] CapHeights = { 718, 718, 718, 718, 662, 676, 653, 669, 562, 562, 562, 562, 1010, 820 };

        /// <summary>
        /// x-height.
        /// </summary>
        internal static readonly double[] XHeights = { 523, 532, 523, 532, 450, 461, 441, 462, 426, 439, 426, 439, 0, 0 };

        /// <summary>
        /// Average width.
        /// </summary>
        internal static readonly double[] AverageWidths = { 556, 584, 556, 584, 500, 520, 500, 520, 600, 600, 600, 600, 600, 800 };

        internal static readonly double[][] FontBBoxes =
        {
            new double[] { -166, -225, 1000, 931 }, new double[] { -170, -228, 1003, 962 }, new double[] { -170, -225, 1116, 931 }, new double[] { -174, -228, 1114, 962 },
            new double[] { -168, -218, 1000, 898 }, new double[] { -168, -218, 1000, 935 }, new double[] { -169, -217, 1010, 883 }, new double[] { -200, -218, 996, 921 },
            new double[] { -23, -250, 715, 805 }, new double[] { -113, -250, 749, 801 }, new double[] { -27, -250, 849, 805 }, new double[] { -57, -250, 869, 801 },
            new double[] { -180, -293, 1090, 1010 }, new double[] { -1, -143, 981, 820 },
        };

        private static readonly string[][] compatibleFonts =
        {
            new[] { "LiberationSans-Regular", "Arial", "DejaVuSans" }, new[] { "LiberationSans-Bold", "Arial Bold", "DejaVuSans-Bold" },
            new[] { "LiberationSans-Italic", "Arial Italic", "DejaVuSans-Oblique" }, new[] { "LiberationSans-BoldItalic", "Arial Bold Italic", "DejaVuSans-BoldOblique" },
            new[] { "LiberationSerif-Regular", "Times New Roman", "DejaVuSerif" }, new[] { "LiberationSerif-Bold", "Times New Roman Bold", "DejaVuSerif-Bold" },
            new[] { "LiberationSerif-Italic", "Times New Roman Italic", "DejaVuSerif-Italic" }, new[] { "LiberationSerif-BoldItalic", "Times New Roman Bold Italic", "DejaVuSerif-BoldItalic" },
        };

        private static double[][] widths;

        /// <summary>
        /// Widths of the 256 codes of each face, in thousandths of the font size.
        /// </summary>
        internal static double[][] Widths
        {
            get
            {
                if (widths == null)
                {
                    double[][] table = new double[BaseFontNames.Length][];
                    for (int face = 0; face < table.Length; face++)
                    {
                        table[face] = FaceWidths(face);
                    }
                    widths = table;
                }
                return widths;
            }
        }

        private static double[] FaceWidths(int face)
        {
            double[] result = new double[256];
            for (int code = 0; code < 256; code++)
            {
                result[code] = AverageWidths[face];
            }
            if (face >= compatibleFonts.Length)
            {
                return result;
            }
            FontProgram program = null;
            foreach (string name in compatibleFonts[face])
            {
                Stream file = FontProgram.FindInstalledFont(name, 0);
                if (file != null)
                {
                    program = new TrueTypeFontProgram(file);
                    program.Read();
                    break;
                }
            }
            if (program == null)
            {
                return result;
            }
            PdfWinAnsiEncoding encoding = PdfWinAnsiEncoding.Instance;
            for (int code = 32; code < 256; code++)
            {
                char[] chars = encoding.GetCodeText(code);
                int glyph = chars.Length == 1 ? program.GetGlyph(chars[0]) : -1;
                if (glyph >= 0)
                {
                    result[code] = Math.Round(program.GetGlyphWidth(glyph));
                }
            }
            return result;
        }
    }
}
