/*
 * Shared base for the Czech-language reports. It adds a right-aligned date range to the headline,
 * a cashbox label to the identification line, and helpers for two-column rows and positioned text.
 * Callers set StringLayout.Y and the alignment before DrawText, which only sets X and the size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Models;
using Velsara.Common.Models.Reports;
using Velsara.Pdf.Constants;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Fixes the report language to Czech for every derived report.
    /// </summary>
    public abstract class PdfReportCommon<TReportData> : PdfReportLayoutBase<TReportData> where TReportData : ReportBase
    {
        protected const double VerticalIndentByHalfHeightOfText = 0.5;
        protected const int SeparatorLineVerticalIndentation = 2;

        protected PdfReportCommon(TReportData reportData, Dictionary<string, object> context, string createdInLabel) : base(reportData, context, createdInLabel, LanguageTypeEnum.Czech)
        {
        }

        /// <summary>
        /// Draws the date range, then defers to the base headline. The report name is only measured
        /// here, at bold size 16, to place the date.
        /// </summary>
        protected override double AddHeadline(double usedHeight)
        {
            FontBold.Size = 16;
            var reportNameSize = PdfTextEngine.MeasureString(ReportData.ReportName, FontBold);

            var dateRange = string.Format(GetLocalizedString("FromToLabel"), ReportData.StartOfPeriod.ToString("dd.MM.yyyy"), ReportData.EndOfPeriod.ToString("dd.MM.yyyy"));
            // A DateTime.MinValue start or end is treated as an unset period, so the date range is
            // drawn as an empty string.
            if (ReportData.StartOfPeriod.Equals(DateTime.MinValue) || ReportData.EndOfPeriod.Equals(DateTime.MinValue))
            {
                dateRange = string.Empty;
            }

            FontBold.Size = 9;
            var dateRangeSize = PdfTextEngine.MeasureString(dateRange, FontBold);
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = PdfPage.Width - AbsoluteSidePadding - dateRangeSize.Width;
            // Aligns the bottom of the 9-point date with the bottom of the 16-point report name: Y
            // = top + nameHeight - dateHeight.
            StringLayout.Y = usedHeight + reportNameSize.Height - dateRangeSize.Height;
            StringLayout.Width = dateRangeSize.Width;
            StringLayout.Height = dateRangeSize.Height;
            PdfPage.Graphics.DrawString(dateRange, StringAppearance, StringLayout);

            return base.AddHeadline(usedHeight);
        }

        protected override double AddIdentificationLine(double usedHeight)
        {
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;

            // When IsCashBoxNameVisible is false, an empty string is drawn and the base
            // identification line still runs.
            var cashBoxName =   ReportData.IsCashBoxNameVisible ? GetLocalizedString("CashboxLabel") + " " +  ReportData.CashBoxName : string.Empty;
            var cashBoxNameSize = PdfTextEngine.MeasureString(cashBoxName, FontRegular);

            // The cashbox label starts at the horizontal middle of the page.
            StringLayout.X = PdfPage.Width / 2;
            StringLayout.Y = usedHeight;
            StringLayout.Width = cashBoxNameSize.Width;
            StringLayout.Height = cashBoxNameSize.Height;
            PdfPage.Graphics.DrawString(cashBoxName, StringAppearance, StringLayout);

            return base.AddIdentificationLine(usedHeight);
        }

        /// <summary>
        /// Returns the largest argument. Calling it with no arguments makes Enumerable.Max throw
        /// InvalidOperationException.
        /// </summary>
        protected double GetMaxValue(params double[] values)
        {
            return values.Max();
        }

        protected double AddGridRow(double usedHeightOfPage, string firstColumnText, string secondColumnText, bool isSummaryRow, bool addSeparatorLine)
        {
            var basicFont = StringAppearance.Font;
            var originalBoldFontSize = FontBold.Size;

            // Measured in the current font, only to size the half-line gap added before a summary
            // row.
            var size = PdfTextEngine.MeasureString(firstColumnText, StringAppearance.Font);
            if (isSummaryRow)
            {
                // Summary rows get an extra gap of half a text height and are drawn in bold 9.
                usedHeightOfPage += size.Height * VerticalIndentByHalfHeightOfText;
                FontBold.Size = 9;
                StringAppearance.Font = FontBold;
            }

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.Y = usedHeightOfPage;

            // Measured again because a summary row may have just switched the font.
            size = PdfTextEngine.MeasureString(firstColumnText, StringAppearance.Font);
            DrawText(firstColumnText, size, AbsoluteSidePadding);

            var sizeofvalue = PdfTextEngine.MeasureString(secondColumnText, StringAppearance.Font);
            // The second column is right-aligned against the right padding.
            DrawText(secondColumnText, sizeofvalue, PdfPage.Width - AbsoluteSidePadding - sizeofvalue.Width);

            var maxValueFromSizes = GetMaxValue(size.Height, sizeofvalue.Height);

            usedHeightOfPage += maxValueFromSizes * LineHeight;

            if (isSummaryRow)
            {
                FontBold.Size = originalBoldFontSize;
                StringAppearance.Font = basicFont;
            }

            // The separator line and its 2-unit gap are added only on request.
            if (!addSeparatorLine) return usedHeightOfPage;

            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSidePadding);

            usedHeightOfPage += SeparatorLineVerticalIndentation;

            return usedHeightOfPage;
        }

        /// <summary>
        /// Writes text at the given x with the measured size. Y, font and alignment come from
        /// whatever the caller last set on StringLayout and StringAppearance.
        /// </summary>
        protected void DrawText(string text, Mivoza.Pdf.Graphics.PdfSize pdfSize, double xPosition)
        {
            StringLayout.X = xPosition;
            StringLayout.Width = pdfSize.Width;
            StringLayout.Height = pdfSize.Height;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);
        }
    }
}
