/*
 * Mutable width and height pair with no validation; negative values are kept as given.
 */
using System.Xml.Schema;

namespace Mivoza.Pdf.Graphics
{
	public class PdfSize
	{
		#region Private fields

		private double width;
		private double height;

		#endregion Private fields

		#region Constructors

		public PdfSize()
		{
			width = 0;
			height = 0;
		}

		public PdfSize(double width, double height)
		{
			this.width = width;
			this.height = height;
		}

		#endregion Constructors

		#region Public properties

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

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Uses the current culture, so the decimal separator follows it, e.g. [1.5, 2] or [1,5,
		/// 2]; up to eight decimals.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0:0.########}, {1:0.########}]", width, height);
		}

		#endregion Public methods
	}
}
