/*
 * Settings holder for placing text: horizontal and vertical alignment, a box given by X, Y, Width
 * and Height, a rotation, a line spacing adjustment and whether long words are forced to wrap. The
 * setters store values without checks, so ranges are left to the code that reads them.
 */
namespace Mivoza.Pdf.Graphics
{
	public class PdfStringLayoutOptions
	{
		#region Private fields

		private PdfStringHorizontalAlign horizontalAlign;
		private PdfStringVerticalAlign verticalAlign;

		private double x;
		private double y;
		private double width;
		private double height;
		private double rotation;

		private double lineSpacingAdjustment;
		private bool forceLongWordsWrap;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// Defaults are left and top alignment, a zero box at the origin, no rotation and no forced
		/// wrapping; lineSpacingAdjustment keeps its field default of 0.
		/// </summary>
		public PdfStringLayoutOptions()
		{
			horizontalAlign = PdfStringHorizontalAlign.Left;
			verticalAlign = PdfStringVerticalAlign.Top;

			x = 0;
			y = 0;
			width = 0;
			height = 0;
			rotation = 0;

			forceLongWordsWrap = false;
		}

		/// <summary>
		/// Copies every setting, including line spacing and wrapping, so the copy can be changed on
		/// its own; a null source throws NullReferenceException on the first read.
		/// </summary>
		public PdfStringLayoutOptions(PdfStringLayoutOptions source)
		{
			this.horizontalAlign = source.HorizontalAlign;
			this.verticalAlign = source.VerticalAlign;
			this.x = source.X;
			this.y = source.Y;
			this.width = source.Width;
			this.height = source.Height;
			this.rotation = source.Rotation;
			this.lineSpacingAdjustment = source.LineSpacingAdjustment;
			this.forceLongWordsWrap = source.forceLongWordsWrap;
		}

		#endregion Constructors

		#region Public properties

		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return horizontalAlign;
			}

			set
			{
				horizontalAlign = value;
			}
		}

		public PdfStringVerticalAlign VerticalAlign
		{
			get
			{
				return verticalAlign;
			}

			set
			{
				verticalAlign = value;
			}
		}

		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}

			set
			{
				y = value;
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

		public double Height
		{
			get
			{
				return height;
			}

			set
			{
				height = value;
			}
		}

		public double Rotation
		{
			get
			{
				return rotation;
			}

			set
			{
				rotation = value;
			}
		}

		public double LineSpacingAdjustment
		{
			get
			{
				return lineSpacingAdjustment;
			}

			set
			{
				lineSpacingAdjustment = value;
			}
		}

		public bool ForceLongWordsWrap
		{
			get
			{
				return forceLongWordsWrap;
			}

			set
			{
				forceLongWordsWrap = value;
			}
		}

		#endregion Public properties
	}
}
