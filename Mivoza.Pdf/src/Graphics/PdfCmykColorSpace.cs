using System.ComponentModel;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents Cmyk color space.
	/// </summary>
	public class PdfCmykColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Initializes a new instance of the PdfCmykColorSpace class.
		/// </summary>
		public PdfCmykColorSpace()
			: base(PdfNames.DeviceCMYK)
		{
			type = PdfColorSpaceType.Cmyk;
		}

		#region Equality
		/// <summary>
		/// Determines whether the object is the equivalent.
		/// </summary>
		/// <param name="obj">Object to compare with.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Every CMYK space is equal to every other, since the device space has no parameters.
			return !(obj as PdfCmykColorSpace == null);
		}

		internal override string FamilyName
		{
			get
			{
				return "/DeviceCMYK";
			}
		}
		
		/// <summary>
		/// Returns hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The base hash can differ between instances that Equals treats as equal, which breaks
			// the hash contract for hashed collections.
			return base.GetHashCode();
		}
		#endregion

		/// <summary>
		/// Gets color componenet count in Cmyk color space (four).
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 4;
			}
		}

		internal override PdfColorSpaceType SplitColorSpaceType
		{
			get
			{
				return PdfColorSpaceType.Cmyk;
			}
		}
		/// <summary>
		/// Converts Cmyk color representation to Rgb color representation.
		/// </summary>
		/// <param name="color">Color components array (Cyan, Magenta, Yellow, Black).</param>
		/// <param name="colorOffset">Color components array (Cyan, Magenta, Yellow, Black) offset.</param>
		/// <param name="rgb">The array to receive converted RGB color. The rgb array should have at least 3 elements long.</param>
		/// <param name="rgbOffset">RGB array offset.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			double r = 0, g = 0, b = 0;
			// Returns r, g and b in 0..1 for inputs in 0..1; the byte conversion below does not
			// clamp them.
			PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);
			rgb[rgbOffset] = (byte)(r * 255 + 0.5);
			rgb[rgbOffset + 1] = (byte)(g * 255 + 0.5);
			rgb[rgbOffset + 2] = (byte)(b * 255 + 0.5);
		}

		internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
		{
			// Copies the four components unchanged; CMYK is not converted here.
			inColor[inColorOffset] = color[colorOffset];
			inColor[inColorOffset + 1] = color[colorOffset + 1];
			inColor[inColorOffset + 2] = color[colorOffset + 2];
			inColor[inColorOffset + 3] = color[colorOffset + 3];
		}

		internal override PdfColor GetColor(double[] components)
		{
			// Uses the unchecked constructor, so values are not validated against 0..1.
			var color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
			return color;
		}
	}
}
