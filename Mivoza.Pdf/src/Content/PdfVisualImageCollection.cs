/*
 * Wraps a list of visual images as a read-only collection that only this assembly's code can
 * construct.
 */
namespace Mivoza.Pdf.Content {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents collection of visual images.
    /// </summary>
    public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
    {
        internal PdfVisualImageCollection(IList<PdfVisualImage> list) : base(list)
        {
        }
    }
}
