using System.Collections.Generic;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Descriptions of the Asian standard fonts (PdfStandardFontFace 100 and up), which readers
    /// supply from their own font packs: names (four styles each), CID system info, flags,
    /// bounding box, metrics, widths and the Unicode CMap. The metrics are the generic
    /// full-width CJK values (1000 units wide, half-width Latin) that these fonts share.
    /// </summary>
    internal static class AsianStandardFontData
    {
        private static readonly string[] faces =
        {
            "/HeiseiKakuGo-W5", "/HeiseiMin-W3", "/KozMinPro-Regular", "/HYGoThic-Medium",
            "/HYSMyeongJo-Medium", "/MHei-Medium", "/MSung-Light", "/STSong-Light",
        };

        private static readonly string[] styles = { "", ",Bold", ",Italic", ",BoldItalic" };

        /// <summary>
        /// BaseFont names by font id (face * 4 + style).
        /// </summary>
        internal static readonly string[] BaseFontNames = Names();

        /// <summary>
        /// Registry, ordering, supplement and Panose by face.
        /// </summary>
        internal static readonly string[][] CidSystemInfo =
        {
            new[] { "Adobe", "Japan1", "2", Panose(1) }, new[] { "Adobe", "Japan1", "2", Panose(2) }, new[] { "Adobe", "Japan1", "4", Panose(2) },
            new[] { "Adobe", "Korea1", "1", Panose(1) }, new[] { "Adobe", "Korea1", "1", Panose(2) },
            new[] { "Adobe", "CNS1", "0", Panose(1) }, new[] { "Adobe", "CNS1", "0", Panose(2) },
            new[] { "Adobe", "GB1", "2", Panose(2) },
        };

        /// <summary>
        /// Font flags by face: symbolic, and serif for the Mincho, Myeongjo, Sung and Song faces.
        /// </summary>
        internal static readonly int[] Flags = { 4, 6, 6, 4, 6, 4, 6, 6 };

        /// <summary>
        /// Font bounding box by face, as written in a file.
        /// </summary>
        internal static readonly string[] FontBBoxes =
        {
            "[-92 -250 1010 922]", "[-123 -257 1001 910]", "[-195 -272 1110 1075]", "[-6 -145 1003 880]",
            "[-0 -148 1001 880]", "[-45 -250 1015 887]", "[-160 -259 1015 888]", "[-25 -254 1000 880]",
        };

        /// <summary>
        /// Italic angle, ascent, descent, leading, cap height, x-height, StemV, StemH, average,
        /// maximum and missing width, by face.
        /// </summary>
        internal static readonly double[][] Metrics =
        {
            new double[] { 0, 752, -221, 0, 737, 553, 114, 0, 1000, 1000, 1000 },
            new double[] { 0, 723, -241, 0, 709, 450, 69, 0, 1000, 1000, 1000 },
            new double[] { 0, 953, -287, 0, 742, 500, 86, 0, 1000, 1000, 1000 },
            new double[] { 0, 880, -120, 0, 880, 500, 93, 0, 1000, 1000, 1000 },
            new double[] { 0, 880, -120, 0, 880, 500, 73, 0, 1000, 1000, 1000 },
            new double[] { 0, 880, -120, 0, 880, 500, 93, 0, 1000, 1000, 1000 },
            new double[] { 0, 880, -120, 0, 880, 500, 93, 0, 1000, 1000, 1000 },
            new double[] { 0, 880, -120, 0, 857, 599, 93, 0, 1000, 1000, 1000 },
        };

        /// <summary>
        /// /W arrays by face: the ASCII range is half width.
        /// </summary>
        internal static readonly string[] Widths =
        {
            "[1 95 500]", "[1 95 500]", "[1 95 500]", "[1 95 500]",
            "[1 95 500]", "[13648 13742 500]", "[13648 13742 500]", "[814 907 500]",
        };

        /// <summary>
        /// Unicode CMap by face.
        /// </summary>
        internal static readonly string[] CMapNames =
        {
            "/UniJIS-UCS2-H", "/UniJIS-UCS2-H", "/UniJIS-UCS2-H", "/UniKS-UCS2-H",
            "/UniKS-UCS2-H", "/UniCNS-UCS2-H", "/UniCNS-UCS2-H", "/UniGB-UCS2-H",
        };

        private static string[] Names()
        {
            List<string> names = new List<string>();
            foreach (string face in faces)
            {
                foreach (string style in styles)
                {
                    names.Add(face + style);
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// A Panose classification: family 2 (Latin text), serif style 1 (sans) or 2 (serif).
        /// </summary>
        private static string Panose(int serif)
        {
            char[] panose = new char[12];
            panose[2] = (char)2;
            panose[3] = (char)serif;
            return new string(panose);
        }
    }
}
