using System;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// A font program used by a TrueType font: maps chars to glyphs, gives widths, builds the
    /// font dictionary, and at save time gives the (subset) font data and the ToUnicode map for
    /// the glyphs used.
    /// </summary>
    internal abstract class FontProgram
    {
        /// <summary>
        /// Reads the font program.
        /// </summary>
        internal abstract void Read();

        /// <summary>
        /// The PostScript name of the font.
        /// </summary>
        internal abstract string PostScriptName { get; }

        /// <summary>
        /// True while the font is embedded as a subset (BaseFont keeps its subset tag).
        /// </summary>
        internal bool IsSubset { get; set; }

        /// <summary>
        /// Builds the font dictionary: a simple TrueType font, or with unicode a Type0 font with
        /// Identity-H encoding; with embed the program is embedded when the document is saved.
        /// </summary>
        internal abstract PdfCosDictionaryContainer CreateFontDictionary(bool embed, bool unicode);

        /// <summary>
        /// The glyph of a char, or -1 when the font has none.
        /// </summary>
        internal abstract int GetGlyph(char c);

        /// <summary>
        /// The advance width of a glyph in glyph space (thousandths of the font size).
        /// </summary>
        internal abstract double GetGlyphWidth(int glyph);

        /// <summary>
        /// The advance width of a glyph in font units.
        /// </summary>
        internal abstract ushort GetAdvanceWidth(int glyph);

        /// <summary>
        /// Records glyphs as used.
        /// </summary>
        internal abstract void MarkGlyphsUsed(int[] glyphs);

        /// <summary>
        /// Records the chars of text as used, for the ToUnicode map.
        /// </summary>
        internal abstract void MarkTextUsed(string text);

        /// <summary>
        /// The ToUnicode CMap of the used glyphs.
        /// </summary>
        internal abstract PdfCosStream CreateToUnicode();

        /// <summary>
        /// The font data to embed: a subset holding the used glyphs while IsSubset is set,
        /// else the whole program.
        /// </summary>
        internal abstract PdfBlockStream GetFontData();

        /// <summary>
        /// The CIDSet of the used glyphs, or null.
        /// </summary>
        internal abstract PdfBlockStream CidSet { get; }

        /// <summary>
        /// Looks for an installed font file of the given name; null when none is found.
        /// </summary>
        internal static Stream FindInstalledFont(string fontName, int index)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return null;
            }
            string wanted = fontName.TrimStart('/').Replace(" ", "").Replace(",", "-").ToLowerInvariant();
            string[] folders =
            {
                "/usr/share/fonts",
                "/usr/local/share/fonts",
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
                {
                    string name = Path.GetFileNameWithoutExtension(file).Replace(" ", "").ToLowerInvariant();
                    if (name == wanted)
                    {
                        return new MemoryStream(File.ReadAllBytes(file));
                    }
                }
            }
            return null;
        }
    }
}
