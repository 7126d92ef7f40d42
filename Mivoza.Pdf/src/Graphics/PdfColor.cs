using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a abstract base class for pdf colors.
	/// </summary>
	public abstract partial class PdfColor
	{
		private PdfColorSpace colorSpace = null;
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the PdfColor class.
		/// </summary>
		/// <param name="colorSpace">Color space.</param>
		public PdfColor(PdfColorSpace colorSpace)
		{
			// Every color needs a color space, since its component count and RGB conversion come
			// from it.
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace", "colorSpace cannot be null.");
			}

			this.colorSpace = colorSpace;
		}
		#endregion Constructors
		#region Properties
		/// <summary>
		/// Gets a PdfColorSpace for this color.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			 get
            {
                return this.colorSpace;
            }
		}
		/// <summary>
		/// Returns array of color component values
		/// </summary>
		internal double[] ComponentValues
		{
			 get
			{
				 // The array is sized by the color space, and GetComponents fills it from index
				 // 0; subclasses must not write past that count.
				 double[] colors = new double[this.colorSpace.ColorComponentCount];
				 this.GetComponents(colors, 0);
				 return colors;
			}
		}

		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Only the base object hash is used, so subclasses that override Equals must override this
		/// too.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Creates a copy of this color.
		/// </summary>
		public abstract PdfColor Copy();

		/// <summary>
		/// Writes the component values into buffer from offset and returns how many were written.
		/// </summary>
		internal abstract int GetComponents(double[] buffer, int offset);

		internal int GetComponents(double[] buffer)
		{
			return this.GetComponents(buffer, 0);
		}

		/// <summary>
		/// True when the given component values are this color's.
		/// </summary>
		internal bool HasComponentValues(double[] components)
		{
			double[] values = this.ComponentValues;
			if (components == null || components.Length != values.Length)
			{
				return false;
			}
			for (int i = 0; i < values.Length; i++)
			{
				if (components[i] != values[i])
				{
					return false;
				}
			}
			return true;
		}

		internal bool SetComponentValues(double[] components)
		{
			bool areChanged = false;

			return areChanged;
		}

		/// <summary>
		/// Converts the current color to an RGB color.
		/// </summary>
		public virtual PdfRgbColor ToRgbColor()
		{
			// The RGB result depends on the color space's conversion; a space that does not
			// override it gives the values left in its work buffer.
			return this.colorSpace.ConvertToRgbColor(this.ComponentValues);
		}
		#endregion
	}
}
