/*
 * Holds the character spacing and writes it as the only operand ahead of the base-class output.
 * Neither the constructor nor the setter limits its range, so negative spacing is kept as given.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
		public PdfSetCharacterSpacingOperator()
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }

        public PdfSetCharacterSpacingOperator(double characterSpacing)
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            _characterSpacing = characterSpacing;
        }

        private double _characterSpacing;

        public double CharacterSpacing
        {
            get
            {
                return _characterSpacing;
            }
            set
            {
                _characterSpacing = value;
            }
        }

		internal override void Write(System.IO.Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[] { _characterSpacing });

			base.Write(stream);
		}
    }
}
