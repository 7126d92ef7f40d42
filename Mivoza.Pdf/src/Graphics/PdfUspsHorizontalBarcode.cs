using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the USPS Horizontal barcode.
	/// </summary>
	public class PdfUspsHorizontalBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initializes a new instance of the PdfUspsHorizontalBarcode class.
		/// </summary>
		public PdfUspsHorizontalBarcode()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the PdfUspsHorizontalBarcode class.
		/// </summary>
		/// <param name="data">The barcode data.</param>
		public PdfUspsHorizontalBarcode(string data)
			: base(data)
		{
		}
		/// <summary>
		/// Method used to intialize the barcode. Called in the class constructors.
		/// </summary>
		protected override void Initialize()
		{
			// The quiet zones are the same on all four sides; the width and height below depend on
			// them.
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1.0;
			stopSymbol = 'E';
			barcodeTextPosition = PdfBarcodeTextPosition.None;
			allowedSymbols = "1";
			// The bars are drawn vertically, stacked down the page: xDimension is a bar's
			// thickness and yDimension its length.
			xDimension = 9;
			yDimension = 72;
			intercharacterGapSize = 0;
			symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 1 });
			symbolTable['E'] = new BarcodeSymbol('E', 1, new byte[] { 1 });
		}
		/// <summary>
		/// Gets the actual width of the barcode.
		/// </summary>
		/// <returns>Value of type double, specifing the actual width of barcode.</returns>
		protected override double GetActualWidth()
		{
			// Because the barcode is stacked, width is the bar length plus the horizontal quiet
			// zones; the text adds one font size.
			double retval = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;
			if (barcodeTextPosition == PdfBarcodeTextPosition.Top
				|| barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
			{
				if (font != null)
				{
					retval += font.Size;
				}
			}
			return retval;
		}
		/// <summary>
		/// Gets the actual height of the barcode.
		/// </summary>
		/// <returns>Value of type double, specifing the actual height of barcode.</returns>
		protected override double GetActualHeight()
		{
			// Height grows with the symbol count, since each symbol stacks down the page.
			return (GetBarcodeWidth() * xDimension);
		}
		/// <summary>
		/// Method used to render the barcode. This method is called by Graphics class instance when rendering barcode.
		/// </summary>
		protected internal override void Render()
		{
			var str = GetBarcodeSymbols();
			var width = GetActualWidth();
			// A zero width means nothing can be drawn, so rendering stops before touching the font
			// or colors.
			if (width == 0)
				return;

			var textSize = 0d;
			var textSpace = 0d;
			var height = Height;
			var barcodeWidth = Width;
			var barTop = top + TopQuietZone * xDimension;
			var text = GetBarcodeText();
			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				textSize = font.GetTextWidth(text);
				textSpace = font.Size;
			}

			if (backgroundColor != null)
			{
				drawer.FillRectangle(left, top, barcodeWidth, height, backgroundColor);
			}

			// The quiet zones are taken out before placing the text.
			height -= (TopQuietZone + BottomQuietZone) * xDimension;

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top
					|| barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
					{
						// With text on top, bars move down by the text line plus one unit.
						barTop = barTop + textSpace + 1;
					}
				}
			}

			var width1 = left + LeftQuietZone * xDimension;
			for (int i = 0; i < str.Length; i++)
			{
				drawer.FillRectangle(width1, barTop, yDimension, xDimension, barColor);
				// Each bar is followed by a gap of the same size, so the step is twice the bar
				// thickness.
				barTop += 2 * xDimension;
			}

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				var valign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
								? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
				drawer.DrawText(text, font, left, top + TopQuietZone * xDimension, width, height, textSize, valign, textColor, backgroundColor);
			}
		}
		/// <summary>
		/// Generate text required to encode.
		/// </summary>
		/// <param name="originalData">Input data.</param>
		/// <returns>Returns a text to encode.</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Only the count matters: the result is one '1' per input character, minus one.
			// Single-character input gives an empty string; empty input throws.
			var retval = "".PadLeft(originalData.Length - 1, '1');
			return retval;
		}
	}
}
