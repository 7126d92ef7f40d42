/*
 * Draws a report header row: the company name, left-aligned at the component's start point, and
 * the report name with its number, right-aligned in blue. Both texts are bottom-aligned on one
 * shared layout. CalculateHeight repeats the wrap-and-measure step of PrintComponent so that the
 * height reserved for the row matches what is drawn. Both methods write into the shared PdfSet
 * layout and font objects, so any settings that earlier code left there are replaced.
 */
using Velsara.Pdf.Constants;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.Components.HeadLine
{
	public class HeadLineComponent : PdfComponentBase<HeadLineModel>
	{
		public override double CalculateHeight()
		{
			PdfSet.StringLayout.Width = PdfSet.PdfPage.Width * 0.37f;
			// The wrap width is three times the 37% layout width minus 40; for a page 600 wide
			// that is 222 * 3 - 40 = 626.
			var wrappedCompanyName = BasicRenderer.WrapString(DataModel.CompanyName, PdfSet.FontRegular, (PdfSet.StringLayout.Width * 3) - 40);
			PdfSet.FontRegular.Size = PdfRendererConstants.LargeFontSize;
			var size = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(wrappedCompanyName, PdfSet.FontRegular);
			
			// The reserved height is the measured height times LineHeight 1.3; for example, 20
			// becomes 26.
			return size.Height * PdfRendererConstants.LineHeight;
		}

		public override double PrintComponent()
		{
			PdfSet.StringAppearance.Brush = PdfRendererConstants.BlackBrush;
			PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			PdfSet.StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
			PdfSet.StringAppearance.Font = PdfSet.FontRegular;
			PdfSet.StringAppearance.Font.Size = PdfRendererConstants.LargeFontSize;

			PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			PdfSet.StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;

			PdfSet.StringLayout.Width = PdfSet.PdfPage.Width * 0.37f;
			var wrappedCompanyName = BasicRenderer.WrapString(DataModel.CompanyName, PdfSet.FontRegular, (PdfSet.StringLayout.Width * 3) - 40);
			var size = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(wrappedCompanyName, PdfSet.FontRegular);

			PdfSet.StringLayout.Height = size.Height;
			PdfSet.StringLayout.Width = size.Width;
			PdfSet.StringLayout.X = this.AbsoluteStartPointX;
			PdfSet.StringLayout.Y = this.AbsoluteStartPointY;
			this.PdfSet.PdfPage.Graphics.DrawString(wrappedCompanyName, PdfSet.StringAppearance, PdfSet.StringLayout);

			// The report name keeps the Y and Height of the company name, so both texts share the
			// same bottom line.
			PdfSet.StringAppearance.Brush = PdfRendererConstants.BlueBrush;
			PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
			PdfSet.StringLayout.Width = PdfSet.PdfPage.Width * 0.53f;
			// The box runs from 42% to 95% of the page width (0.42 + 0.53), and the text is
			// aligned right against 95%.
			PdfSet.StringLayout.X = PdfSet.PdfPage.Width * 0.42f;
			this.PdfSet.PdfPage.Graphics.DrawString(DataModel.ReportNameWithNumber, PdfSet.StringAppearance, PdfSet.StringLayout);

			return PdfSet.StringLayout.Y + (size.Height * PdfRendererConstants.LineHeight);
		}
	}
}
