/*
 * Base for formatted content blocks: its virtual members default to zero size, no spaces and no
 * merging, and Ascent follows LineHeight.
 */
namespace Mivoza.Pdf.Graphics.FormattedContent
{
    public abstract class PdfFormattedBlock
    {
        public PdfFormattedBlock() { }

        internal virtual double LineHeight { get { return 0; } }

        internal virtual double Ascent { get { return LineHeight; } }

        internal virtual double Width { get { return 0; } }

        internal virtual double RenderWidth
        {
            get { return Width; }
            // Ignores the value, so RenderWidth here always equals Width.
            set { }
        }

        internal virtual bool HasSpaces { get { return false; }}

        internal virtual bool CanMerge(PdfFormattedBlock block) { return false;}

        internal virtual void Merge(PdfFormattedBlock block) { }
    }
}
