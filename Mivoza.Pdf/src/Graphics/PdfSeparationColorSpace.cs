/*
 * Models a separation color space defined by a four-element array. The constructor resolves the
 * alternate space and the tint-transform function once. The conversion methods run a single tint
 * through that function and hand the result to the alternate space. The colorant name is read from
 * the array on each access.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a separation color space: one colorant, shown through an alternate color space
    /// by a tint transform.
    /// </summary>
    public class PdfSeparationColorSpace : PdfColorSpace
    {
        private PdfFunction tintTransform;

        private PdfColorSpace alternateColorSpace;

        /// <summary>
        /// Reads [/Separation name alternateSpace tintTransform].
        /// </summary>
        internal PdfSeparationColorSpace(PdfCosArray definition)
            : base(definition)
        {
            alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(definition.GetElement(2));
            PdfCosDictionary tintTransformDictionary = definition[3] as PdfCosDictionary;
            if (tintTransformDictionary != null)
            {
                // Element 3 is used only when it is a dictionary; otherwise tintTransform stays
                // null.
                tintTransform = PdfFunction.CreateFromCosFunction(tintTransformDictionary);
            }
            type = PdfColorSpaceType.Separation;
            // Strokes and fills in this space are written with SCN and scn.
            strokeOperator = "SCN";
            fillOperator = "scn";
        }

        internal PdfCosArray ColorSpaceArray
        {
            // Null when the underlying object is not an array.
            get { return this.FileObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets the colorant name (without the leading slash).
        /// </summary>
        public string Colorant
        {
            get
            {
                PdfCosName name = ColorSpaceArray[1] as PdfCosName;
                // Strips the leading slash: a stored name "/Spot1" gives "Spot1", and a non-name
                // element gives null.
                return name != null ? name.Value.Substring(1) : null;
            }
        }

        public PdfColorSpace AlternateColorSpace
        {
            get { return alternateColorSpace; }
        }

        public PdfFunction TintTransform
        {
            get { return tintTransform; }
        }

        public override int ColorComponentCount
        {
            get { return 1; }
        }

        internal override PdfColorSpaceType SplitColorSpaceType
        {
            // Defers to the alternate space; only without one does it report Separation.
            get { return alternateColorSpace != null ? alternateColorSpace.SplitColorSpaceType : PdfColorSpaceType.Separation; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // Only the first component is used: the tint goes through the function, and its output
            // array is converted by the alternate space starting at offset 0.
            double[] alternate = tintTransform.Calculate(new double[] { color[colorOffset] });
            alternateColorSpace.ConvertToRgb(alternate, 0, rgb, rgbOffset);
        }

        internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
        {
            double[] alternate = tintTransform.Calculate(new double[] { color[colorOffset] });
            alternateColorSpace.ConvertToBaseColor(alternate, 0, inColor, inColorOffset);
        }

        internal override PdfColor GetColor(double[] components)
        {
            PdfSeparationColor color = new PdfSeparationColor(this);
            // Missing or empty components give tint 0.
            color.Tint = components != null && components.Length > 0 ? components[0] : 0;
            return color;
        }
    }
}
