/*
 * Draws a cash-and-valuables status table inside the frame: a bold header row, one regular row per
 * entry of CashAndValuablesStatusPrintDataList, then a separator and the cash register balance
 * row. GenerateContent passes the Y through these three steps, and each step returns the Y below
 * what it drew. Header labels and row cells use the same column offsets, so cells line up under
 * their labels. Each row method saves the shared font, sets size 9, draws, and restores both
 * before advancing Y.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Velsara.Common.Models.Reports;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Resources;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public class PdfReportCashAndValuablesStatus : PdfReportCashAndValuablesStatusBase<CashAndValuablesStatusReportBase>
    {
        /// <summary>
        /// Adds nothing to construction; the table itself is drawn when GenerateContent is called.
        /// </summary>
        public PdfReportCashAndValuablesStatus(CashAndValuablesStatusReportBase reportData, Dictionary<string, object> context, string createdInLabel)
            : base(reportData, context, createdInLabel)
        {
        }
        protected override double GenerateContent(double usedHeightOfPage)
        {
            usedHeightOfPage = DrawHeaderRow(usedHeightOfPage);
            usedHeightOfPage = DrawCashAndValuablesStatusPrintDataList(usedHeightOfPage);
            usedHeightOfPage = DrawFooterRow(usedHeightOfPage);

            return usedHeightOfPage;
        }
        private double DrawHeaderRow(double usedHeightOfPage)
        {

            // The current font and FontBold's size are saved so that later drawing on the shared
            // appearance is not left bold at size 9.
            var originalFontType = StringAppearance.Font;
            var originalFontBoldSize = FontBold.Size;
            FontBold.Size = 9;
            StringAppearance.Font = this.FontBold;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            StringLayout.Y = usedHeightOfPage;
            //payment method type
            var measure = PdfTextEngine.MeasureString(PdfStrings.PaymentType, StringAppearance.Font);
            this.DrawText(PdfStrings.PaymentType, measure, AbsoluteSidePadding);


            //values of ticket value
            var measure2 = PdfTextEngine.MeasureString(PdfStrings.ValueOfTicket, StringAppearance.Font);
            // Each later column is placed at its right edge minus the text width, which
            // right-aligns it. The edges lie 55%, 45% and 30% of the width left of the padded
            // right margin, and the total column ends at that margin. With width 600 and padding
            // 30, the 45% edge is at 300, so a label 40 wide starts at 260.
            this.DrawText(PdfStrings.ValueOfTicket, measure2, PdfPage.Width - AbsoluteSidePadding - (PdfPage.Width * 0.55) - measure2.Width);


            //quantity
            var measure3 = PdfTextEngine.MeasureString(PdfStrings.State, StringAppearance.Font);
            this.DrawText(PdfStrings.State, measure3, PdfPage.Width - AbsoluteSidePadding - (PdfPage.Width * 0.45) - measure3.Width);

            //amount
            var measure4 = PdfTextEngine.MeasureString(PdfStrings.ForeignCurrencyShort, StringAppearance.Font);
            this.DrawText(PdfStrings.ForeignCurrencyShort, measure4, (PdfPage.Width - this.AbsoluteSidePadding) - (PdfPage.Width * 0.3) - measure4.Width);


            //total amount with currency
            var currency = string.Format(PdfStrings.TotalAmount, ReportData.HomeCurrencySymbol);
            var measure5 = PdfTextEngine.MeasureString(currency, this.StringAppearance.Font);
            this.DrawText(currency, measure5, PdfPage.Width - this.AbsoluteSidePadding - measure5.Width);

            FontBold.Size = originalFontBoldSize;
            StringAppearance.Font = originalFontType;

            // The tallest of the five labels sets the header row height, scaled by LineHeight.
            double maxTextHeight = GetMaxValue(measure.Height, measure2.Height, measure3.Height, measure4.Height, measure5.Height);
            usedHeightOfPage += maxTextHeight * LineHeight;

            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSidePadding);
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);

            return usedHeightOfPage;
        }
        private double DrawCashAndValuablesStatusPrintDataList(double usedHeightOfPage)
        {
            // An empty list draws no rows, and the footer follows the header directly.
            foreach(var cashAndValuablesStatusPrintData in ReportData.CashAndValuablesStatusPrintDataList)
            {
                usedHeightOfPage = DrawCashAndValuablesStatusPrintData(usedHeightOfPage, cashAndValuablesStatusPrintData);
            }

            return usedHeightOfPage;
        }
        private double DrawCashAndValuablesStatusPrintData(double usedHeightOfPage, CashAndValuablesStatusPrintData cashAndValuablesStatusPrintData)
        {
            // Same save, size 9 and restore pattern as the header, but with the regular font.
            var originalFontType = StringAppearance.Font;
            var originalFontRegularSize = FontRegular.Size;
            FontRegular.Size = 9;
            StringAppearance.Font = this.FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;



            // All cells of a row share this Y. Optional cells are drawn only when their flag is
            // set, so a hidden cell leaves its column blank while the row keeps its height.
            StringLayout.Y = usedHeightOfPage;
            //cell payment method name
            var paymentMessageMeasure = PdfTextEngine.MeasureString(cashAndValuablesStatusPrintData.PaymentMethodName, StringAppearance.Font);
            this.DrawText(cashAndValuablesStatusPrintData.PaymentMethodName, paymentMessageMeasure, AbsoluteSidePadding);

            //cell for letter
            if (cashAndValuablesStatusPrintData.IsPaymentMethodNameSuffixVisible)
            {
                var letter = cashAndValuablesStatusPrintData.PaymentMethodNameSuffix.ToString();
                var letterMeasure = PdfTextEngine.MeasureString(letter, this.StringAppearance.Font);
                // Uses the 55% offset of the ValueOfTicket label, so the suffix sits under that
                // header.
                this.DrawText(letter, letterMeasure, PdfPage.Width - AbsoluteSidePadding - (PdfPage.Width * 0.55) - letterMeasure.Width);
            }

            //cell for quantity
            if (cashAndValuablesStatusPrintData.IsQuantityVisible)
            {
                // Quantity is formatted with ToCzStringOrEmptyString, unlike the other amounts,
                // and placed under the State label by the 45% offset.
                var quantityText = cashAndValuablesStatusPrintData.Quantity.ToCzStringOrEmptyString();
                var quantityMeasure = PdfTextEngine.MeasureString(quantityText, this.StringAppearance.Font);
                this.DrawText(quantityText, quantityMeasure, PdfPage.Width - AbsoluteSidePadding - (PdfPage.Width * 0.45) - quantityMeasure.Width);
            }

            //cell for foreign currency quantity 
            if (cashAndValuablesStatusPrintData.IsForeignCurrencyQuantityVisible)
            {
                var foreignCurrencyText = cashAndValuablesStatusPrintData.ForeignCurrencyQuantity.ToCzString();
                var foreignCurrencyMeasure = PdfTextEngine.MeasureString(foreignCurrencyText, this.StringAppearance.Font);
                // Aligned under the ForeignCurrencyShort label by the same 30% offset.
                this.DrawText(foreignCurrencyText, foreignCurrencyMeasure, (PdfPage.Width - this.AbsoluteSidePadding) - (PdfPage.Width * 0.3) - foreignCurrencyMeasure.Width);
            }

            //cell for total amount
            if (cashAndValuablesStatusPrintData.IsTotalAmountVisible)
            {
                var totalAmountText = cashAndValuablesStatusPrintData.TotalAmount.ToCzString();
                var totalAmountMeasure = PdfTextEngine.MeasureString(totalAmountText, this.StringAppearance.Font);
                // Ends at the padded right margin, under the total label.
                this.DrawText(totalAmountText, totalAmountMeasure, PdfPage.Width - this.AbsoluteSidePadding - totalAmountMeasure.Width);
            }

            FontRegular.Size = originalFontRegularSize;
            StringAppearance.Font = originalFontType;
            // The row advances by the payment method name's height alone, so the other cells are
            // assumed to fit within it.
            usedHeightOfPage += paymentMessageMeasure.Height * LineHeight;

            return usedHeightOfPage;
        }
        private double DrawFooterRow(double usedHeightOfPage)
        {
            
            // The footer draws the indent before the separator line, the reverse of the header's
            // order, and then the balance row, whose returned Y is the table's final Y.
            usedHeightOfPage = AddLineIndent(usedHeightOfPage);
            usedHeightOfPage = AddLine(usedHeightOfPage, AbsoluteSidePadding);

            usedHeightOfPage = AddGridRow(usedHeightOfPage, PdfStrings.CashRegisterBalance, ReportData.CashRegisterBalance.ToCzString(), true, false);


            return usedHeightOfPage;
        }
    }
}
