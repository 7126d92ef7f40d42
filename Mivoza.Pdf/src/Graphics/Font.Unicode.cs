/*
 * Exposes a TrueType font type whose public stream constructors pass true as the final
 * base-constructor argument. It also adds copy constructors and a settable EnableTextCopy flag
 * backed by an inherited field.
 */
namespace Mivoza.Pdf.Graphics
{
    using Mivoza.Pdf.Core.Cos;

    public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
    {
        internal PdfUnicodeTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontFile)
            : base(fontDictionary, loadFontFile)
        {
        }

        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, double size, bool embed)
            : base(stream, size, embed, true)
        {
        }

        public PdfUnicodeTrueTypeFont(System.IO.Stream stream, int index, double size, bool embed)
            : base(stream, index, size, embed, true)
        {
        }

        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
            : base(font)
        {
        }

        /// <summary>
        /// Copies the font through the copy constructor first, then replaces its Size, so the copy
        /// differs only in size.
        /// </summary>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size) : this(font)
        {
            Size = size;
        }

        public bool EnableTextCopy
        {
            get
            {
                return enableTextCopy;
            }
            set
            {
                enableTextCopy = value;
            }
        }
    }
}
