/*
 * Rectangle stored as a four-number COS array in llx, lly, urx, ury order, the form PDF uses for
 * boxes such as the media box. The constructors that take arrays swap coordinates so the
 * lower-left corner is never to the right of or above the upper-right one. The LL, UR and
 * single-coordinate setters write new numbers without that check. Width and Height are derived
 * from the corners, and the point test counts the edges as inside.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using System.Globalization;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	public class PdfStandardRectangle
	{
		#region Private fields

		private PdfCosArray m_boundary;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// All four values are zero, which IsEmpty reports as empty.
		/// </summary>
		public PdfStandardRectangle()
		{
			m_boundary = new PdfCosArray(new double[] { 0, 0, 0, 0 });
		}

		public PdfStandardRectangle(double llx, double lly, double urx, double ury)
			: this(new double[] { llx, lly, urx, ury })
		{
		}

		/// <summary>
		/// LL and UR are stored as given with no swap; a null corner throws ArgumentNullException.
		/// </summary>
		public PdfStandardRectangle(PdfPoint ll, PdfPoint ur)
			: this()
		{
			LL = ll;
			UR = ur;
		}

		/// <summary>
		/// Keeps and edits the passed array itself, so the caller's array changes too. Example: [10
		/// 50 0 20] becomes [0 20 10 50].
		/// </summary>
		internal PdfStandardRectangle(PdfCosArray boundary)
		{
			double[] bounds = boundary.ToDoubleArray();

			// must check to see if passed in array values are swapped

			// check x components
			if (bounds[0] > bounds[2])
			{
				PdfCosObject temp = boundary[0];
				boundary[0] = boundary[2];
				boundary[2] = temp;
			}
			
			// check y components
			if (bounds[1] > bounds[3])
			{
				PdfCosObject temp = boundary[1];
				boundary[1] = boundary[3];
				boundary[3] = temp;
			}

			m_boundary = boundary;
		}

		/// <summary>
		/// Swaps within the caller's array before wrapping it, so that array is modified as well.
		/// </summary>
		internal PdfStandardRectangle(double[] bounds)
		{
			// must check to see if passed in array values are swapped

			// check x components
			if (bounds[0] > bounds[2])
			{
				double temp = bounds[0];
				bounds[0] = bounds[2];
				bounds[2] = temp;
			}

			// check y components
			if (bounds[1] > bounds[3])
			{
				double temp = bounds[1];
				bounds[1] = bounds[3];
				bounds[3] = temp;
			}

			m_boundary = new PdfCosArray(bounds);
		}

		#endregion Constructors

		#region Internal properties

		internal PdfCosArray Boundary
		{
			get
			{
				return m_boundary;
			}

			set
			{
				m_boundary = value;
			}
		}

		#endregion Internal properties

		#region Public properties

		public double LLX
		{
			get
			{
				return m_boundary.GetElementAsNumber(0);
			}

			internal set
			{
				m_boundary[0] = new PdfCosNumber(value);
			}
		}

		public double LLY
		{
			get
			{
				return m_boundary.GetElementAsNumber(1);
			}

			internal set
			{
				m_boundary[1] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Returns a new point each time; changing it does not move the rectangle, so assign it
		/// back to LL instead.
		/// </summary>
		public PdfPoint LL
		{
			get
			{
				PdfPoint result = new PdfPoint( m_boundary.GetElementAsNumber(0), m_boundary.GetElementAsNumber(1));
				return result ;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("LL");
				}

				m_boundary[0] = new PdfCosNumber(value.X);
				m_boundary[1] = new PdfCosNumber(value.Y);
			}
		}

		public double URX
		{
			get
			{
				return m_boundary.GetElementAsNumber(2);
			}

			internal set
			{
				m_boundary[2] = new PdfCosNumber(value);
			}
		}

		public double URY
		{
			get
			{
				return m_boundary.GetElementAsNumber(3);
			}

			internal set
			{
				m_boundary[3] = new PdfCosNumber(value);
			}
		}

		public PdfPoint UR
		{
			get
			{
				PdfPoint result = new PdfPoint( m_boundary.GetElementAsNumber(2), m_boundary.GetElementAsNumber(3));
				return result ;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("UR");
				}

				m_boundary[2] = new PdfCosNumber(value.X);
				m_boundary[3] = new PdfCosNumber(value.Y);
			}
		}

		public double Width
		{
			get
			{
				return URX - LLX;
			}

			// Keeps LLX and moves URX: with LLX 5, a Width of 10 sets URX to 15. Negative widths
			// throw.
			internal set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Width cannot be less than zero.");
				}

				URX = LLX + value;
			}
		}

		public double Height
		{
			get
			{
				return URY - LLY;
			}

			internal set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Height cannot be less than zero.");
				}

				URY = LLY + value;
			}
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Invariant culture with up to six decimals, including the derived width and height.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "[LLX:{0:0.######} LLY:{1:0.######} URX:{2:0.######} URY:{3:0.######} W:{4:0.######} H:{5:0.######} ]", LLX, LLY, URX, URY, Width, Height);
		}

		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException("point");
			}

			return IsPointInRectangle(point.X, point.Y);
		}

		/// <summary>
		/// A point lying on any side counts as inside.
		/// </summary>
		public bool IsPointInRectangle(double x, double y)
		{
			return (x >= LLX && x <= URX) && (y >= LLY && y <= URY);
		}

		#endregion Public methods

		#region Internal methods

		internal double[] ToRectangleArray()
		{
			return m_boundary.ToDoubleArray();
		}

		/// <summary>
		/// True when there is no array or all four numbers are zero; a zero-size rectangle at any
		/// other position is not empty.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				return m_boundary == null || (LLX == 0 && LLY == 0 && URX == 0 && URY == 0);
			}
		}

		/// <summary>
		/// Passes the lower-left and upper-right corners, with the input points, to
		/// ContentOperatorWriter.ClipPolygon and returns its result.
		/// </summary>
		internal PdfPoint[] Transform(PdfPoint[] inValues)
		{
			PdfPoint[] points = new PdfPoint[] { new PdfPoint(LLX, LLY), new PdfPoint(URX, URY) };
			return ContentOperatorWriter.ClipPolygon(points, inValues);
		}

		#endregion Internal methods
	}
}
