/*
 * Line spacing modes for formatted paragraphs; Single is 0, the default.
 */
using System;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    public enum PdfFormattedParagraphLineSpacing
    {
        Single,
        Exact,
        Multiple
    }
}
