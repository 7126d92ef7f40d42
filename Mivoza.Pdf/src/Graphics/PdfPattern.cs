/*
 * Turns a pattern dictionary read from a PDF into a pattern object. LoadPattern reads PatternType
 * and, for tiling patterns, PaintType to choose the subclass. The loaded dictionary is wrapped as
 * a form XObject tile, and subclasses override PatternDictionary to expose their own dictionaries.
 */
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a PDF pattern color which can be used to color filled objects. I.e. can be used as a custom pattern brush.
    /// </summary>
    public abstract class PdfPattern
    {
        /// <summary>
        /// Pattern class constructor.
        /// </summary>
        protected PdfPattern()
        {
        }

        /// <summary>
        /// The base returns null; the tiling and shading subclasses override this.
        /// </summary>
        internal virtual PdfCosDictionaryContainer PatternDictionary
        {
            get
            {
                return null;
            }
        }

        internal static PdfPattern LoadPattern(PdfCosDictionary patternDictionary)
        {
            PdfPattern pattern = null;

            // A missing PatternType reads as 0, which matches no case.
            int patternType = patternDictionary.GetIntValue(PdfNames.PatternType, 0);
            switch(patternType)
            {
                // Tiling pattern.
                case 1:
                    PdfFormXObject tile = new PdfFormXObject(patternDictionary as PdfCosStream);
                    int paintType = patternDictionary.GetIntValue(PdfNames.PaintType, 0);
                    switch (paintType)
                    {
                        case 1:
                            // The 1 x 1 size is only a placeholder, because the tile assigned next
                            // replaces the container.
                            pattern = new PdfColoredTilingPattern(1, 1);
                            (pattern as PdfColoredTilingPattern).PatternContainer = tile;
                            break;
                        case 2:
                            pattern = new PdfUncoloredTilingPattern(1, 1);
                            (pattern as PdfUncoloredTilingPattern).PatternContainer = tile;
                            break;
                    }
                    break;
                // Shading pattern.
                case 2:

                    break;
            }
            // This is null unless PatternType is 1 and PaintType is 1 or 2.
            return pattern;
        }
    }
}
