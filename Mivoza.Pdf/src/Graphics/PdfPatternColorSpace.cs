using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents the pattern color space: colors are painted with a pattern.
    /// </summary>
    public class PdfPatternColorSpace : PdfColorSpace
    {
        private readonly PdfPattern pattern;

        private readonly PdfCosArray description;

        /// <summary>
        /// Initializes a new pattern color space painting with the given pattern (null when the
        /// pattern is given later by name, as in content streams).
        /// </summary>
        public PdfPatternColorSpace(PdfPattern pattern)
            : base(null)
        {
            this.pattern = pattern;
            this.type = PdfColorSpaceType.Pattern;
            this.name = PdfNames.Pattern;
            this.description = new PdfCosArray();
            this.description.Add(PdfNames.GetMatchingName(PdfNames.Pattern));
            this.description.Add(PdfNames.GetMatchingName("/DeviceRGB"));
            this.InternalCosObject = this.description;
        }

        /// <summary>
        /// Gets the pattern painted by this color space.
        /// </summary>
        public PdfPattern Pattern
        {
            get { return this.pattern; }
        }

        /// <summary>
        /// The color space array [/Pattern base]; entry 1 names the color space of the paint
        /// color of an uncolored pattern.
        /// </summary>
        internal PdfCosArray ColorSpaceArray
        {
            get { return this.description; }
        }

        internal override string FamilyName
        {
            get { return PdfNames.Pattern; }
        }

        public override int ColorComponentCount
        {
            get { return 0; }
        }

        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get { return PdfColorSpaceType.Pattern; }
        }

        internal override PdfColor GetColor(double[] components)
        {
            return new PdfPatternColor(this);
        }

        internal override PdfColor CreateColor(double[] components)
        {
            return new PdfPatternColor(this);
        }
    }
}
