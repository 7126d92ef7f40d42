namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a color that paints with a pattern.
    /// </summary>
    public class PdfPatternColor : PdfColor
    {
        /// <summary>
        /// Initializes a new pattern color in the given pattern color space.
        /// </summary>
        public PdfPatternColor(PdfPatternColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        public override PdfColor Copy()
        {
            return new PdfPatternColor((PdfPatternColorSpace)this.ColorSpace);
        }

        /// <summary>
        /// A pattern color has no components of its own.
        /// </summary>
        internal override int GetComponents(double[] buffer, int offset)
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            PdfPatternColor other = obj as PdfPatternColor;
            return other != null && ReferenceEquals(((PdfPatternColorSpace)other.ColorSpace).Pattern, ((PdfPatternColorSpace)this.ColorSpace).Pattern);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
