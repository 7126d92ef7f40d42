/*
 * Wraps the lines produced by PdfTextEngine.WrapString in a read-only list, so callers cannot add,
 * remove or replace lines.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Mivoza.Pdf.Graphics.Text
{
    /// <summary>
    /// Represents a collection of text lines.
    /// </summary>
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
    {
        internal PdfTextLineCollection(IList<PdfTextLine> lines)
            : base(lines)
        {
        }
    }
}
