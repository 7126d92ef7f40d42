/*
 * Holds the flatness tolerance and writes it as the single operand ahead of the base-class output.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
    {
        public PdfSetFlatnessToleranceOperator()
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
        }

        public PdfSetFlatnessToleranceOperator(double i)
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
            _i = i;
        }

        private double _i;

        public double I
        {
            get
            {
                return _i;
            }
            set
            {
                // The setter clamps to the range 0 to 100, so 150 stores 100 and -3 stores 0. The
                // constructor writes the field directly and keeps its argument as given.
                _i = (value < 0) ? 0 : ( (value > 100) ? 100 : value );
            }
        }

        internal override void Write(System.IO.Stream stream)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { _i });
			
			base.Write(stream);
        }
    }
}
