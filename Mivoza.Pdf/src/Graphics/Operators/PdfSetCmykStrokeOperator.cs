/*
 * Holds a CMYK stroke colour with each component clamped to the range 0 to 1. The constructor goes
 * through the same setters. Write emits c, m, y and k ahead of the base-class output.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
	{
		public PdfSetCmykStrokeOperator()
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
		}

		public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
			C = c;

			M = m;

			Y = y;

			K = k;
		}

		private double _c;
		private double _m;
		private double _y;
		private double _k;

		public double C
		{
			get
			{
				return _c;
			}
			set
			{
				// Values below 0 become 0 and values above 1 become 1, so 1.2 stores 1 and -0.5
				// stores 0. A NaN fails both comparisons and is kept.
				_c = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double M
		{
			get
			{
				return _m;
			}
			set
			{
				_m = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}
		
		public double K
		{
			get
			{
				return _k;
			}
			set
			{
				_k = (value < 0) ? 0 : ((value > 1) ? 1 : value);
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[] { _c, _m, _y, _k });

			base.Write(stream);
		}
	}
}
