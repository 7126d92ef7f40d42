using System.ComponentModel;
using System;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents PDF color utility object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfColorUtility
	{
		/// <summary>
		/// Converts Cmyk color to Rgb.
		/// </summary>
		/// <param name="cmyk">Cmyk color components array.</param>
		/// <param name="cmykOffset">Offset into Cmyk color components array.</param>
		/// <param name="r">Converted Red color component.</param>
		/// <param name="g">Converted Green color component.</param>
		/// <param name="b">Converted Blue color component.</param>
		public static void ConvertCmykToRgb(double[] cmyk, int cmykOffset, ref double r, ref double g, ref double b)
		{
			// Interpolates over the 16 corners of the CMYK unit cube: each term weights one
			// corner's RGB by the product of c or 1 - c for each channel.
			double cDash = 1.0 - cmyk[cmykOffset];
			double mDash = 1.0 - cmyk[cmykOffset + 1];
			double yDash = 1.0 - cmyk[cmykOffset + 2];
			double kDash = 1.0 - cmyk[cmykOffset + 3];
			double val;

			// Corner with no ink is white; all-zero input gives (1, 1, 1).
			val = cDash * mDash * yDash * kDash;
			r = g = b = val;

			val = cDash * mDash * yDash * cmyk[cmykOffset + 3];
			r += 0.1373 * val;
			g += 0.1216 * val;
			b += 0.1255 * val;

			val = cDash * mDash * cmyk[cmykOffset + 2] * kDash;
			r += val;
			g += 0.949 * val;

			val = cDash * mDash * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
			r += 0.1098 * val;
			g += 0.1020 * val;

			val = cDash * cmyk[cmykOffset + 1] * yDash * kDash;
			r += 0.9255 * val;
			b += 0.5490 * val;

			val = cDash * cmyk[cmykOffset + 1] * yDash * cmyk[cmykOffset + 3];
			r += 0.1412 * val;

			val = cDash * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * kDash;
			r += 0.9294 * val;
			g += 0.1098 * val;
			b += 0.1412 * val;

			val = cDash * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
			r += 0.1333 * val;

			val = cmyk[cmykOffset] * mDash * yDash * kDash;
			g += 0.6784 * val;
			b += 0.9373 * val;

			val = cmyk[cmykOffset] * mDash * yDash * cmyk[cmykOffset + 3];
			g += 0.0588 * val;
			b += 0.1412 * val;

			val = cmyk[cmykOffset] * mDash * cmyk[cmykOffset + 2] * kDash;
			g += 0.6510 * val;
			b += 0.3137 * val;

			val = cmyk[cmykOffset] * mDash * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
			g += 0.0745 * val;

			val = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * yDash * kDash;
			r += 0.1804 * val;
			g += 0.1922 * val;
			b += 0.5725 * val;

			val = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * yDash * cmyk[cmykOffset + 3];
			b += 0.0078 * val;

			// The all-ink corner (1, 1, 1, 1) has no term, so it contributes black.
			val = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * kDash;
			r += 0.2118 * val;
			g += 0.2119 * val;
			b += 0.2235 * val;
		}

		internal static void ConvertRgbToCmyk(double r, double g, double b, out double c, out double m, out double y, out double k)
		{
			// All zeros would make the divisions below 0 / 0, so this maps directly to component 1
			// with the others 0.
			if (r == 0 && g == 0 && b == 0)
			{
				c = m = y = 0;
				k = 1;
				return;
			}

			// k is 1 minus the largest input; for inputs (0.2, 0.5, 0.8) it is 0.2,
			// and the other outputs become 0.75, 0.375 and 0.
			k = 1 - Math.Max(r, Math.Max(g, b));
			c = (1 - r - k) / (1 - k);
			m = (1 - g - k) / (1 - k);
			y = (1 - b - k) / (1 - k);
		}
	}
}
