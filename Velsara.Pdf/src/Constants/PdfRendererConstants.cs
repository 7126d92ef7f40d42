/*
 * Shared rendering values: font sizes, page fractions for padding and content area, spacing
 * factors, date and price format strings, and colours, brushes and pens.
 */
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.Constants
{
	public static class PdfRendererConstants
	{
		public const int HeadlineFontSize = 16;
		public const int LargeFontSize = 11;
		public const int SmallFontSize = 8;
		public const int NormalFontSize = 9;
		public const int FontSize10 = 10;
		public const float SplitLineX = 0.52f;
		public const float SidePadding = 0.05f;
		public const float TopPadding = 0.033f;
		public const float TopPaddingMove = 0f;
		public const float FirstPageTopPadding = TopPadding;
		public const float BottomPadding = 0.03f;
		public const float LeftGlobalTextPadding = 0.07f;
		/// <summary>
		/// ContentWidth 0.9 leaves SidePadding 0.05 on each side: 1 - 2 * 0.05.
		/// </summary>
		public const float ContentWidth = 0.9f;
		/// <summary>
		/// ContentHeight equals 1 minus TopPadding 0.033 minus BottomPadding 0.03, which gives
		/// 0.937.
		/// </summary>
		public const float ContentHeight = 0.93700004f;
		public const float FirstPageContentHeight = ContentHeight;
		public const double LineHeight = 1.3;
		public const float MinimumHeight = 0.23f;
		public const int StampMaxHeight = 100;

		public const float LineSpacing3 = 3f;
		public const float LineSpacing1 = 1f;
		public const float LineSpacing10 = 10f;
		public const double SpaceBetweenWords = 1.2;

		public const double DStampSizeCoef = 1f;

		public const float DocumentDetail = 0.04f;

		/// <summary>
		/// With standard .NET formatting, these give day.month.year dates with an optional 24-hour
		/// time, and prices with two decimals and group separators.
		/// </summary>
		public const string DateFormat = "dd.MM.yyyy";
		public const string DateAndPartTimeFormat = "dd.MM.yyyy HH:mm";
		public const string PriceFormat = "N2";

		/// <summary>
		/// Every colour, brush and pen property returns a new instance on each access, so a caller
		/// that changes one does not affect the others.
		/// </summary>
		public static PdfRgbColor BlackColor => new PdfRgbColor(0, 0, 0);
		private static PdfRgbColor BlueColor => new PdfRgbColor(0, 0, 0x7F);

		public static PdfBrush BlackBrush => new PdfBrush(BlackColor);
		public static PdfBrush BlueBrush => new PdfBrush(BlueColor);

		public static PdfPen LightBlackLine => new PdfPen(PdfRgbColor.Black, 0.5);
		public static PdfPen FatBlackLine => new PdfPen(PdfRgbColor.Black, 2);
	}
}
