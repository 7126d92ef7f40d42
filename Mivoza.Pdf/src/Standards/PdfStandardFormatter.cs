using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// Represents abstract class that is base for formatters that work with standards.
    /// </summary>
    public abstract class PdfStandardFormatter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected PdfStandardFormatter()
        {
        }

        /// <summary>
        /// Both hooks do nothing by default; derived formatters override only the ones their
        /// standard needs.
        /// </summary>
        internal virtual void Validate(PdfFixedDocument document, bool checkFontEmbedding)
        {
        }

        internal virtual void ApplyConformanceStamp(PdfFixedDocument document)
        {
        }
    }
}
