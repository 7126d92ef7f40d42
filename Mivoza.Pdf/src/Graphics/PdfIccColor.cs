using Mivoza.Pdf.Core.Cos;
using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an Icc-based color.
    /// </summary>
    public class PdfIccColor : PdfColor
    {
        private double[] colorComponents;

        /// <summary>
        /// Initializes a new instance of PdfIccColor class with specified colorspace.
        /// </summary>
        /// <param name="colorSpace">A PdfIccColorSpace colorspace.</param>
        public PdfIccColor(PdfIccColorSpace colorSpace) : base(colorSpace)
        {
            if(colorSpace == null)
            {
                throw new ArgumentNullException("colorSpace","colorSpace cannot be null");
            }
        }

        /// <summary>
        /// Gets or sets the array containing the color components of the ICC color.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return colorComponents;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("ColorComponents", "ColorComponents cannot be null.");
                }

                PdfIccColorSpace iccColorSpace = this.ColorSpace as PdfIccColorSpace;
                // The length must equal /N of the colour space's profile stream. For example, an
                // RGB profile with /N 3 needs three values.
                if (value.Length != iccColorSpace.ColorComponents)
                {
                    throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents length must be equal to number of color components defined on the ICC colorspace.");
                }

                colorComponents = value;
            }
        }

        /// <summary>
        /// Determines whether the specified PdfIccColor instance have the same color space and the same color value.
        /// </summary>
        /// <param name="obj">The color to compare with the current.</param>
        /// <returns>true if the current color has the same colorspace and the same color value as the specified color. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfIccColor color = obj as PdfIccColor;
            if (color == null)
            {
                return false;
            }

            if(!this.ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }

            if (colorComponents.Length != color.ColorComponents.Length)
            {
                return false;
            }

            bool isEqual = true;
            for (int i = 0; i < colorComponents.Length; i++)
            {
                if (colorComponents[i] != color.ColorComponents[i])
                {
                    isEqual = false;
                    break;
                }
            }

            return isEqual;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
        /// and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // Each component is weighted by the next power of ten. For example, {0.1, 0.2, 0.3}
            // gives 0.1 + 2 + 30 = 32.1.
            int shifter = 1;
            double hashAccum = 0;
            for(int i = 0; i < colorComponents.Length; i++)
            {
                hashAccum = hashAccum + (colorComponents[i] * shifter);
                shifter *= 10;
            }
            return hashAccum.GetHashCode();
        }

        /// <summary>
        /// Gets the color components of this color.
        /// </summary>
        /// <param name="buffer">An array of double where color components will be set.</param>
        /// <param name="offset">The zero-based index in array at which copying begins.</param>
        /// <returns>Number of color components.</returns>
        internal override int GetComponents(double[] buffer, int offset)
        {
            int ccount = colorComponents.Length;
            // All stored components are copied, so buffer needs room for Length values from
            // offset on.
            Array.Copy(colorComponents, 0, buffer, offset, ccount);
            return ccount;
        }

        /// <summary>
        /// Creates a copy of the specified color.
        /// </summary>
        /// <returns>
        /// A copy of the specified color.
        /// </returns>
        public override PdfColor Copy()
        {
            PdfIccColor color = new PdfIccColor(this.ColorSpace as PdfIccColorSpace);
            // A new array is allocated, so the copy does not share component storage with this
            // colour.
            color.ColorComponents = new double[colorComponents.Length];
            Array.Copy(colorComponents, color.ColorComponents, colorComponents.Length);
            return color;
        }
    }
}
