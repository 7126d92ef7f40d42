/*
 * An ordered list of content stream operators with plain Collection behaviour and nothing added.
 */
namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfContentStreamOperatorCollection : System.Collections.ObjectModel.Collection<PdfContentStreamOperator>
	{
		public PdfContentStreamOperatorCollection()
			: base()
		{
		}
	}
}
