using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents CalGray color space.
	/// </summary>
	public class PdfCalGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Wraps an existing color space array; element 1 is expected to be the parameter
		/// dictionary that every property below reads and writes.
		/// </summary>
		internal PdfCalGrayColorSpace(PdfCosArray colorSpaceArray)
			: base(colorSpaceArray)
		{
			type = PdfColorSpaceType.CalGray;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCalGrayColorSpace class.
		/// </summary>
		public PdfCalGrayColorSpace() :
			base(new PdfCosArray())
		{
			// Order matters: the name goes at index 0 and the dictionary at index 1, because all
			// properties fetch ColorSpaceArray[1].
			ColorSpaceArray.Add(PdfNames.CalGray);
			ColorSpaceArray.Add(new PdfCosDictionary());
			// WhitePoint is set first because its setter requires the dictionary at index 1 to
			// already exist.
			WhitePoint = new double[] { 0.9505, 1.0000, 1.0890 };
			Gamma = 1.0;
			type = PdfColorSpaceType.CalGray;
		}

		internal PdfCosArray ColorSpaceArray
		{
			get
			{
				// Returns null when the underlying object is not an array, and every property
				// would then throw on indexing.
				return FileObject as PdfCosArray;
			}
		}
		/// <summary>
		/// Gets or sets array of three number [XW YW ZW] specifying tristimulus value. See PDF Reference 3rd Edition, section 4.5.2.
		/// </summary>
		public double[] WhitePoint
		{
			get
			{
				double[] whitePoint = null;
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				var whitePointArray = dictionary[PdfNames.WhitePoint] as PdfCosArray;

				if (whitePointArray != null)
				{
					// Returns null when no WhitePoint entry is present; ConvertToRgb and
					// ConvertToBaseColor index the result without a check.
					whitePoint = whitePointArray.ToDoubleArray();
				}

				return whitePoint;
			}
			set
			{
				// Unlike BlackPoint, null is rejected here, so WhitePoint can never be removed
				// through this setter.
				if (value == null || value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
				}
				PdfCosDictionary tempDictionary;
				tempDictionary = ColorSpaceArray[1] as PdfCosDictionary;
				tempDictionary[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}
		/// <summary>
		/// Gets or sets array of three number [XB YB ZB] specifying tristimulus value. See PDF Reference 3rd Edition, section 4.5.2.
		/// </summary>
		public double[] BlackPoint
		{
			get
			{
				double[] blackPoint = null;
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				var blackPointArray = dictionary[PdfNames.BlackPoint] as PdfCosArray;

				if (blackPointArray != null)
				{
					blackPoint = blackPointArray.ToDoubleArray();
				}

				return blackPoint;
			}
			set
			{
				if (value != null && value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
				}
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null clears the BlackPoint entry rather than storing an empty
					// array.
					dictionary[PdfNames.BlackPoint] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets value G. See PDF Reference 3rd Edition, section 4.5.2.
		/// </summary>
		public double Gamma
		{
			get
			{
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				// Falls back to 1.0 when the dictionary has no Gamma entry.
				return dictionary.GetNumberValue("/Gamma", 1.0);
			}
			set
			{
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;

				dictionary[PdfNames.Gamma] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets color componenet count in CalGray color space (1).
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType SplitColorSpaceType
		{
			get
			{
				return PdfColorSpaceType.Gray;
			}
		}

		/// <summary>
		/// Converts CalGray color representation to Rgb color representation.
		/// </summary>
		/// <param name="color">Color components array (Gray).</param>
		/// <param name="colorOffset">Color components array (Gray) offset.</param>
		/// <param name="rgb">The array to receive converted RGB color. The rgb array should have at least 3 elements long.</param>
		/// <param name="rgbOffset">RGB array offset.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Gamma and BlackPoint are not applied here; the single gray value only scales the
			// white point.
			double[] whitePoint = WhitePoint;
			double r = whitePoint[0] * color[colorOffset];
			double g = whitePoint[1] * color[colorOffset];
			double b = whitePoint[2] * color[colorOffset];
			double[] rgb1 = new double[3];

			// Linear XYZ to sRGB matrix; for the default white point and gray 1.0 this gives
			// roughly (1, 1, 1).
			rgb1[0] = 3.2410 * r - 1.5374 * g - 0.4986 * b;
			rgb1[1] = -0.9692 * r + 1.8760 * g - 0.0416 * b;
			rgb1[2] = 0.0556 * r - 0.2040 * g + 1.0570 * b;

			for (int i = 0; i < 3; i++)
			{
				// sRGB transfer curve: linear below 0.0031308, power 1/2.4 above; the result is
				// then clamped to 0..1 so the byte cast cannot wrap.
				rgb1[i] = rgb1[i] <= .0031308 ? 12.92 * rgb1[i] : 1.0550 * Math.Pow(rgb1[i], (1 / 2.4)) - 0.055;
				rgb1[i] = rgb1[i] > 1 ? 1 : rgb1[i] < 0 ? 0 : rgb1[i];
			}

			// Adding 0.5 before the truncating cast rounds to the nearest byte, for example 0.5 *
			// 255 + 0.5 = 128.
			rgb[rgbOffset] = (byte)(255 * rgb1[0] + 0.5);
			rgb[rgbOffset + 1] = (byte)(255 * rgb1[1] + 0.5);
			rgb[rgbOffset + 2] = (byte)(255 * rgb1[2] + 0.5);
		}

		/// <summary>
		/// Same pipeline as ConvertToRgb, but it reads the gray value from color[colorOffset]
		/// and writes a single luminance value.
		/// </summary>
		internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
		{
			double[] whitePoint = WhitePoint;
			double r = whitePoint[0] * color[colorOffset];
			double g = whitePoint[1] * color[colorOffset];
			double b = whitePoint[2] * color[colorOffset];
			double[] rgb1 = new double[3];

			rgb1[0] = 3.2410 * r - 1.5374 * g - 0.4986 * b;
			rgb1[1] = -0.9692 * r + 1.8760 * g - 0.0416 * b;
			rgb1[2] = 0.0556 * r - 0.2040 * g + 1.0570 * b;

			for (int i = 0; i < 3; i++)
			{
				rgb1[i] = rgb1[i] <= .0031308 ? 12.92 * rgb1[i] : 1.0550 * Math.Pow(rgb1[i], (1 / 2.4)) - 0.055;
				rgb1[i] = rgb1[i] > 1 ? 1 : rgb1[i] < 0 ? 0 : rgb1[i];
			}
			// Weighted sum of the clamped sRGB values; the weights add up to 1.0, so the result
			// stays within 0..1.
			inColor[inColorOffset] = 0.2100 * rgb1[0] + 0.7200 * rgb1[1] + 0.0700 * rgb1[2];
		}

		internal override PdfColor GetColor(double[] components)
		{
			var color = new PdfCalGrayColor(this);
			// components[0] is copied without a range check; PdfCalGrayColor enforces whatever
			// Gray allows.
			color.Gray = components[0];
			return color;
		}
	}
}
