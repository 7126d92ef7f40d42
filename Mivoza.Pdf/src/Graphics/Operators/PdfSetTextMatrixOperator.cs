using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Tm' set text matrix operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextMatrixOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double matrixM11;
		private double matrixM12;
		private double matrixM21;
		private double matrixM22;
		private double offsetX;
		private double offsetY;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextMatrixOperator() : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="m11">Transofrm matrix M11.</param>
		/// <param name="m12">Transofrm matrix M12.</param>
		/// <param name="m21">Transofrm matrix M21.</param>
		/// <param name="m22">Transofrm matrix M22.</param>
		/// <param name="dx">Transofrm matrix dX.</param>
		/// <param name="dy">Transofrm matrix dY.</param>
		public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy) : base(PdfContentStreamOperatorType.SetTextMatrix)
		{
			// The values are stored as given; nothing checks that the matrix can be inverted.
			matrixM11	= m11;
			matrixM12	= m12;
			matrixM21		= m21;
			matrixM22	= m22;
			offsetX	= dx;
			offsetY		= dy;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Transofrm matrix M11.
		/// </summary>
		public double M11
		{
			get
			{
				return matrixM11;
			}
			set
			{
				matrixM11 = value;
			}
		}

		/// <summary>
		/// Transofrm matrix M12.
		/// </summary>
		public double M12
		{
			get
			{
				return matrixM12;
			}
			set
			{
				matrixM12 = value;
			}
		}

		/// <summary>
		/// Transofrm matrix M21.
		/// </summary>
		public double M21
		{
			get
			{
				return matrixM21;
			}
			set
			{
				matrixM21 = value;
			}
		}

		/// <summary>
		/// Transofrm matrix M22.
		/// </summary>
		public double M22
		{
			get
			{
				return matrixM22;
			}
			set
			{
				matrixM22 = value;
			}
		}

		/// <summary>
		/// Transofrm matrix dX.
		/// </summary>
		public double DX
		{
			get
			{
				return offsetX;
			}
			set
			{
				offsetX = value;
			}
		}

		/// <summary>
		/// Transofrm matrix dY.
		/// </summary>
		public double DY
		{
			get
			{
				return offsetY;
			}
			set
			{
				offsetY = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The order is a b c d e f, as the 'Tm' instruction expects: M11 M12 M21 M22 DX DY.
			// The identity matrix at the origin is 1 0 0 1 0 0.
			PdfTokenWriter.WriteNumbers(stream, new double[] { matrixM11, matrixM12, matrixM21, matrixM22, offsetX, offsetY });
			base.Write(stream);
		}
		#endregion
	}
}
