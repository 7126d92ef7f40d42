/*
 * Holds optional colour components and an optional pattern name for the fill-colour operator that
 * can take a pattern. Write emits the components, then the pattern name text and a space, then the
 * base-class output.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetFillColorNOperator : PdfContentStreamOperator
	{
		public PdfSetFillColorNOperator()
			: base(PdfContentStreamOperatorType.SetFillColorN)
		{
		}

		public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID)
			: base(PdfContentStreamOperatorType.SetFillColorN)
		{
			_colorComponents = colorComponents;

			_patternID = patternID;
		}

		private double[] _colorComponents;

		private PdfCosName _patternID;

		public double[] ColorComponents
		{
			get
			{
				return _colorComponents;
			}
			set
			{
				_colorComponents = value;
			}
		}

		public PdfCosName PatternID
		{
			get
			{
				return _patternID;
			}
			set
			{
				_patternID = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// Each part is skipped when it is null, and neither property rejects null. With both
			// parts null, only the base-class output is written.
			if (_colorComponents != null)
			{
				PdfTokenWriter.WriteNumbers(stream, _colorComponents);
			}

			if (_patternID != null)
			{
				PdfTokenWriter.WriteText(stream, _patternID.Value);

				stream.WriteByte(0x20);
			}

			base.Write(stream);
		}
	}
}
