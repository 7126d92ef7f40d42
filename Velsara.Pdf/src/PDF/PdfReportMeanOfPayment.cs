/*
 * Draws a means-of-payment report below the shared page header. It shows a currency line, then one
 * block per payment-means name, then a signature line for the responsible person. GenerateContent
 * threads the running height through these steps, and each step returns the height below what it
 * drew. Every block has a bold header row, one row per entry showing value, quantity and their
 * product, and a bold total row. Steps check the remaining space with ExistsSpaceOnPage and start
 * a new page with AddPage when needed. After a new page they set their font again, because the
 * page header changes it.
 */
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Models.Reports;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Velsara.Pdf.Resources;

namespace Velsara.Pdf.PDF
{
	public class PdfReportMeanOfPayment : PdfReportCommon<MeansOfPaymentReportBase>
	{
		/// <summary>
		/// Vertical drop, in points, between the last block and the signature text.
		/// </summary>
		private const int ResponsiblePersonVerticalIndentation = 50;
		/// <summary>
		/// Extra right inset of the signature text beyond the content padding.
		/// </summary>
		private const int ResponsiblePersonHorizontalIndentation = 20;

		public PdfReportMeanOfPayment(MeansOfPaymentReportBase reportData, Dictionary<string, object> context, string createdInLabel) : base(reportData, context, createdInLabel) { }

		protected override double GenerateContent(double usedHeightOfPage)
		{
			usedHeightOfPage = DrawCurrencyRow(usedHeightOfPage);
			usedHeightOfPage = DrawMeanOfPaymentPrintDataGroups(usedHeightOfPage);
			usedHeightOfPage = DrawResponsiblePerson(usedHeightOfPage);
			return usedHeightOfPage;
		}

		private double DrawCurrencyRow(double usedHeight)
		{
			var currencyDescriptionText = GetLocalizedString("Currency") + ": " + ReportData.CurrencyCode;
			FontBold.Size = 9;
			var currencyDescriptionDimension = PdfTextEngine.MeasureString(currencyDescriptionText, FontBold);
			StringAppearance.Font = FontBold;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
			StringLayout.X = AbsoluteSideContentPadding;
			StringLayout.Y = usedHeight;
			StringLayout.Width = currencyDescriptionDimension.Width;
			StringLayout.Height = currencyDescriptionDimension.Height;
			PdfPage.Graphics.DrawString(currencyDescriptionText, StringAppearance, StringLayout);
			// The currency line is bold 9-point text at the content padding and advances by 1.3
			// times its height.
			usedHeight += currencyDescriptionDimension.Height * LineHeight;

			return usedHeight;
		}

		private double DrawMeanOfPaymentPrintDataGroups(double usedHeight)
		{
			// Rows are grouped by name in first-seen order, each block preceded by 20 points of
			// spacing; a block that reaches the footer continues on a new page.
			foreach (var meanOfPaymentPrintDataGroup in ReportData.MeanOfPaymentPrintDataList.GroupBy(x => x.MeanOfPaymentName))
			{
				usedHeight += PartialReportSpacing;
				usedHeight = DrawMeanOfPaymentPrintDataGroup(usedHeight, meanOfPaymentPrintDataGroup.ToList());
			}

			return usedHeight;
		}

		private double DrawMeanOfPaymentPrintDataGroup(double usedHeight, List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList)
		{
			// Groups from GroupBy are never empty, but a caller passing an empty list gets the
			// height back unchanged.
			if (!meanOfPaymentPrintDataList.Any()) return usedHeight;

			var meanOfPaymentName = meanOfPaymentPrintDataList.First().MeanOfPaymentName;
			usedHeight = DrawMeanOfPaymentNameRow(usedHeight, meanOfPaymentName);
			// Leaves 2 points between the name and the header row.
			usedHeight += 2;
			usedHeight = DrawMeanOfPaymentPrintDataHeaderRow(usedHeight);
			usedHeight = DrawMeanOfPaymentPrintDataList(usedHeight, meanOfPaymentPrintDataList);
			usedHeight = DrawMeanOfPaymentPrintDataFooterRow(usedHeight, meanOfPaymentPrintDataList);

			return usedHeight;
		}

		private double DrawMeanOfPaymentNameRow(double usedHeight, string meanOfPaymentName)
		{
			FontBold.Size = 9;
			// The name is upper-cased using the current culture's casing rules.
			var meanOfPaymentNameText = meanOfPaymentName.ToUpper();
			// With a 10-point line, the space check below reserves 10 × 1.3 × 3 = 39 points.
			var meanOfPaymentNameTextDimension = PdfTextEngine.MeasureString(meanOfPaymentNameText, FontBold);
			// The name starts a new page unless it fits with the column headers and a first row.
			if (!ExistsSpaceOnPage(usedHeight, meanOfPaymentNameTextDimension.Height * LineHeight * 3)) usedHeight = AddPage();
			StringAppearance.Font = FontBold;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
			StringLayout.X = AbsoluteSideContentPadding;
			StringLayout.Y = usedHeight;
			StringLayout.Width = meanOfPaymentNameTextDimension.Width;
			StringLayout.Height = meanOfPaymentNameTextDimension.Height;
			PdfPage.Graphics.DrawString(meanOfPaymentNameText, StringAppearance, StringLayout);
			usedHeight += meanOfPaymentNameTextDimension.Height * LineHeight;

			return usedHeight;
		}

		private double DrawMeanOfPaymentPrintDataHeaderRow(double usedHeight)
		{
			StringAppearance.Font = FontBold;
			// Header labels come from the PdfStrings resources, with the currency shortcut in the
			// third column. FontBold keeps the 9-point size set for the name row.
			return DrawGridRow(usedHeight, PdfStrings.ValueText, PdfStrings.NumberOfPieces, ReportData.CurrencyShortcut, false);
		}

		private double DrawMeanOfPaymentPrintDataList(double usedHeight, List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList)
		{
			// Data rows use FontRegular at whatever size it last had.
			StringAppearance.Font = FontRegular;

			foreach (var meanOfPaymentPrintData in meanOfPaymentPrintDataList)
			{
				// N2 formats with group separators and two decimals in the current culture. In an
				// English culture, a value of 50 with quantity 3 prints 50.00, 3 and 150.00.
				var firstColumnText = meanOfPaymentPrintData.CurrencyValue.ToString("N2");
				var secondColumnText = meanOfPaymentPrintData.Quantity.ToString();
				var thirdColumnText = (meanOfPaymentPrintData.Quantity * meanOfPaymentPrintData.CurrencyValue).ToString("N2");
				usedHeight = DrawGridRow(usedHeight, firstColumnText, secondColumnText, thirdColumnText, false);
			}

			return usedHeight;
		}

		private double DrawMeanOfPaymentPrintDataFooterRow(double usedHeight, List<MeanOfPaymentPrintData> meanOfPaymentPrintDataList)
		{
			StringAppearance.Font = FontBold;

			// The total adds the same per-row products, so it equals the third column's unrounded
			// sum.
			var sum = meanOfPaymentPrintDataList.Sum(x => x.CurrencyValue * x.Quantity);
			var firstColumnText = PdfStrings.TotalPriceWithoutCurrency + " " + ReportData.CurrencyShortcut;
			// The middle column stays blank in the total row.
			var secondColumnText = string.Empty;
			var thirdColumnText = sum.ToString("N2");
			return DrawGridRow(usedHeight, firstColumnText, secondColumnText, thirdColumnText, true);
		}

		private double DrawGridRow(double usedHeight, string firstColumnText, string secondColumnText, string thirdColumnText, bool isSummaryRow)
		{
			// A row that would reach the footer goes on a new page, whose header changes the font.
			var rowFont = StringAppearance.Font;
			// Only the first column's height is checked against the remaining space.
			if (!ExistsSpaceOnPage(usedHeight, PdfTextEngine.MeasureString(firstColumnText, rowFont).Height * LineHeight))
			{
				usedHeight = AddPage();
				StringAppearance.Font = rowFont;
			}

			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
			StringLayout.Y = usedHeight;

			var firstColumnDimension = PdfTextEngine.MeasureString(firstColumnText, StringAppearance.Font);
			// Each column is right-aligned to a fixed edge. On a 595-point page with a 35.7-point
			// inset, the first ends at 35.7 + 59.5 = 95.2, the second at 35.7 + 297.5 = 333.2, and
			// the third at 595 - 35.7 = 559.3.
			StringLayout.X = AbsoluteSideContentPadding + PdfPage.Width * 0.1 - firstColumnDimension.Width;
			StringLayout.Width = firstColumnDimension.Width;
			StringLayout.Height = firstColumnDimension.Height;
			PdfPage.Graphics.DrawString(firstColumnText, StringAppearance, StringLayout);

			var secondColumnDimension = PdfTextEngine.MeasureString(secondColumnText, StringAppearance.Font);
			StringLayout.X = AbsoluteSideContentPadding + PdfPage.Width * 0.5 - secondColumnDimension.Width;
			StringLayout.Width = secondColumnDimension.Width;
			StringLayout.Height = secondColumnDimension.Height;
			PdfPage.Graphics.DrawString(secondColumnText, StringAppearance, StringLayout);

			var thirdColumnDimension = PdfTextEngine.MeasureString(thirdColumnText, StringAppearance.Font);
			StringLayout.X = PdfPage.Width - AbsoluteSideContentPadding - thirdColumnDimension.Width;
			StringLayout.Width = thirdColumnDimension.Width;
			StringLayout.Height = thirdColumnDimension.Height;
			PdfPage.Graphics.DrawString(thirdColumnText, StringAppearance, StringLayout);

			// The row advances by the tallest cell times 1.3. Header and data rows then get a
			// light rule and 2 more points, while the summary row ends the block without one.
			var maxUsedHeight = GetMaxValue(new[] { firstColumnDimension.Height, secondColumnDimension.Height, thirdColumnDimension.Height });
			usedHeight += maxUsedHeight * LineHeight;
			if (isSummaryRow) return usedHeight;

			usedHeight = AddLine(usedHeight, AbsoluteSideContentPadding);
			usedHeight += 2;

			return usedHeight;
		}

		private double DrawResponsiblePerson(double usedHeight)
		{
			var responsiblePersonText = GetLocalizedString("ResponsiblePerson") + ":   ________________________";
			FontRegular.Size = 11;
			var responsiblePersonTextDimension = PdfTextEngine.MeasureString(responsiblePersonText, FontRegular);
			// The signature goes on a new page when it would reach the footer; the check and the new
			// page's header both reset the font size.
			if (!ExistsSpaceOnPage(usedHeight, ResponsiblePersonVerticalIndentation + responsiblePersonTextDimension.Height)) usedHeight = AddPage();
			FontRegular.Size = 11;
			StringAppearance.Font = FontRegular;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
			// Right-aligned 20 points inside the content padding.
			StringLayout.X = PdfPage.Width - AbsoluteSideContentPadding - responsiblePersonTextDimension.Width - ResponsiblePersonHorizontalIndentation;
			StringLayout.Y = usedHeight + ResponsiblePersonVerticalIndentation;
			StringLayout.Width = responsiblePersonTextDimension.Width;
			StringLayout.Height = responsiblePersonTextDimension.Height;
			PdfPage.Graphics.DrawString(responsiblePersonText, StringAppearance, StringLayout);
			// Advances by one text line only. The 50-point drop moves where the text is drawn but
			// is not added to the returned height.
			usedHeight += responsiblePersonTextDimension.Height * LineHeight;

			return usedHeight;
		}
	}
}
