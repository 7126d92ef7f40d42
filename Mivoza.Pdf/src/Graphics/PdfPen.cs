/*
 * Stroke settings for drawing lines: color, width, line join and cap, and an optional dash pattern
 * with an offset. The base Color setter rejects pattern colors, which only PdfPatternPen may
 * carry. The other properties store values as given, except that setting DashPattern to null also
 * resets DashOffset to 0.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPen
	{
		#region Protected fields

		protected PdfColor color;

		#endregion Protected fields

		#region Private fields
		
		private double width;
		private PdfLineJoin lineJoin;
		private PdfLineCap lineCap;
		private double dashOffset;
		private double[] dashPattern;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// Assigns through the properties so a subclass Color override validates the color; the
		/// defaults are miter joins, flat caps and a solid line.
		/// </summary>
		public PdfPen(PdfColor color, double width)
		{
			Color = color;
			Width = width;
			LineJoin = PdfLineJoin.Miter;
			LineCap = PdfLineCap.Flat;
			DashOffset = 0;
			DashPattern = null;
		}

		/// <summary>
		/// Width 1 and a default PdfRgbColor.
		/// </summary>
		public PdfPen() : this(new PdfRgbColor(), 1)
		{}

		/// <summary>
		/// The color and the dash array are duplicated, so later edits to the source pen do not
		/// reach the copy; the other fields are written directly, bypassing the setters.
		/// </summary>
		public PdfPen(PdfPen pen)
		{
			if (pen == null)
			{
				throw new ArgumentNullException("pen");
			}

			if (pen is PdfPatternPen)
			{
				throw new ArgumentException("A pen cannot created from a pattern pen.");
			}

			if (pen.Color != null)
			{
				color = pen.Color.Copy();
			}

			width = pen.Width;
			lineJoin = pen.LineJoin;
			lineCap = pen.LineCap;

			if (pen.DashPattern != null)
			{
				dashPattern = pen.DashPattern.Clone() as double[];
			}

			dashOffset = pen.DashOffset;
		}

		#endregion Constructors

		#region Public properties

		public virtual PdfColor Color
		{
			get
			{
				return color;
			}

			set
			{
				PdfPatternColor patternColor = value as PdfPatternColor;
				if (patternColor != null)
				{
					throw new ArgumentException("A pattern color can be used only with a pattern pen.");
				}

				color = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}

			set
			{
				width = value;
			}
		}

		public PdfLineJoin LineJoin
		{
			get
			{
				return lineJoin;
			}

			set
			{
				lineJoin = value;
			}
		}

		public PdfLineCap LineCap
		{
			get
			{
				return lineCap;
			}

			set
			{
				lineCap = value;
			}
		}

		public double DashOffset
		{
			get
			{
				return dashOffset;
			}

			set
			{
				dashOffset = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself, so edits to it change this pen. Setting null
		/// zeroes DashOffset, so set the offset after the pattern.
		/// </summary>
		public double[] DashPattern
		{
			get
			{
				return dashPattern;
			}

			set
			{
				dashPattern = value;
				if (dashPattern == null)
				{
					dashOffset = 0;
				}
			}
		}

		#endregion Public properties
	}
}
