/*
 * Holds a 2D affine transform as six numbers and applies it to points, vectors, coordinate arrays
 * and rectangles, in the row-vector form used by PDF content streams. Translate, Rotate and Scale
 * each build a small matrix and pass it to Multiply. Multiply prepends it, so the new step is
 * applied to coordinates before the existing transform; Multiply with append set applies it
 * afterwards instead. Mutating methods change the instance in place. TransformPoint and
 * TransformVector return new PdfPoint objects, while TransformPoints on a PdfPoint array rewrites
 * the existing points. The internal helpers derive a rotation angle and axis scale factors from
 * the same fields.
 */
using System;
using System.Xml.Schema;
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Mutable reference type: copy it with the PdfMatrix(PdfMatrix) constructor before changing a
	/// matrix that other code also holds.
	/// </summary>
	public class PdfMatrix
	{
		#region Private fields

		/// <summary>
		/// The six fields hold M11, M12, M21, M22, TX and TY in that order; points map as x' =
		/// M11·x + M21·y + TX, y' = M12·x + M22·y + TY.
		/// </summary>
		private double zero;
		private double one;
		private double two;
		private double three;
		private double fourth;
		private double fifth;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// Identity matrix: points pass through unchanged.
		/// </summary>
		public PdfMatrix()
		{
			zero = 1;
			one = 0;
			two = 0;
			three = 1;
			fourth = 0;
			fifth = 0;
		}

		public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
		{
			zero = m11;
			one = m12;
			two = m21;
			three = m22;
			fourth = tx;
			fifth = ty;
		}

		/// <summary>
		/// Reads the six values in M11, M12, M21, M22, TX, TY order; the array needs at least six
		/// elements, and any extra are ignored.
		/// </summary>
		internal PdfMatrix(double[] values)
		{
			zero = values[0];
			one = values[1];
			two = values[2];
			three = values[3];
			fourth = values[4];
			fifth = values[5];
		}

		/// <summary>
		/// A null source leaves the identity set up by the chained default constructor.
		/// </summary>
		public PdfMatrix(PdfMatrix matrix) : this()
		{
			if (matrix != null)
			{
				zero = matrix.M11;
				one = matrix.M12;
				two = matrix.M21;
				three = matrix.M22;
				fourth = matrix.TX;
				fifth = matrix.TY;
			}
		}

		#endregion Constructors

		#region Public properties

		public double M11
		{
			get { return zero; }
			set { zero = value; }
		}

		public double M12
		{
			get { return one; }
			set { one = value; }
		}

		public double M21
		{
			get { return two; }
			set { two = value; }
		}

		public double M22
		{
			get { return three; }
			set { three = value; }
		}

		public double TX
		{
			get { return fourth; }
			set { fourth = value; }
		}

		public double TY
		{
			get { return fifth; }
			set { fifth = value; }
		}

		/// <summary>
		/// Length of the first row (M11, M12), which is how far a unit x vector is stretched; the
		/// shortcut branches give the same value as the square root when one component is zero.
		/// Example: M11 = 3, M12 = 4 gives 5.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double XScale
		{
			get
			{
				if (one == 0)
				{
					if (zero > 0) { return zero; }
					else { return -zero; }
				}
				else if (zero == 0)
				{
					if (one > 0) { return one; }
					else { return -one; }
				}
				else
				{
					return Math.Sqrt(zero * zero + one * one);
				}
			}
		}

		/// <summary>
		/// Length of the second row (M21, M22), which is how far a unit y vector is stretched.
		/// Example: M21 = -6, M22 = 8 gives 10.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double YScale
		{
			get
			{
				if (two == 0)
				{
					if (three > 0) { return three; }
					else { return -three; }
				}
				else if (three == 0)
				{
					if (two > 0) { return two; }
					else { return -two; }
				}
				else
				{
					return Math.Sqrt(two * two + three * three);
				}
			}
		}

		#endregion Public properties

		#region Internal properties

		/// <summary>
		/// Square root of |M11·M22 − M12·M21|; for ScaledMatrix(2, 8) the product is 16 and the
		/// result is 4.
		/// </summary>
		internal double Determinant
		{
			get
			{
				return Math.Sqrt(Math.Abs(zero * three - one * two));
			}
		}

		/// <summary>
		/// True when M12 and M21 are both within 2.220446049250313e-16 of zero, or when M11 and M22
		/// both are; a plain scale matrix therefore returns true.
		/// </summary>
		internal bool Singular
		{
			get
			{
				return ((Math.Abs(one) < 2.220446049250313e-16) && (Math.Abs(two) < 2.220446049250313e-16)) || ((Math.Abs(zero) < 2.220446049250313e-16) && (Math.Abs(three) < 2.220446049250313e-16));
			}
		}

		#endregion Internal properties

		#region Public methods

		/// <summary>
		/// Replaces the matrix with its inverse. Example: (2, 0, 0, 2, 10, 0) has determinant 4 and
		/// becomes (0.5, 0, 0, 0.5, -5, 0), which maps (30, 0) back to (10, 0). With a zero
		/// determinant the double division gives infinity or NaN, and those values are stored
		/// without an exception.
		/// </summary>
		public void Invert()
		{
			double denominator = 1 / (zero * three - one * two);
			double newzero = three * denominator;
			double newOne = -one * denominator;
			double newTwo = -two * denominator;
			double newThree = zero * denominator;
			double newFive = -fourth * newzero - fifth * newTwo;                   // -TX * m11' - TY * m21' = -TX * m11* - TY * m21*
			double newSix = -fourth * newOne - fifth * newThree;                   // -TX * m12' - TY * m22' = - TX * m12* - TY * m22*

			// All new values are computed before any field is overwritten, since each formula
			// reads the old fields.
			zero = newzero;
			one = newOne;
			two = newTwo;
			three = newThree;
			fourth = newFive;
			fifth = newSix;
		}

		public void Multiply(PdfMatrix matrix)
		{
			Multiply(matrix, false);
		}

		/// <summary>
		/// With append false the result is matrix × this: a point is mapped by matrix first, then
		/// by the old transform. With append true it is this × matrix, so matrix is applied last.
		/// Example: this = ScaledMatrix(2, 2), matrix = TranslatedMatrix(10, 0): prepending gives
		/// TX = 20, appending gives TX = 10.
		/// </summary>
		public void Multiply(PdfMatrix matrix, bool append)
		{
			double M11, M12, M21, M22, TX, TY;

			if (!append)
			{					  //this = matrix * CTM
				M11 = zero * matrix.zero + two * matrix.one;
				M12 = one * matrix.zero + three * matrix.one;
				TX = zero * matrix.fourth + two * matrix.fifth + fourth;

				M21 = zero * matrix.two + two * matrix.three;
				M22 = one * matrix.two + three * matrix.three;
				TY = one * matrix.fourth + three * matrix.fifth + fifth;
			}
			else
			{									 //this = CTM * matrix
				M11 = zero * matrix.zero + one * matrix.two;
				M12 = zero * matrix.one + one * matrix.three;

				M21 = two * matrix.zero + three * matrix.two;
				M22 = two * matrix.one + three * matrix.three;

				TX = fourth * matrix.zero + fifth * matrix.two + matrix.fourth;
				TY = fourth * matrix.one + fifth * matrix.three + matrix.fifth;
			}

			// Results wait in locals because every formula reads the old fields; this also keeps
			// the product right when matrix is this same object.
			zero = M11;
			one = M12;
			two = M21;
			three = M22;
			fourth = TX;
			fifth = TY;
		}

		/// <summary>
		/// The translation is prepended, so tx and ty are in the space before the existing
		/// transform: on ScaledMatrix(2, 2), Translate(10, 0) sets TX to 20.
		/// </summary>
		public void Translate(double tx, double ty)
		{
			PdfMatrix translation = new PdfMatrix(1, 0, 0, 1, tx, ty);
			Multiply(translation);
		}

		/// <summary>
		/// Angle in degrees; (cos, sin, −sin, cos) turns counterclockwise when y points up, and is
		/// prepended like Translate.
		/// </summary>
		public void Rotate(double angle)
		{
			double cosA = Math.Cos(Math.PI * angle / 180);
			double SinA = Math.Sin(Math.PI * angle / 180);
			PdfMatrix rotation = new PdfMatrix(cosA, SinA, -SinA, cosA, 0, 0);
			Multiply(rotation);
		}

		/// <summary>
		/// Prepended, so an existing translation is not scaled: on TranslatedMatrix(10, 0),
		/// Scale(2, 2) leaves TX at 10.
		/// </summary>
		public void Scale(double sx, double sy)
		{
			PdfMatrix scale = new PdfMatrix(sx, 0, 0, sy, 0, 0);
			Multiply(scale);
		}

		/// <summary>
		/// Changes X and Y of each PdfPoint object itself, so other references to those points see
		/// the new values.
		/// </summary>
		public void TransformPoints(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				TransformPointInPlace(points[i]);
			}
		}

		/// <summary>
		/// Treats the array as x, y pairs and overwrites them; with an odd length the last element
		/// is left unchanged, e.g. length 5 transforms indices 0–3 only.
		/// </summary>
		public void TransformPoints(double[] points)
		{
			double x, y;

			for (int i = 0; i < points.Length - 1; i = i + 2)
			{
				x = zero * points[i] + two * points[i + 1] + fourth;
				y = one * points[i] + three * points[i + 1] + fifth;
				points[i] = x;
				points[i + 1] = y;
			}
		}

		/// <summary>
		/// Applies only the linear part, without TX and TY; each slot gets a new PdfPoint, and the
		/// old point objects stay as they were.
		/// </summary>
		public void TransformVectors(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = TransformVector(points[i]);
			}
		}

		public PdfPoint TransformPoint(double x, double y)
		{
			PdfPoint point = new PdfPoint(x, y);
			TransformPointInPlace(point);
			return point;
		}

		/// <summary>
		/// Computes in double and narrows to float on return, so results lose precision.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void TransformPoint(ref float x, ref float y)
		{
			double xNew = zero * x + two * y + fourth;
			double yNew = one * x + three * y + fifth;

			x = (float)xNew;
			y = (float)yNew;
		}

		public PdfPoint TransformPoint(PdfPoint point)
		{
			return TransformPoint(point.X, point.Y);
		}

		/// <summary>
		/// No translation is added: (3, 4) under TranslatedMatrix(10, 10) stays (3, 4).
		/// </summary>
		public PdfPoint TransformVector(double x, double y)
		{
			PdfPoint p = new PdfPoint();
			p.X = zero * x + two * y;
			p.Y = one * x + three * y;
			return p;
		}

		public PdfPoint TransformVector(PdfPoint point)
		{
			return TransformVector(point.X, point.Y);
		}

		public PdfPoint InverseTransformPoint(PdfPoint point)
		{
			return InverseTransformPoint(point.X, point.Y);
		}

		/// <summary>
		/// Solves x = M11·X + M21·Y + TX and y = M12·X + M22·Y + TY for X, Y without changing the
		/// matrix. Example: (2, 0, 0, 2, 10, 0) and (30, 8) give X = 40 / 4 = 10, then Y = 8 / 2 =
		/// 4. A zero determinant yields infinity or NaN.
		/// </summary>
		public PdfPoint InverseTransformPoint(double x, double y)
		{
			PdfPoint result = new PdfPoint();
			result.X = (three * (x - fourth) - two * (y - fifth)) / (three * zero - two * one);
			// Y comes from whichever equation is usable: the x equation when M21 is nonzero,
			// otherwise the y equation, which divides by M22.
			if (two != 0)
			{
				result.Y = (x - fourth - zero * result.X) / two;
			}
			else
			{
				result.Y = (y - fifth - one * result.X) / three;
			}
			return result;
		}

		/// <summary>
		/// Each slot is replaced by a new point; the original point objects keep their values.
		/// </summary>
		public void InverseTransformPoints(PdfPoint[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = InverseTransformPoint(points[i]);
			}
		}

		public static PdfMatrix TranslatedMatrix(double tx, double ty)
		{
			PdfMatrix translation = new PdfMatrix(1, 0, 0, 1, tx, ty);
			return translation;
		}

		public static PdfMatrix RotatedMatrix(double angle)
		{
			double cosA = Math.Cos(Math.PI * angle / 180);
			double SinA = Math.Sin(Math.PI * angle / 180);
			PdfMatrix rotation = new PdfMatrix(cosA, SinA, -SinA, cosA, 0, 0);
			return rotation;
		}

		public static PdfMatrix ScaledMatrix(double sx, double sy)
		{
			PdfMatrix scale = new PdfMatrix(sx, 0, 0, sy, 0, 0);
			return scale;
		}

		/// <summary>
		/// Returns [minX, minY, maxX, maxY] of the axis-aligned box around the four transformed
		/// corners.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] TransformRectangle(double x1, double y1, double x2, double y2)
		{
			double[] res = new double[4] { x1, y1, x2, y2 };

			// When x1 > x2 the inputs come back unchanged and untransformed; the y order is not
			// checked, since min and max below handle either order.
			if (x1 > x2)
			{
				return res;
			}

			PdfPoint p0 = TransformPoint(x1, y1);
			PdfPoint p1 = TransformPoint(x1, y2);
			PdfPoint p2 = TransformPoint(x2, y2);
			PdfPoint p3 = TransformPoint(x2, y1);

			// Example: under RotatedMatrix(90) the box (0, 0)–(2, 1) becomes about [-1, 0, 0, 2].
			res[0] = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
			res[1] = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
			res[2] = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
			res[3] = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

			return res;
		}

		#endregion Public methods

		#region Internal methods

		/// <summary>
		/// Angle of the transformed x axis in radians, atan2(M12, M11), in the range −π to π;
		/// RotatedMatrix(30) gives about 0.5236.
		/// </summary>
		internal double CalculateRotation()
		{
			double rotation = Math.Atan2(one, zero);
			return rotation;
		}

		/// <summary>
		/// Compares the vector (1, 1) under a pure rotation by this matrix's own angle with the
		/// same vector under this matrix, component by component. Example: ScaledMatrix(2, 3) has
		/// angle 0, so (1, 1) against (2, 3) gives (2, 3).
		/// </summary>
		internal PdfPoint CalculateScale()
		{
			PdfPoint[] xPoints = new PdfPoint[] { new PdfPoint(1, 1) };
			PdfPoint[] yPoints = new PdfPoint[] { new PdfPoint(1, 1) };
			double rotationAngle = CalculateRotation() * 180 / Math.PI;
			PdfMatrix revMatrix = new PdfMatrix();
			
			// The angle is narrowed to float first, so the reference rotation can differ slightly
			// from the matrix's own.
			revMatrix.Rotate(((float)rotationAngle));

			revMatrix.TransformVectors(xPoints);
			TransformVectors(yPoints);

			PdfPoint scale = new PdfPoint(1, 1);
			// A zero reference component falls back to 1, and a zero result on one axis takes the
			// other axis's value.
			scale.X = xPoints[0].X != 0 ? Math.Abs(yPoints[0].X / xPoints[0].X) : 1;
			scale.Y = xPoints[0].Y != 0 ? Math.Abs(yPoints[0].Y / xPoints[0].Y) : 1;
			if (scale.Y == 0)
			{
				scale.Y = scale.X;
			}
			if (scale.X == 0)
			{
				scale.X = scale.Y;
			}

			return scale;
		}

		/// <summary>
		/// Returns both axis scales as a point: the lengths of the transformed unit vectors (1, 0)
		/// and (0, 1), the same values as XScale and YScale. Values within 1e-7 of 1 snap to
		/// exactly 1, as for a pure rotation.
		/// </summary>
		internal PdfPoint CalculateScaleX()
		{
			PdfPoint[] origEllipseWidthPoints = new PdfPoint[] { new PdfPoint(1, 0) };

			// in-place transform origEllipseWidthPoints
			TransformVectors(origEllipseWidthPoints);

			double scaleX = Math.Sqrt(origEllipseWidthPoints[0].X * origEllipseWidthPoints[0].X + origEllipseWidthPoints[0].Y * origEllipseWidthPoints[0].Y);

			if (Math.Abs(1 - scaleX) < 0.0000001)
			{
				scaleX = 1;
			}

			PdfPoint[] origEllipseHieghtPoints = new PdfPoint[] { new PdfPoint(0, 1) };

			// in-place transform origEllipseHieghtPoints
			TransformVectors(origEllipseHieghtPoints);

			double scaleY = Math.Sqrt(origEllipseHieghtPoints[0].X * origEllipseHieghtPoints[0].X + origEllipseHieghtPoints[0].Y * origEllipseHieghtPoints[0].Y);

			if (Math.Abs(1 - scaleY) < 0.0000001)
			{
				scaleY = 1;
			}

			PdfPoint scale = new PdfPoint(scaleX, scaleY);
			return scale;
		}

		/// <summary>
		/// Both coordinates are computed from the original X and Y before either is written;
		/// assigning point.X first would skew the y result.
		/// </summary>
		internal void TransformPointInPlace(PdfPoint point)
		{
			double x = zero * point.X + two * point.Y + fourth;
			double y = one * point.X + three *  point.Y + fifth;

			point.X = x;
			point.Y = y;
		}

		#endregion Internal methods
	}
}
