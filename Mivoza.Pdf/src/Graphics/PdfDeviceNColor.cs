using System;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents DeviceN color.
	/// </summary>
	public class PdfDeviceNColor : PdfColor
	{
		private double[] m_colorComponents;

		/// <summary>
		/// Initializes a new instance of the PdfDeviceNColor class.
		/// </summary>
		/// <param name="colorSpace">Associated color space.</param>
		/// <exception cref="System.ArgumentNullException">Colorspace is Null.</exception>
		public PdfDeviceNColor(PdfDeviceNColorSpace colorSpace) :
			base(colorSpace)
		{
			// The base constructor has already run with the null value by the time this check
			// throws.
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace", "colorSpace cannot be null");
			}
			// Starts with one component, whatever the colorant count; only the ColorComponents
			// setter enforces the length.
			m_colorComponents = new double[1];
		}
		/// <summary>
		/// Gets the color components array.
		/// </summary>
		public double[] ColorComponents
		{
			get
			{
				return m_colorComponents;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorComponents", "ColorComponents cannot be null.");
				}

				// Requires ColorantNames to be set; the length must equal its current count.
				var colorSpace = ColorSpace as PdfDeviceNColorSpace;

				if (value.Length != colorSpace.ColorantNames.Count)
				{
					throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents length must be equal to the number of DeviceN colorant names.");
				}

				// The caller's array is stored by reference, so later changes to it alter this
				// color.
				m_colorComponents = value;
			}
		}

		/// <summary>
		/// Determines whether the object is the equivalent.
		/// </summary>
		/// <param name="obj">Object to compare with.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfDeviceNColor pdfDeviceNColor = obj as PdfDeviceNColor;
			if (pdfDeviceNColor == null)
			{
				return false;
			}

			if (!ColorSpace.Equals(pdfDeviceNColor.ColorSpace))
			{
				return false;
			}

			if (ColorComponents.Length != pdfDeviceNColor.ColorComponents.Length)
			{
				return false;
			}

			bool sameComponents = true;
			for (int i = 0; i < ColorComponents.Length; i++)
			{
				if (ColorComponents[i] != pdfDeviceNColor.ColorComponents[i])
				{
					sameComponents = false;
					break;
				}
			}

			return sameComponents;
		}

		/// <summary>
		/// Returns hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The multiplier is an int that grows tenfold per component and overflows past about
			// nine components, but hashing stays consistent.
			int multiplier = 1;
			double val = 0;
			for (int i = 0; i < m_colorComponents.Length; i++)
			{
				val += m_colorComponents[i] * multiplier;
				multiplier *= 10;
			}

			return val.GetHashCode();
		}

		internal override int GetComponents(double[] buffer, int offset)
		{
			int length = m_colorComponents.Length;
			Array.Copy(m_colorComponents, 0, buffer, offset, length);

			return length;
		}

		/// <summary>
		/// Creates a new PdfDeviceNColor from this instance.
		/// </summary>
		/// <returns>PdfDeviceNColor object.</returns>
		public override PdfColor Copy()
		{
			PdfDeviceNColor copy = new PdfDeviceNColor(ColorSpace as PdfDeviceNColorSpace);
			// A new array is assigned to the field directly, so the copy keeps this color's
			// component count.
			copy.m_colorComponents = new double[m_colorComponents.Length];
			Array.Copy(m_colorComponents, copy.ColorComponents, m_colorComponents.Length);

			return copy;
		}
	}
}
