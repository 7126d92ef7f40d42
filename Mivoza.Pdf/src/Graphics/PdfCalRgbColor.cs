using System;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents CalRGB color.
	/// </summary>
	public class PdfCalRgbColor : PdfColor
	{
		private double m_red;
		private double m_green;
		private double m_blue;


		/// <summary>
		/// Initializes a new instance of the PdfCalRgbColor class.
		/// </summary>
		/// <param name="colorSpace">Associated color space.</param>
		public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		/// <summary>
		/// Gets or sets red color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double Red
		{
			get
			{
				return m_red;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("Red", "Red cannot be less than 0 or greater than 1");
				}
				m_red = value;
			}
		}
		/// <summary>
		/// Gets or sets green color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double Green
		{
			get
			{
				return m_green;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("Green", "Green cannot be less than 0 or greater than 1");
				}
				m_green = value;
			}
		}
		/// <summary>
		/// Gets or sets blue color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double Blue
		{
			get
			{
				return m_blue;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("Blue", "Blue cannot be less than 0 or greater than 1");
				}
				m_blue = value;
			}
		}

		/// <summary>
		/// Determines whether the object is the equivalent.
		/// </summary>
		/// <param name="obj">Object to compare with.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfCalRgbColor pdfCalRgbColor = obj as PdfCalRgbColor;
			if (pdfCalRgbColor == null)
			{
				return false;
			}

			if (!ColorSpace.Equals(pdfCalRgbColor.ColorSpace))
			{
				return false;
			}

			// Components are compared exactly, so values that differ only by rounding are not
			// equal.
			return pdfCalRgbColor.Red == Red && pdfCalRgbColor.Green == Green && pdfCalRgbColor.Blue == Blue;
		}

		/// <summary>
		/// Returns hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Weighted sum, so distinct colors can collide, for example (0.1, 0, 0) and (0, 1, 0)
			// both give 10; equal colors still hash equally.
			return (m_red * 100 + m_green * 10 + m_blue).GetHashCode();
		}

		/// <summary>
		/// Creates a new PdfCalRgbColor from this instance.
		/// </summary>
		/// <returns>PdfCalRgbColor object.</returns>
		public override PdfColor Copy()
		{
			// Goes through the property setters, so the copied components are checked again
			// against 0..1.
			return new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace) { Red = Red, Green = Green, Blue = Blue };
		}

		/// <summary>
		/// Writes three components starting at offset and returns the count, so the caller
		/// can advance its offset.
		/// </summary>
		internal override int GetComponents(double[] buffer, int offset)
		{
			buffer[offset] = m_red;
			buffer[offset + 1] = m_green;
			buffer[offset + 2] = m_blue;

			return 3;
		}
	}
}
