namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents the color in the PdfSeparationColorSpace.
	/// </summary>
	public class PdfSeparationColor : PdfColor
	{
		/// <summary>
		/// New colors start at full tint.
		/// </summary>
		private double tint = 1;

		/// <summary>
		/// Initializes a new instance of the PdfSeparationColor class with the specified color space.
		/// </summary>
		/// <param name="colorSpace">An instance of PdfSeparationColorSpace class representing the color space.</param>
		public PdfSeparationColor(PdfSeparationColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		/// <summary>
		/// Gets or sets the tint. Valid values are from 0 to 1.
		/// If tint value is less than 0 it is assumed that value is 0.
		/// If tint value is greater than 1 it is assumed that value is 1.
		/// </summary>
		public double Tint
		{
			get { return tint; }
			set
			{
				// Clamped into 0..1, so Tint never holds an out-of-range value. Example: 1.5 is
				// stored as 1 and -0.2 as 0.
				tint = value;
				if (tint < 0)
				{
					tint = 0;
				}
				if (tint > 1)
				{
					tint = 1;
				}
			}
		}

		/// <summary>
		/// Determines whether another PdfSeparationColor instance is equal to a specified PdfColor instance.
		/// </summary>
		/// <param name="obj">The PdfSeparationColor to compare with this instance.</param>
		/// <returns>true if the current object is equal to the value parameter; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			PdfSeparationColor color = obj as PdfSeparationColor;
			if (color == null)
			{
				return false;
			}
			// Colors are equal only when they share the same color space instance, not merely an
			// equivalent one.
			if (ReferenceEquals(ColorSpace, color.ColorSpace) == false)
			{
				return false;
			}
			return color.Tint == Tint;
		}

		/// <summary>
		/// Returns a hash code for this object.
		/// </summary>
		/// <returns>A 32-bit signed integer that is the hash code for this object.</returns>
		public override int GetHashCode()
		{
			// Uses only the tint, so equal colors get equal hashes even though the color space
			// also takes part in Equals.
			return tint.GetHashCode();
		}

		internal override int GetComponents(double[] components, int offset)
		{
			// A separation color contributes exactly one component; the return value is the count
			// written.
			components[offset] = tint;
			return 1;
		}

		/// <summary>
		/// Creates a copy of the color.
		/// </summary>
		public override PdfColor Copy()
		{
			PdfSeparationColor result = new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace);
			result.Tint = Tint;
			return result;
		}
	}
}
