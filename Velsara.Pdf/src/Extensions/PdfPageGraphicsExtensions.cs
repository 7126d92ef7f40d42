using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;

namespace Velsara.Pdf.Extensions
{
	public static class PdfPageGraphicsExtensions
	{
		public static void DrawStringIfNotNullOrWhiteSpace(this PdfPageGraphics pdfGraphic, string s,
			PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
		{
			if (string.IsNullOrWhiteSpace(s))
			{
				return;
			}
			
			pdfGraphic.DrawString(s, stringAppearanceOptions, stringLayoutOptions);
		}

		/// <summary>
		/// Draws a string with an automatic wrapping of the string. If there isn't enough space in the page for the string,
		/// the part of the string that isn't drawn is ignored. 
		/// If there are empty lines that are not at the beginning of the text, these lines won't be drawn.
		/// </summary>
		/// <returns>totalHeight - the total height of the drawn lines</returns>
		public static double DrawContentAndWrapIfNeeded(this PdfPageGraphics pdfGraphic, PdfStringLayoutOptions layoutOptions,
			PdfStringAppearanceOptions appearanceOptions, string content)
		{
			// Blank content draws nothing and reports zero height, so callers need not check
			// first.
			if (string.IsNullOrWhiteSpace(content))
			{
				return 0;
			}

			var y = layoutOptions.Y;

			// If the string is empty, Mivoza creates one text line. It doesn't happen if we put space in the string.
			content = content.SpaceIfNullOrWhiteSpace();

			// Wraps to the layout width using the appearance font, so the font size must be set
			// before calling.
			var wrapped = PdfTextEngine.WrapString(content, appearanceOptions.Font, layoutOptions.Width, true);
			double totalHeight = 0;

			wrapped.ForEach(x =>
			{
				// Each line is drawn in a box exactly its own height, stacked downward from the
				// starting Y.
				layoutOptions.Height = x.Rectangle.Height;
				pdfGraphic.DrawString(x.Text, appearanceOptions, layoutOptions);
				layoutOptions.Y += x.Rectangle.Height;
				totalHeight += x.Rectangle.Height;
			});
			// Restores the caller's Y, which was advanced per line; only Height stays changed on
			// the shared layout options.
			layoutOptions.Y = y;
			return totalHeight;
		}
	}
}
