/*
 * Check box widget whose constructors only forward to the base check widget.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
	public class PdfCheckBoxWidget : PdfCheckWidget
	{
		public PdfCheckBoxWidget()
		{
		}

		internal PdfCheckBoxWidget(PdfCosDictionary widgetDictionary)
			: base(widgetDictionary)
		{
		}
	}
}
