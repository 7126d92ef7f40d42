/*
 * Pen variant restricted to pattern colors: the overridden Color setter accepts only a non-null
 * PdfPatternColor, the reverse of the base PdfPen check. For uncolored patterns,
 * UncoloredPatternPaintColor supplies the actual paint color, which may be any color except
 * another pattern.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPatternPen : PdfPen
	{
		#region Private fields

		private PdfColor uncoloredPatternPaintColor;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// The base constructor assigns through the virtual Color property, so this override's
		/// check runs and the pattern color is accepted.
		/// </summary>
		public PdfPatternPen(PdfPatternColor color, double width) : base(color, width)
		{
		}

		public PdfPatternPen(PdfPatternPen pen) : base(pen)
		{
		}

		#endregion Constructors

		#region Public properties

		public override PdfColor Color
		{
			get
			{
				return color;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Color", "Pattern color cannot be null.");
				}

				PdfPatternColor patternColor = value as PdfPatternColor;
				if (patternColor == null)
				{
					throw new ArgumentException("Only a pattern color can be used with a pattern pen.");
				}

				color = value;
			}
		}

		/// <summary>
		/// Null is accepted and leaves no paint color set.
		/// </summary>
		public PdfColor UncoloredPatternPaintColor
		{
			get
			{
				return uncoloredPatternPaintColor;
			}

			set
			{
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
				}
				uncoloredPatternPaintColor = value;
			}
		}

		#endregion Public properties
	}
}
