using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents CalRgb color space.
	/// </summary>
	public class PdfCalRgbColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Scratch buffer shared by both conversion methods, so one instance should not convert on
		/// several threads at once; only the first 3 slots are used.
		/// </summary>
		private double[] m_colorBuffer;

		internal PdfCalRgbColorSpace(PdfCosArray colorSpaceArray)
			: base(colorSpaceArray)
		{
			type = PdfColorSpaceType.CalRgb;
			m_colorBuffer = new double[32];
		}

		/// <summary>
		/// Initializes a new instance of the PdfCalRgbColorSpace class.
		/// </summary>
		public PdfCalRgbColorSpace() :
			base(new PdfCosArray())
		{
			ColorSpaceArray.Add(PdfNames.CalRGB);
			ColorSpaceArray.Add(new PdfCosDictionary());
			// The dictionary must be added at index 1 before WhitePoint is assigned.
			WhitePoint = new double[] { 0.9505, 1.0000, 1.0890 };
			type = PdfColorSpaceType.CalRgb;
			m_colorBuffer = new double[32];
		}

		internal PdfCosArray ColorSpaceArray
		{
			get
			{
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
					whitePoint = whitePointArray.ToDoubleArray();
				}

				return whitePoint;
			}
			set
			{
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
					dictionary[PdfNames.BlackPoint] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets three numbers [GA GB GC] specifying gamma for each component. See PDF Reference 3rd Edition, section 4.5.2.
		/// </summary>
		public double[] Gamma
		{
			get
			{
				double[] gamma = null;
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				var gammaArray = dictionary[PdfNames.Gamma] as PdfCosArray;

				if (gammaArray != null)
				{
					gamma = gammaArray.ToDoubleArray();
				}

				return gamma;
			}
			set
			{
				if (value != null && value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("Gamma", "Gamma array must have 3 elements.");
				}
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.Gamma] = new PdfCosArray(value);
				}
				else
				{
					dictionary[PdfNames.Gamma] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets array of nine numbers [XA YA ZA XB YB ZB XC YC ZC] specifying linear transformation from CalRgb to the target color space.
		/// </summary>
		public double[] Matrix
		{
			get
			{
				double[] matrix = null;

				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				var matrixArray = dictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrix = matrixArray.ToDoubleArray();
				}

				return matrix;
			}
			set
			{
				if (value != null && value.Length != 9)
				{
					throw new ArgumentOutOfRangeException("Matrix", "Matrix array must have 9 elements.");
				}
				var dictionary = ColorSpaceArray[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					dictionary[PdfNames.Matrix] = null;
				}
			}
		}

		/// <summary>
		/// Gets color componenet count in CalRgb color space (3).
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 3;
			}
		}

		internal override PdfColorSpaceType SplitColorSpaceType
		{
			get
			{
				return PdfColorSpaceType.Rgb;
			}
		}

		/// <summary>
		/// Converts CalRgb color representation to Rgb color representation.
		/// </summary>
		/// <param name="color">Color components array (NA, NB, NC).</param>
		/// <param name="colorOffset">Color components array (NA, NB, NC) offset.</param>
		/// <param name="rgb">The array to receive converted RGB color. The rgb array should have at least 3 elements long.</param>
		/// <param name="rgbOffset">RGB array offset.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// A missing Gamma entry is treated as 1 for each component, which leaves the values
			// unchanged.
			var gamma = Gamma ?? new double[] { 1, 1, 1 };
			Array.Copy(color, colorOffset, m_colorBuffer, 0, 3);
			for (int i = 0; i < 3; i++)
			{
				// Each component is quantized to 0..255 before and after the gamma step, so the
				// result follows 8-bit precision; for example 0.5 becomes 128, then 128 / 255.
				m_colorBuffer[i] = (int)((255 * m_colorBuffer[i]) + 0.5);
				m_colorBuffer[i] = (int)((255 * Math.Pow(m_colorBuffer[i] / 255, gamma[i])) + 0.5);
				m_colorBuffer[i] = m_colorBuffer[i] / 255;
			}

			// A missing Matrix is treated as the identity. Columns are read as [XA YA ZA], so
			// matrix[0], [3] and [6] weight A, B and C for X.
			var matrix = Matrix ?? new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			double r = matrix[0] * m_colorBuffer[0] + matrix[3] * m_colorBuffer[1] + matrix[6] * m_colorBuffer[2];
			double g = matrix[1] * m_colorBuffer[0] + matrix[4] * m_colorBuffer[1] + matrix[7] * m_colorBuffer[2];
			double b = matrix[2] * m_colorBuffer[0] + matrix[5] * m_colorBuffer[1] + matrix[8] * m_colorBuffer[2];

			double[] xyz = new double[3];

			// XYZ to linear sRGB despite the array name; the Z coefficient in the green row is
			// positive here, while the CalGray version subtracts 0.0416.
			xyz[0] = 3.2404790 * r - 1.5371500 * g - 0.4985350 * b;
			xyz[1] = -0.9692560 * r + 1.8759920 * g + 0.0415560 * b;
			xyz[2] = 0.0556480 * r - 0.2040430 * g + 1.0573110 * b;

			for (int i = 0; i < 3; i++)
			{
				// Same sRGB encoding and 0..1 clamp as CalGray before the byte rounding.
				xyz[i] = xyz[i] <= .0031308 ? 12.92 * xyz[i] : 1.0550 * Math.Pow(xyz[i], (1 / 2.4)) - 0.055;
				xyz[i] = xyz[i] > 1 ? 1 : xyz[i] < 0 ? 0 : xyz[i];
			}

			rgb[rgbOffset] = (byte)((255 * xyz[0]) + 0.5);
			rgb[rgbOffset + 1] = (byte)((255 * xyz[1]) + 0.5);
			rgb[rgbOffset + 2] = (byte)((255 * xyz[2]) + 0.5);
		}

		/// <summary>
		/// Reads three components at colorOffset and writes three clamped, sRGB-encoded values
		/// at inColorOffset; no byte quantization is done at the end.
		/// </summary>
		internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
		{
			var gamma = Gamma ?? new double[] { 1, 1, 1 };
			Array.Copy(color, colorOffset, m_colorBuffer, 0, 3);
			for (int i = 0; i < 3; i++)
			{
				m_colorBuffer[i] = (int)((255 * m_colorBuffer[i]) + 0.5);
				m_colorBuffer[i] = (int)((255 * Math.Pow(m_colorBuffer[i] / 255, gamma[i])) + 0.5);
				m_colorBuffer[i] = m_colorBuffer[i] / 255;
			}

			var matrix = Matrix ?? new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
			double r = matrix[0] * m_colorBuffer[0] + matrix[3] * m_colorBuffer[1] + matrix[6] * m_colorBuffer[2];
			double g = matrix[1] * m_colorBuffer[0] + matrix[4] * m_colorBuffer[1] + matrix[7] * m_colorBuffer[2];
			double b = matrix[2] * m_colorBuffer[0] + matrix[5] * m_colorBuffer[1] + matrix[8] * m_colorBuffer[2];

			inColor[inColorOffset] = r * 3.2404790 - g * 1.5371500 - b * 0.4985350;
			inColor[inColorOffset + 1] = -r * 0.9692560 + g * 1.8759920 + b * 0.0415560;
			inColor[inColorOffset + 2] = r * 0.0556480 - g * 0.2040430 + b * 1.0573110;

			for (int i = 0; i < 3; i++)
			{
				inColor[inColorOffset + i] = inColor[inColorOffset + i] <= .0031308 ? 12.92 * inColor[inColorOffset + i] : 1.0550 * Math.Pow(inColor[inColorOffset + i], (1 / 2.4)) - 0.055;
				inColor[inColorOffset + i] = inColor[inColorOffset + i] > 1 ? 1 : inColor[inColorOffset + i] < 0 ? 0 : inColor[inColorOffset + i];
			}
		}

		internal override PdfColor GetColor(double[] components)
		{
			var color = new PdfCalRgbColor(this);
			// The setters throw if components holds values outside 0..1.
			color.Red = components[0];
			color.Green = components[1];
			color.Blue = components[2];

			return color;
		}

	}
}
