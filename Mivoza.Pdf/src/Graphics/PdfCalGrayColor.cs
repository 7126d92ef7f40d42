using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using System;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a calibrated gray color.
	/// </summary>
	public class PdfCalGrayColor : PdfColor
	{
		private Double gray = 0;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfCalGrayColor class.
		/// </summary>
		/// <param name="colorSpace">CalGray color space.</param>
		public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets and sets gray from calibrated gray color.
		/// </summary>
		public Double Gray
		{
			get
			{
				return this.gray;
			}
			set
			{
				// The allowed range is 0 to 1 inclusive; anything else throws and keeps the old
				// value.
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("Gray", "Gray cannot be less than 0 or greater than 1");
				}

				this.gray = value;
			}
		}
		#endregion Properties

		#region Public Methods
		public override bool Equals(object obj)
		{
			var color = (obj as PdfCalGrayColor);

			if (color == null)
			{
				return false;
			}

			// Colors with equal gray values in different color spaces are not equal.
			if (!ColorSpace.Equals(color.ColorSpace))
			{
				return false;
			}

			return (color.Gray == Gray);
		}
		/// <summary>
		/// Only gray is hashed. Equal colors have equal gray values, so this stays consistent with
		/// Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return this.gray.GetHashCode();
		}

		/// <summary>
		/// Creates a copy of the current color.
		/// </summary>
		public override PdfColor Copy()
		{
			// The copy uses the same color space instance, not a copy of it.
			PdfCalGrayColor retval = new PdfCalGrayColor(this.ColorSpace as PdfCalGrayColorSpace);
			retval.Gray = Gray;
			return retval;
		}

		#endregion Public Methods

		#region Intenal Methods

		/// <summary>
		/// One component is written at the offset; the return value is how many positions were
		/// used.
		/// </summary>
		internal override int GetComponents(double[] components, int offset)
		{
			components[offset] = this.gray;
			return 1;
		}

		#endregion Intenal Methods
	}
}
