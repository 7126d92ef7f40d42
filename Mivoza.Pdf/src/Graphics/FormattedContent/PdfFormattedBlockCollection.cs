/*
 * Ordered list of formatted blocks, created through an internal constructor.
 */
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
    {
        internal PdfFormattedBlockCollection() : base() { }
    }
}
