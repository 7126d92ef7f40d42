/*
 * Holds the fill colour components and writes the whole array as operands ahead of the base-class
 * output. The array length is not checked, so the caller must supply as many values as the current
 * colour space expects.
 */
using Mivoza.Pdf.Pcl;
using System;

using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetFillColorOperator : PdfContentStreamOperator
	{
		public PdfSetFillColorOperator()
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
		}

		public PdfSetFillColorOperator(double[] colorComponents)
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
			// The constructor may store null, which the setter would reject, and Write
			// passes it on unchecked.
			_colorComponents = colorComponents;
		}

		private double[] _colorComponents;

		public double[] ColorComponents
		{
			get
			{
				return _colorComponents;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorComponents");
				}
				
				_colorComponents = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, _colorComponents);
			
			base.Write(stream);
		}
	}
}
