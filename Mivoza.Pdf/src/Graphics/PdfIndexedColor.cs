using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an indexed color.
    /// </summary>
    public class PdfIndexedColor : PdfColor
    {
        private int colorIndex;

        /// <summary>
        /// Initializes a new instance of the PdfIndexedColor class with specified colorspace.
        /// </summary>
        /// <param name="colorSpace">A PdfIndexedColorSpace colorspace.</param>
        public PdfIndexedColor(PdfIndexedColorSpace colorSpace)
            : base(colorSpace)
        {
            if(colorSpace == null)
            {
                throw new ArgumentNullException("colorSpace","colorSpace cannot be null");
            }
        }

        /// <summary>
        /// Gets or sets the index of this color in the indexed colorspace.
        /// ColorIndex cannot be less than 0 or greater than the number of color stored in the colorspace colorf table.
        /// </summary>
        public int ColorIndex
        {
            get { return colorIndex; }
            set
            {
                PdfIndexedColorSpace indexedColorSpace = this.ColorSpace as PdfIndexedColorSpace;
                // The colour space sets the valid span: 0 to ColorCount - 1.
                if (value < 0 || value >= indexedColorSpace.ColorCount)
                {
                    throw new ArgumentOutOfRangeException("ColorIndex", "ColorIndex cannot be less than 0 or greater than number of colors defined in the colorspace.");
                }

                colorIndex = value;
            }
        }

        /// <summary>
        /// Determines whether the specified PdfIndexedColor instance have the same color space and the same color value.
        /// </summary>
        /// <param name="obj">The color to compare with the current.</param>
        /// <returns>true if the current color has the same color space and the same color value as the specified color. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfIndexedColor color = obj as PdfIndexedColor;
            if (color == null)
            {
                return false;
            }

            if (!color.ColorSpace.Equals(this.ColorSpace))
            {
                return false;
            }

            return color.ColorIndex == colorIndex;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
        /// and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // Equal colours share the same index, so hashing only the index agrees with Equals.
            return colorIndex.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of the specified color.
        /// </summary>
        /// <returns>
        /// A copy of the specified color.
        /// </returns>
        public override PdfColor Copy()
        {
            PdfIndexedColor color = new PdfIndexedColor(this.ColorSpace as PdfIndexedColorSpace);
            color.ColorIndex = ColorIndex;
            return color;
        }

        /// <summary>
        /// Gets the color components of this color.
        /// </summary>
        /// <param name="buffer">An array of double where color components will be set.</param>
        /// <param name="offset">The zero-based index in array at which copying begins.</param>
        /// <returns>Number of color components.</returns>
        internal override int GetComponents(double[] buffer, int offset)
        {
            // The index is written as a double, as one component.
            buffer[offset] = colorIndex;
            return 1;
        }
    }
}
