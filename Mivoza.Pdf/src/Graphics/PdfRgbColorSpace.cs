/*
 * Implements the DeviceRGB color space, whose three 0..1 components map directly to 0..255 bytes
 * with no function or lookup, so every instance behaves identically.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents the RGB device color space.
    /// </summary>
    public class PdfRgbColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Initializes a new instance of the PdfRgbColorSpace class.
        /// </summary>
        public PdfRgbColorSpace()
            : base(PdfNames.DeviceRGB)
        {
            this.type = PdfColorSpaceType.Rgb;
            this.name = PdfNames.DeviceRGB;
        }

        /// <summary>
        /// Any two PdfRgbColorSpace instances compare equal, since the space holds no per-instance
        /// settings.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PdfRgbColorSpace;
        }

        /// <summary>
        /// All instances share one constant hash, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return PdfNames.DeviceRGB.GetHashCode();
        }

        internal override string FamilyName
        {
            get { return PdfNames.DeviceRGB; }
        }

        public override int ColorComponentCount
        {
            get { return 3; }
        }

        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get { return PdfColorSpaceType.Rgb; }
        }

        /// <summary>
        /// Scales each component from 0..1 to 0..255, rounding to the nearest value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            for (int i = 0; i < 3; i++)
            {
                // Example: 0.5 gives 127.5 + 0.5 = 128 after truncation, and 1.0 gives 255.
                rgb[rgbOffset + i] = (byte)((color[colorOffset + i] * 255.0) + 0.5);
            }
        }

        internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
        {
            // The base color of DeviceRGB is itself, so the three components are copied unchanged.
            Array.Copy(color, colorOffset, inColor, inColorOffset, 3);
        }

        /// <summary>
        /// Missing components are taken as 0.
        /// </summary>
        internal override PdfColor GetColor(double[] components)
        {
            double[] values = new double[3];
            if (components != null)
            {
                // Components beyond the third are ignored, and a null array gives black.
                Array.Copy(components, values, Math.Min(3, components.Length));
            }
            return new PdfRgbColor((byte)(values[0] * 255 + 0.5), (byte)(values[1] * 255 + 0.5), (byte)(values[2] * 255 + 0.5));
        }

        internal override PdfColor CreateColor(double[] components)
        {
            // Creating and getting a color are the same operation for this space.
            return this.GetColor(components);
        }
    }
}
