/*
 * Lays out the detailed cash-and-valuables status report. It draws a bold column header row, then
 * for each payment method a bold header line with its total and a two-column section: opening,
 * sales, deposit, withdrawal and closing amounts on the left, detected-status and difference
 * labels on the right. Two signature fields go near the page bottom. Each draw method takes the
 * current vertical offset, writes through the shared StringLayout and StringAppearance, and
 * returns the new offset, so the calls must run in order. Methods that resize the shared FontBold
 * or FontRegular objects restore the old size and font before returning, because other methods
 * reuse those objects.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Velsara.Common.Models.Reports;
using Velsara.Pdf.Resources;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Supplies the report body through GenerateContent; page handling, fonts and line helpers come
    /// from the base classes.
    /// </summary>
    public class PdfReportCashAndValuablesStatusInDetail : PdfReportCashAndValuablesStatusBase<CashAndValuablesStatusInDetailReportBase>
    {
        private const double SectionMaxHeight = 90;

        /// <summary>
        /// Smallest height a section body takes, measured from its first row; it applies when the
        /// left column is shorter than this.
        /// </summary>
        private const double SectionMinHeight = 50;

        /// <summary>
        /// Gap between the footer area (GetFooterHeight) and the signature row's text line.
        /// </summary>
        private const double FooterIndentHeight = 40;

        private const double FooterRowHeight = 30;

        public PdfReportCashAndValuablesStatusInDetail(CashAndValuablesStatusInDetailReportBase reportData, Dictionary<string, object> context, string createdInLabel) : base(reportData, context, createdInLabel)
        {
        }

        /// <summary>
        /// Draws the header row once, then a header and a body for each print data entry, and
        /// returns the offset below the last section. The footer row sits at a fixed distance from
        /// the page bottom, so it does not change the returned offset.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            usedHeightOfPage = DrawHeaderRow(usedHeightOfPage);
            foreach (var cashAndValuablesStatusInDetailPrintData in ReportData.CashAndValuablesStatusInDetailPrintDataList)
            {
                // Starts a new page before a payment method when ExistsSpaceOnPage reports no room
                // for 120 more units, so a section header is not left alone at the bottom of a
                // page.
                if (!ExistsSpaceOnPage(usedHeightOfPage, 120))
                {
                    usedHeightOfPage = AddPage();
                }

                usedHeightOfPage = DrawCashAndValuablesStatusSectionHeader(usedHeightOfPage, cashAndValuablesStatusInDetailPrintData);

                usedHeightOfPage = DrawCashAndValuablesStatusSection(usedHeightOfPage, cashAndValuablesStatusInDetailPrintData);
            }

            // Drawn once, after all sections, on whatever page is current at that point.
            DrawFooterRow();
            return usedHeightOfPage;
        }

        /// <summary>
        /// Draws the three column headings on one line and returns the offset below them, a
        /// separator line and an indent.
        /// </summary>
        private double DrawHeaderRow(double usedHeightOfPage)
        {
            var basicFont = StringAppearance.Font;
            var originalFontSize = FontBold.Size;
            // FontBold is a shared object, so its size is changed in place here and put back
            // further down.
            FontBold.Size = 9;
            StringAppearance.Font = FontBold;

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Justified;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.Y = usedHeightOfPage;

            var sizeOfPaymentMethodHeadLine = PdfTextEngine.MeasureString(PdfStrings.PaymentType, StringAppearance.Font);
            DrawText(PdfStrings.PaymentType, sizeOfPaymentMethodHeadLine, AbsoluteSidePadding);

            var sizeOfValueOfTicketHeadLine = PdfTextEngine.MeasureString(PdfStrings.ValueOfTicket, StringAppearance.Font);
            // The heading's right edge ends at Width - padding - 0.6 * Width. For example, with a
            // width of 600 and padding 30, that is 600 - 30 - 360 = 210. The suffix in the section
            // body uses the same formula, so the two line up.
            DrawText(PdfStrings.ValueOfTicket, sizeOfValueOfTicketHeadLine, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.6) + sizeOfValueOfTicketHeadLine.Width));

            var sizeOfTheDetectedStatusHeadLine = PdfTextEngine.MeasureString(PdfStrings.RecordedStatus, StringAppearance.Font);
            // The right edge ends at 0.65 * Width - padding (360 for width 600, padding 30), the
            // same column the section amounts are aligned to.
            DrawText(PdfStrings.RecordedStatus, sizeOfTheDetectedStatusHeadLine, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeOfTheDetectedStatusHeadLine.Width));

            // Restored before the height step; the height only uses the sizes already measured.
            FontBold.Size = originalFontSize;
            StringAppearance.Font = basicFont;

            var maxValueFromSizes = GetMaxValue(sizeOfPaymentMethodHeadLine.Height, sizeOfValueOfTicketHeadLine.Height, sizeOfTheDetectedStatusHeadLine.Height);

            // Advances by the tallest of the three headings times LineHeight, so a taller heading
            // still clears the next line.
            usedHeightOfPage += maxValueFromSizes * LineHeight;
            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSidePadding);
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);

            return usedHeightOfPage;
        }

        /// <summary>
        /// Draws the payment method name on the left, its total amount flush with the right padding
        /// and a currency-labelled total caption at 0.675 * Width, then a separator line.
        /// </summary>
        private double DrawCashAndValuablesStatusSectionHeader(double usedHeightOfPage, CashAndValuablesStatusInDetailPrintData cashAndValuablesStatusInDetailPrintData)
        {
            var basicFont = StringAppearance.Font;
            var originalFontSize = FontBold.Size;
            FontBold.Size = 9;

            StringAppearance.Font = FontBold;

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Justified;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.Y = usedHeightOfPage;

            var sizeOfPaymentMethodName = PdfTextEngine.MeasureString(cashAndValuablesStatusInDetailPrintData.PaymentMethodName, StringAppearance.Font);
            DrawText(cashAndValuablesStatusInDetailPrintData.PaymentMethodName, sizeOfPaymentMethodName, AbsoluteSidePadding);

            var value = cashAndValuablesStatusInDetailPrintData.TotalAmount.ToCzString();
            var sizeOfTheTotalAmountText = PdfTextEngine.MeasureString(value, StringAppearance.Font);
            // Right-aligned by subtracting the measured width: x = Width - padding - textWidth.
            DrawText(value, sizeOfTheTotalAmountText, PdfPage.Width - AbsoluteSidePadding - sizeOfTheTotalAmountText.Width);

            // Left alignment stays in effect after this method. The next draw method sets
            // Justified again before it writes.
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;

            var totalAmountValue = string.Format(PdfStrings.TotalAmount, cashAndValuablesStatusInDetailPrintData.PaymentMethodCurrencySymbol);
            var sizeOfTotalAmountLabel = PdfTextEngine.MeasureString(totalAmountValue, StringAppearance.Font);
            // The caption starts at a fixed fraction of the width, between the 0.65 amount column
            // and the right-aligned total.
            DrawText(totalAmountValue, sizeOfTotalAmountLabel, PdfPage.Width * 0.675);

            FontBold.Size = originalFontSize;
            StringAppearance.Font = basicFont;

            var maxValueFromSizes = GetMaxValue(sizeOfPaymentMethodName.Height, sizeOfTotalAmountLabel.Height, sizeOfTheTotalAmountText.Height);

            usedHeightOfPage += maxValueFromSizes * LineHeight;
            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSidePadding);
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);

            return usedHeightOfPage;
        }

        /// <summary>
        /// Draws a section body as two columns that both start at the same offset. The left column
        /// holds regular-font label/amount rows; the right column holds the bold detected-status
        /// and difference labels. The result is the bottom of the taller column, or the minimum
        /// section height, followed by a double line.
        /// </summary>
        private double DrawCashAndValuablesStatusSection(double usedHeightOfPage, CashAndValuablesStatusInDetailPrintData cashAndValuablesStatusInDetailPrintData)
        {
            var basicFont = StringAppearance.Font;
            var originalRegularFontSize = FontRegular.Size;
            var originalBoldFontSize = FontBold.Size;
            FontRegular.Size = 9;
            FontBold.Size = 9;
            StringAppearance.Font = FontRegular;

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Justified;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.Y = usedHeightOfPage;

            // Both columns start from this offset; it also serves as the base for the
            // SectionMinHeight check.
            var usedHeightOfPageAtTheBeginningOfContentSection = usedHeightOfPage;

            // Each optional row is drawn and advances the offset only when its visibility flag is
            // set. Hidden rows leave no gap.
            if (cashAndValuablesStatusInDetailPrintData.IsOpeningTotalAmountVisible)
            {
                var sizeheadline0 = PdfTextEngine.MeasureString(PdfStrings.OpeningCashRegisterStatus, StringAppearance.Font);
                DrawText(PdfStrings.OpeningCashRegisterStatus, sizeheadline0, AbsoluteSideContentPadding);

                var openingTotalAmount = cashAndValuablesStatusInDetailPrintData.OpeningTotalAmount.ToCzString();
                var sizeofvalue0 = PdfTextEngine.MeasureString(openingTotalAmount, StringAppearance.Font);
                DrawText(openingTotalAmount, sizeofvalue0, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeofvalue0.Width));

                // Each row advances by the label height times LineHeight and moves StringLayout.Y,
                // because DrawText never changes Y.
                usedHeightOfPage += sizeheadline0.Height * LineHeight;
                StringLayout.Y = usedHeightOfPage;
            }

            // The sales row is always drawn, whatever the visibility flags say.
            var sizeheadline1 = PdfTextEngine.MeasureString(PdfStrings.Sales, StringAppearance.Font);
            DrawText(PdfStrings.Sales, sizeheadline1, AbsoluteSideContentPadding);

            if (cashAndValuablesStatusInDetailPrintData.IsPaymentMethodNameSuffixVisible)
            {
                var additionalInformationInBrackets = cashAndValuablesStatusInDetailPrintData.PaymentMethodNameSuffix.ToString();
                var sizeofvalue1a = PdfTextEngine.MeasureString(additionalInformationInBrackets, StringAppearance.Font);
                // The optional suffix goes in the middle column, right-aligned like the
                // ticket-value heading.
                DrawText(additionalInformationInBrackets, sizeofvalue1a, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.6) + sizeofvalue1a.Width));
            }

            var totalSalesIncludingReturnedAmountInString = cashAndValuablesStatusInDetailPrintData.TotalSalesIncludingReturnedAmountInString;
            var sizeofvalue1 = PdfTextEngine.MeasureString(totalSalesIncludingReturnedAmountInString, StringAppearance.Font);
            DrawText(totalSalesIncludingReturnedAmountInString, sizeofvalue1, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeofvalue1.Width));

            // This row advances by the amount's height instead of the label's height, because the
            // label's size is not used for the step.
            usedHeightOfPage += sizeofvalue1.Height * LineHeight;
            StringLayout.Y = usedHeightOfPage;

            if (cashAndValuablesStatusInDetailPrintData.IsDepositTotalAmountVisible)
            {
                var sizeheadline2 = PdfTextEngine.MeasureString(PdfStrings.Deposit, StringAppearance.Font);
                DrawText(PdfStrings.Deposit, sizeheadline2, AbsoluteSideContentPadding);

                var depositTotalAmountValue = cashAndValuablesStatusInDetailPrintData.DepositTotalAmount.ToCzString();
                var sizeofvalue2 = PdfTextEngine.MeasureString(depositTotalAmountValue, StringAppearance.Font);
                DrawText(depositTotalAmountValue, sizeofvalue2, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeofvalue2.Width));

                usedHeightOfPage += sizeheadline2.Height * LineHeight;
                StringLayout.Y = usedHeightOfPage;
            }
            
            if (cashAndValuablesStatusInDetailPrintData.IsWithdrawalTotalAmountVisible)
            {
                var sizeheadline3 = PdfTextEngine.MeasureString(PdfStrings.Withdrawal, StringAppearance.Font);
                DrawText(PdfStrings.Withdrawal, sizeheadline3, AbsoluteSideContentPadding);

                var withdrawalTotalAmountValue = cashAndValuablesStatusInDetailPrintData.WithdrawalTotalAmount.ToCzString();
                var sizeofvalue3 = PdfTextEngine.MeasureString(withdrawalTotalAmountValue, StringAppearance.Font);
                DrawText(withdrawalTotalAmountValue, sizeofvalue3, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeofvalue3.Width));

                usedHeightOfPage += sizeheadline3.Height * LineHeight;
                StringLayout.Y = usedHeightOfPage;
            }
            
            if (cashAndValuablesStatusInDetailPrintData.IsClosingTotalAmountVisible)
            {
                var sizeheadline4 = PdfTextEngine.MeasureString(PdfStrings.ClosingCashRegisterStatus, StringAppearance.Font);
                DrawText(PdfStrings.ClosingCashRegisterStatus, sizeheadline4, AbsoluteSideContentPadding);

                var closingTotalAmount = cashAndValuablesStatusInDetailPrintData.ClosingTotalAmount.ToCzString();
                var sizeofvalue4 = PdfTextEngine.MeasureString(closingTotalAmount, StringAppearance.Font);
                DrawText(closingTotalAmount, sizeofvalue4, PdfPage.Width - AbsoluteSidePadding - ((PdfPage.Width * 0.35) + sizeofvalue4.Width));

                usedHeightOfPage += sizeheadline4.Height * LineHeight;
                StringLayout.Y = usedHeightOfPage;
            }

            // Bottom of the left column, used later to decide the section height.
            var height2 = usedHeightOfPage;

            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;

            // Rewinds to the section start so the right column is drawn beside the left column
            // rather than below it.
            usedHeightOfPage = usedHeightOfPageAtTheBeginningOfContentSection;
            StringLayout.Y = usedHeightOfPage;

            var detectedStatusValue = string.Format(PdfStrings.DetectedStatus, cashAndValuablesStatusInDetailPrintData.PaymentMethodCurrencySymbol);
            var sizeofvalue34Headline = PdfTextEngine.MeasureString(detectedStatusValue, StringAppearance.Font);
            DrawText(detectedStatusValue, sizeofvalue34Headline, PdfPage.Width * 0.675);

            usedHeightOfPage += sizeofvalue34Headline.Height * LineHeight;
            StringLayout.Y = usedHeightOfPage;

            // The underline spans only the right 15% of the page, ending at the right padding.
            usedHeightOfPage = AddUnderLine(usedHeightOfPage, PdfPage.Width * 0.85, PdfPage.Width - AbsoluteSidePadding);
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);
            StringLayout.Y = usedHeightOfPage;

            var sizeofvalue41Headline = PdfTextEngine.MeasureString(PdfStrings.Difference, StringAppearance.Font);
            DrawText(PdfStrings.Difference, sizeofvalue41Headline, PdfPage.Width * 0.675);

            usedHeightOfPage += sizeofvalue41Headline.Height * LineHeight;

            FontRegular.Size = originalRegularFontSize;
            FontBold.Size = originalBoldFontSize;
            StringAppearance.Font = basicFont;

            // Chooses the section bottom. If the left column is under 50 units tall, the bottom is
            // start + 50, whatever the right column reached; otherwise it is the lower of the two
            // column ends. Example: start 200 with left end 230 gives 250. Left end 270 with right
            // end 240 gives 270.
            if (height2 - usedHeightOfPageAtTheBeginningOfContentSection < SectionMinHeight)
            {
                usedHeightOfPage = usedHeightOfPageAtTheBeginningOfContentSection + SectionMinHeight;
            }
            else if(height2 > usedHeightOfPage)
            {
                usedHeightOfPage = height2;
            }

            // The double line marks the end of a payment method's section.
            usedHeightOfPage = AddDoubleLine(usedHeightOfPage, AbsoluteSidePadding);
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);
            return usedHeightOfPage;
        }

        /// <summary>
        /// Draws two signature fields at a fixed height above the footer. On the left, an
        /// underline, a centered responsible-person caption and optionally the person's name above
        /// the line. On the right, an underline with a centered took-over caption.
        /// </summary>
        private void DrawFooterRow()
        {
            var basicFont = StringAppearance.Font;
            var originalRegularFontSize = FontRegular.Size;
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;

            // Based on the page height only, not on how much of the page the content used.
            var footerY = PdfPage.Height - (GetFooterHeight() + FooterIndentHeight);

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Justified;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.Y = footerY;

            // The underline sits 7 units above the caption line, so the caption reads below it.
            AddUnderLine(footerY - 7, AbsoluteSidePadding, PdfPage.Width * 0.4);

            // Center of the left field, halfway between the padding and 0.4 * Width. For width 600
            // and padding 30: (240 - 30) / 2 + 30 = 135.
            var textIndent = (PdfPage.Width * 0.4 - AbsoluteSidePadding) / 2 + AbsoluteSidePadding;

            var sizeofValue = PdfTextEngine.MeasureString(PdfStrings.ResponsiblePerson, StringAppearance.Font);
            DrawText(PdfStrings.ResponsiblePerson, sizeofValue, textIndent - (sizeofValue.Width / 2));

            if (!ReportData.ResponsiblePerson.IsNullOrWhiteSpace())
            {
                // The name is written 20 units above the caption, above the signature underline.
                StringLayout.Y = footerY - 20;

                var sizeOfFieldRespPerson = PdfTextEngine.MeasureString(ReportData.ResponsiblePerson, StringAppearance.Font);

                // Names longer than 44 characters start at the left padding instead of being
                // centered, so a wide name does not spill left past the margin.
                if (ReportData.ResponsiblePerson.Length > 44)
                {
                    DrawText(ReportData.ResponsiblePerson, sizeOfFieldRespPerson, AbsoluteSidePadding);
                }
                else
                {
                    var textIndentForwardsName = textIndent - (sizeOfFieldRespPerson.Width / 2);
                    DrawText(ReportData.ResponsiblePerson, sizeOfFieldRespPerson, textIndentForwardsName);
                }
            }

            StringLayout.Y = footerY;
            AddUnderLine(footerY - 7, PdfPage.Width * 0.6, PdfPage.Width - AbsoluteSidePadding);
            // Center of the right field, equal to 0.8 * Width - padding / 2. For width 600 and
            // padding 30: 360 + 105 = 465, halfway between 360 and 570.
            var textIndentMinus = PdfPage.Width * 0.6 + (PdfPage.Width * 0.4 - AbsoluteSidePadding) / 2;

            var sizeofValue1 = PdfTextEngine.MeasureString(PdfStrings.TookOver, StringAppearance.Font);
            DrawText(PdfStrings.TookOver, sizeofValue1, textIndentMinus - (sizeofValue1.Width / 2));

            FontRegular.Size = originalRegularFontSize;
            StringAppearance.Font = basicFont;
        }
    }
}
