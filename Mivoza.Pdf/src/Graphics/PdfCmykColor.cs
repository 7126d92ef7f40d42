using System;
using Mivoza.Pdf.Core;


namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents Cmyk color.
	/// </summary>
	public class PdfCmykColor : PdfColor
	{
		private double m_c;
		private double m_m;
		private double m_y;
		private double m_k;

		/// <summary>
		/// Initializes a new instance of the PdfCmykColor class.
		/// </summary>
		public PdfCmykColor()
			: base(new PdfCmykColorSpace())
		{
			// A default CmykColor is pure black (0, 0, 0, 1).
			m_k = 1;
		}
		/// <summary>
		/// Initializes a new instance of the PdfCmykColor class.
		/// </summary>
		/// <param name="c">Cyan color component, value must be between 0.0 and 1.0.</param>
		/// <param name="m">Magenta color component, value must be between 0.0 and 1.0.</param>
		/// <param name="y">Yellow color component, value must be between 0.0 and 1.0.</param>
		/// <param name="k">Black color component, value must be between 0.0 and 1.0.</param>
		public PdfCmykColor(double c, double m, double y, double k) : this()
		{
			m_c = c;
			m_m = m;
			m_y = y;
			m_k = k;
		}

		/// <summary>
		/// Gets or sets Cyan color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double C
		{
			get
			{
				return m_c;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("C", "Value must be between 0 and 1");
				}
				m_c = value;
			}
		}
		/// <summary>
		/// Gets or sets Magenta color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double M
		{
			get
			{
				return m_m;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("M", "Value must be between 0 and 1");
				}
				m_m = value;
			}
		}
		/// <summary>
		/// Gets or sets Yellow color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double Y
		{
			get
			{
				return m_y;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("Y", "Value must be between 0 and 1");
				}
				m_y = value;
			}
		}
		/// <summary>
		/// Gets or sets black color component, value must be between 0.0 and 1.0.
		/// </summary>
		public double K
		{
			get
			{
				return m_k;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("K", "Value must be between 0 and 1");
				}
				m_k = value;
			}
		}

		/// <summary>
		/// Determines whether the object is the equivalent.
		/// </summary>
		/// <param name="obj">object to compare with.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfCmykColor pdfCmykColor = obj as PdfCmykColor;
			if (pdfCmykColor == null)
			{
				return false;
			}
			// ColorSpace is not compared, since every instance is built with a PdfCmykColorSpace.
			return pdfCmykColor.C == m_c && pdfCmykColor.M == m_m && pdfCmykColor.Y == m_y && pdfCmykColor.K == m_k;
		}

		/// <summary>
		/// Returns hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Weighted sum, so collisions are possible, for example C = 0.1 and M = 1 both give
			// 100; equal colors still hash equally.
			return (m_c * 1000 + m_m * 100 + m_y * 10 + m_k).GetHashCode();
		}

		/// <summary>
		/// Creates a new PdfCmykColor from this instance.
		/// </summary>
		/// <returns>PdfCmykColor object.</returns>
		public override PdfColor Copy()
		{
			// Copies through the unchecked constructor, so it also preserves out-of-range values.
			return new PdfCmykColor(m_c, m_m, m_y, m_k);
		}

		/// <summary>
		/// Writes four components in C, M, Y, K order and returns 4.
		/// </summary>
		internal override int GetComponents(double[] buffer, int offset)
		{
			buffer[offset] = m_c;
			buffer[offset + 1] = m_m;
			buffer[offset + 2] = m_y;
			buffer[offset + 3] = m_k;

			return 4;
		}
	}
}
