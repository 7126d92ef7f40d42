using Mivoza.Pdf.Core;
using System;
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a device gray colorspace.
    /// </summary>
    public class PdfGrayColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes a new instance of the PdfGrayColorSpace class.
        /// </summary>
        public PdfGrayColorSpace()
            : base(PdfNames.DeviceGray)
        {
            type = PdfColorSpaceType.Gray;
        }

        /// <summary>
        /// Determines whether the specified PdfColorSpace instance have the same colorspace type.
        /// </summary>
        /// <param name="obj">The colorspace to compare with the current.</param>
        /// <returns>true if the current colorspace have the same colorspace type as the specified colorspace. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any two gray colour spaces are equal, because the space has no parameters.
            return obj as PdfGrayColorSpace != null;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
        /// and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the value of the current color space type.
        /// </summary>
        internal override string FamilyName
        {
            get { return "/DeviceGray"; }
        }

        /// <summary>
        /// Gets the number of components defined by the current colorspace.
        /// </summary>
        public override int ColorComponentCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the type of the colorspace for color spliting.
        /// </summary>
        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get { return PdfColorSpaceType.Gray; }
        }

        /// <summary>
        /// Converts specified color to RGB color representation.
        /// </summary>
        /// <param name="color">An array of double containing the color information to be converted.</param>
        /// <param name="colorOffset">The start index to get color information in the given color array.</param>
        /// <param name="rgb">An array of byte containing the resulting RGB color. This array must be at least 3 bytes.</param>
        /// <param name="rgbOffset">The start index to cpet the color information in the given color array.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // The value is scaled from 0..1 to 0..255, and adding 0.5 makes the truncating byte
            // cast round to the nearest value. For example, 0.5 gives 128.0, so 128; 1.0 gives
            // 255.5, so 255.
            rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)((color[colorOffset] * ((double)0xff)) + 0.5);
        }

        /// <summary>
        /// Gets the color representation of the given color based on the colorspace color transform.
        /// </summary>
        /// <param name="color">An array of double containing the color information to be converted.</param>
        /// <param name="colorOffset">The start index to get color information in the given color array.</param>
        /// <param name="inColor">An array of double containing the resulting color. This array must be at least the colorspace NumberOfColorComponents.</param>
        /// <param name="inColorOffset">The start index to cpet the color information in the given color array.</param>
        internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
        {
            // Gray is its own base, so the component is copied unchanged.
            inColor[inColorOffset] = color[colorOffset];
        }

        /// <summary>
        /// Gets a PdfColor representation of this colorspace.
        /// </summary>
        /// <param name="components">An array of double containing the color information.</param>
        /// <returns>A color based on the specified colorspace.</returns>
        internal override PdfColor GetColor(double[] components)
        {
            // A null or empty input yields gray 0 instead of an index error.
            if (components == null || components.Length == 0)
            {
                components = new double[1];
            }
            PdfGrayColor color = new PdfGrayColor(components[0]);
            return color;
        }
    }
}
