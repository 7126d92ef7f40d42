namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// The graphics state a visual object was drawn with.
    /// </summary>
    public class PdfVisualObjectGraphicsState
    {
        /// <summary>
        /// Gets the clipping path in force when the object was drawn, or null.
        /// </summary>
        public PdfPathVisualObject ClippingPath { get; internal set; }

        /// <summary>
        /// Gets the fill (nonstroking) alpha.
        /// </summary>
        public double FillAlpha { get; internal set; }

        /// <summary>
        /// Gets the stroke alpha.
        /// </summary>
        public double StrokeAlpha { get; internal set; }

        /// <summary>
        /// The name of the graphics state parameter dictionary in force (from the gs operator).
        /// </summary>
        internal string ExtGStateName { get; set; }
    }
}
