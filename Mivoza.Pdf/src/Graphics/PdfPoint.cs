/*
 * Mutable x, y coordinate pair used for both points and vectors; some PdfMatrix methods change
 * PdfPoint objects in place, so a shared instance can change under other holders.
 */
using System;
using System.Xml.Schema;
using System.Globalization;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPoint
	{
		#region Internal fields

		/// <summary>
		/// Internal so code in the same assembly can read and write coordinates without going
		/// through the properties.
		/// </summary>
		internal double x;
		internal double y;

		#endregion Internal fields

		#region Constructors

		public PdfPoint()
		{
			x = 0;
			y = 0;
		}

		public PdfPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Copies the values; a null source throws ArgumentNullException.
		/// </summary>
		public PdfPoint(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException("point");
			}

			this.x = point.x;
			this.y = point.y;
		}

		#endregion Constructors

		#region Public properties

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

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Culture-independent, with up to eight decimals and no trailing zeros: (1.5, 2) gives "X:
		/// 1.5; Y: 2".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "X: {0:0.########}; Y: {1:0.########}", this.x, this.y);
		}

		#endregion Public methods
	}
}
