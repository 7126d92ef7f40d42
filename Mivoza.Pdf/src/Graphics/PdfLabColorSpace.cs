namespace Mivoza.Pdf.Graphics
{
	using System;
	using Mivoza.Pdf.Core;
	using Mivoza.Pdf.Core.Cos;

	/// <summary>
	/// Represents the PDF Lab color space.
	/// </summary>
	public class PdfLabColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Wraps an existing array read from a document; no entries are added, so the getters below
		/// assume index 1 already holds the parameter dictionary.
		/// </summary>
		internal PdfLabColorSpace(PdfCosArray cosArray)
			: base(cosArray)
		{
			type = PdfColorSpaceType.Lab;
		}

		/// <summary>
		/// Initializes a new instance of PdfLabColorSpace class.
		/// </summary>
		public PdfLabColorSpace()
			: base(new PdfCosArray())
		{
			// Entry order matters: index 0 is the family name and index 1 the parameter dictionary
			// that every property below reads through ColorSpaceArray[1].
			ColorSpaceArray.Add(PdfNames.Lab);
			ColorSpaceArray.Add(new PdfCosDictionary());
			// WhitePoint is required, so a default is written at construction; the setter rejects
			// anything but three values.
			WhitePoint = new double[] { 0.9505, 1.0000, 1.0890 };
			type = PdfColorSpaceType.Lab;
		}

		internal PdfCosArray ColorSpaceArray
		{
			get { return FileObject as PdfCosArray; }
		}

		/// <summary>
		/// Gets or sets a triplet of numbers that respectively specify the tristimulus value,
		/// expressed in the CIE 1931 XYZ space, of the diffuse white point.
		/// </summary>
		public double[] WhitePoint
		{
			get
			{
				double[] result = null;
				// A null result here is not checked, so an array whose second entry is not a
				// dictionary fails on the next line.
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				PdfCosArray whitePointArray = options[PdfNames.WhitePoint] as PdfCosArray;
				if (whitePointArray != null)
				{
					result = whitePointArray.ToDoubleArray();
				}
				return result;
			}
			set
			{
				// Unlike BlackPoint and Range, null is rejected because the white point cannot be
				// removed.
				if (value == null || value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
				}
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				options[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets or sets a triplet of numbers that respectively specify the tristimulus value,
		/// expressed in the CIE 1931 XYZ space, of the diffuse black point.
		/// This parameter is optional.
		/// </summary>
		public double[] BlackPoint
		{
			get
			{
				double[] result = null;
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				PdfCosArray blackPointArray = options[PdfNames.BlackPoint] as PdfCosArray;
				if (blackPointArray != null)
				{
					result = blackPointArray.ToDoubleArray();
				}
				return result;
			}
			set
			{
				if (value != null && value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
				}
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				if (value != null)
				{
					options[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null clears the optional entry rather than storing an empty array.
					options[PdfNames.BlackPoint] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the array of 4 numbers [amin amax bmin bmax] specifying the range of acceptable
		/// values for the a* and b* (that is, C1 and C2) components of the color.
		/// This optional array's purpose it to limit the set to theavailable (gamut) Lab colors.
		/// Components that are out of range are thus adjusted prior to calculating the color value.
		/// If Range value is null (this is default value), the component values shall be in the range
		/// [–100, 100].
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] result = null;
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				PdfCosArray rangeArray = options[PdfNames.Range] as PdfCosArray;
				if (rangeArray != null)
				{
					result = rangeArray.ToDoubleArray();
				}
				return result;
			}
			set
			{
				// Null is allowed and means the default a* and b* range; otherwise exactly [amin
				// amax bmin bmax].
				if (value != null && value.Length != 4)
				{
					throw new ArgumentOutOfRangeException("Range", "Range array must have 4 elements.");
				}
				PdfCosDictionary options = ColorSpaceArray[1] as PdfCosDictionary;
				if (value != null)
				{
					options[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					options[PdfNames.Range] = null;
				}
			}
		}

		/// <summary>
		/// Gets a number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 3; }
		}

		internal override PdfColorSpaceType SplitColorSpaceType
		{
			// Conversion targets RGB, matching the two RGB conversion methods below.
			get { return PdfColorSpaceType.Rgb; }
		}

		/// <summary>
		/// Converts an array of source color component values within this colorspace to an equivalent 24-bpp RGB array.
		/// </summary>
		/// <param name="color">The source color.</param>
        /// <param name="colorOffset">The offset of the first color value within source color values.</param>
		/// <param name="rgb">The destination array.</param>
		/// <param name="rgbOffset">The offset of the first color value within destination array.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			double l = color[colorOffset];
			double a = color[colorOffset + 1];
			double b = color[colorOffset + 2];
			double t2;
			// Inverse Lab transform: t1 comes from L*, then a* and b* shift it to the X and Z
			// terms. Example: L=100, a=b=0 gives t1=t2=t3=1, so x=y=z=1.
			double t1 = (l + 16) / 116;
			t2 = t1 + a / 500;
			double t3 = t1 - b / 200;
			// Above 6/29 the component is cubed; below it the linear segment is used, which meets
			// the cube at t=6/29 so the curve has no jump.
			double x = t2 >= 6d / 29 ? t2 * t2 * t2 : 3d * (36d / 841) * (t2 - 4d / 29);
			double y = t1 >= 6d / 29 ? t1 * t1 * t1 : 3d * (36d / 841) * (t1 - 4d / 29);
			double z = t3 >= 6d / 29 ? t3 * t3 * t3 : 3d * (36d / 841) * (t3 - 4d / 29);
			// Each channel is a linear XYZ-to-RGB row times its own factor; results outside 0..1
			// are clamped below.
			double red = (3.240449 * x - 1.537136 * y + -0.498531 * z) * 0.830026;
			double green = (-0.969265 * x + 1.876011 * y + 0.041556f * z) * 1.05452;
			double blue = (0.055643 * x - 0.204026 * y + 1.057229 * z) * 1.1003;
			// The clamped value is square-rooted as a gamma step, then scaled to 0..255 and
			// rounded by adding 0.5 before truncation. Example: 0.25 gives sqrt 0.5, so 128.
			rgb[rgbOffset] = (byte)(Math.Sqrt(red < 0 ? 0 : red > 1 ? 1 : red) * 255 + .5);
			rgb[rgbOffset + 1] = (byte)(Math.Sqrt(green < 0 ? 0 : green > 1 ? 1 : green) * 255 + .5);
			rgb[rgbOffset + 2] = (byte)(Math.Sqrt(blue < 0 ? 0 : blue > 1 ? 1 : blue) * 255 + .5);
		}

		internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] rgb,
		                                        int rgbOffset)
		{
			// Reads the three source values starting at colorOffset.
			double l = color[colorOffset];
			double a = color[colorOffset + 1];
			double b = color[colorOffset + 2];
			double t2;
			double t1 = (l + 16) / 116;
			t2 = t1 + a / 500;
			double t3 = t1 - b / 200;
			double x = t2 >= 6d / 29 ? t2 * t2 * t2 : 3d * (36d / 841) * (t2 - 4d / 29);
			double y = t1 >= 6d / 29 ? t1 * t1 * t1 : 3d * (36d / 841) * (t1 - 4d / 29);
			double z = t3 >= 6d / 29 ? t3 * t3 * t3 : 3d * (36d / 841) * (t3 - 4d / 29);
			double red = (3.240449 * x - 1.537136 * y + -0.498531 * z) * 0.830026;
			double green = (-0.969265 * x + 1.876011 * y + 0.041556f * z) * 1.05452;
			double blue = (0.055643 * x - 0.204026 * y + 1.057229 * z) * 1.1003;
			// Same math as ConvertToRgb, but keeps the 0..1 doubles without scaling to bytes.
			rgb[rgbOffset] = Math.Sqrt(red < 0 ? 0 : red > 1 ? 1 : red);
			rgb[rgbOffset + 1] = Math.Sqrt(green < 0 ? 0 : green > 1 ? 1 : green);
			rgb[rgbOffset + 2] = Math.Sqrt(blue < 0 ? 0 : blue > 1 ? 1 : blue);
		}

		internal override PdfColor GetColor(double[] components)
		{
			// Expects at least three components in L, A, B order.
			PdfLabColor result = new PdfLabColor(this);
			result.L = components[0];
			result.A = components[1];
			result.B = components[2];
			return result;
		}
	}
}
