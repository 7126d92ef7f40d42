/*
 * Renders a sales report onto PDF pages in three sections, in order: one block per partial period,
 * an optional block for the whole period, and an optional VAT recapitulation box. Most drawing
 * methods have a matching Get...Height method that measures the same text at the same font size.
 * Before drawing a section, the caller checks that height with ExistsSpaceOnPage and calls AddPage
 * when it does not fit, so a block is not split across pages. The vertical position is passed
 * through every method as usedHeight and returned advanced by what was drawn. The fonts,
 * StringAppearance and StringLayout are shared mutable objects, so each step sets the size,
 * alignment and layout fields it depends on before drawing.
 */
namespace Velsara.Pdf.PDF {
    /// <summary>
    /// Builds on PdfReportCommon typed to SalesReportBase. ReportData, PdfPage, the fonts, the
    /// string layout objects and the line and page helpers used below are not declared in this
    /// class.
    /// </summary>
    public class PdfSalesReport : PdfReportCommon<Velsara.Common.Models.SalesReportBase> {
        /// <summary>
        /// Spacing factor one less than LineHeight, used for the gaps above and below header and
        /// footer rows. For example, if LineHeight were 1.5, each gap would be half the text
        /// height.
        /// </summary>
        private double LineHeightMargin {
            get {
                double result = default;
                {
                    result = LineHeight - 1d;
                }
                return result;
            }
        }
        /// <summary>
        /// Passes everything to the base constructor; this class keeps no state of its own beyond
        /// the constants below.
        /// </summary>
        public PdfSalesReport(Velsara.Common.Models.SalesReportBase dataContainer, System.Collections.Generic.Dictionary<string, object> context, string createdInLabel) : base(dataContainer, context, createdInLabel) { }
        /// <summary>
        /// Multiplier on the VAT headline's text height, so the headline takes twice its own height
        /// and leaves a blank gap of one text height before the column header.
        /// </summary>
        private const double VatHeadlineLineHeight = 2d;
        /// <summary>
        /// Inner padding of the VAT box. It is added horizontally after the border and vertically
        /// above the headline and below the last row.
        /// </summary>
        private const int VatReportSpacing = 5;
        /// <summary>
        /// Each section starts where the previous one ended, so this order is the order on the
        /// page. The return value is the final used height of the last page.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage) {
            double result = default;
            usedHeightOfPage = AddPartialReports(usedHeightOfPage);
            usedHeightOfPage = AddWholePeriodReport(usedHeightOfPage);
            usedHeightOfPage = AddVatReport(usedHeightOfPage);
            result = usedHeightOfPage;
            return result;
        }
        /// <summary>
        /// For each partial report, the fit check uses the measured block height plus the same
        /// 20-unit trailing gap that is added after drawing. When the block does not fit, drawing
        /// starts at the position AddPage returns.
        /// </summary>
        private double AddPartialReports(double usedHeight) {
            double result = default;
            foreach (var i in ReportData.PartialReports) {
                if (!(ExistsSpaceOnPage(usedHeight, GetPartialReportHeight(i) + 20d))) {
                    usedHeight = AddPage();
                }
                usedHeight = AddPartialReport(usedHeight, i) + 20d;
            }
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Sums the four parts in the same order AddPartialReport draws them. Any change to a
        /// drawing step needs the same change here, or the page-break check will no longer match
        /// the drawn height.
        /// </summary>
        protected double GetPartialReportHeight(Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport, bool isWholePeriod = false) {
            double result = default;
            result = GetReportHeaderHeight(partialReport, isWholePeriod) + GetPaymentMethodsHeaderHeight() + GetPaymentMethodsHeight(partialReport) + GetPaymentMethodsFooterHeight(partialReport);
            return result;
        }
        /// <summary>
        /// Draws the date header, the column header, one row per payment method, and the total
        /// footer. isWholePeriod only changes the header text.
        /// </summary>
        protected double AddPartialReport(double usedHeight, Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport, bool isWholePeriod = false) {
            double result = default;
            usedHeight = AddReportHeader(usedHeight, partialReport, isWholePeriod);
            usedHeight = AddPaymentMethodsHeader(usedHeight);
            usedHeight = AddPaymentMethods(usedHeight, partialReport);
            usedHeight = AddPaymentMethodsFooter(usedHeight, partialReport);
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// For the whole period, the header uses the report's overall start and end dates with no
        /// time. For a partial period, the text depends on the period type and on whether start and
        /// end are equal.
        /// </summary>
        private string GetReportHeader(Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport, bool isWholePeriod) {
            string result = default;
            if (isWholePeriod) {
                result = GetLocalizedString("ReportDateRangeLabel") + " " + string.Format(GetLocalizedString("FromToLabel"), ReportData.StartOfPeriod.ToString("dd.MM.yyyy"), ReportData.EndOfPeriod.ToString("dd.MM.yyyy"));
            }
            else {
                // Times are shown only when the report's periods are split by deadline; otherwise
                // only the date part is printed.
                var start = ReportData.IsPeriodTypeByDeadline ? partialReport.StartOfPartialPeriod.ToString("dd.MM.yyyy HH:mm") : partialReport.StartOfPartialPeriod.ToString("dd.MM.yyyy");
                var end = ReportData.IsPeriodTypeByDeadline ? partialReport.EndOfPartialPeriod.ToString("dd.MM.yyyy HH:mm") : partialReport.EndOfPartialPeriod.ToString("dd.MM.yyyy");

                string dateString;
                // In the current-state deadline mode, only the start is shown after the "From"
                // label. Otherwise, equal start and end print a single value, and anything else
                // goes through the FromToLabel format with start and end as its two arguments. The
                // equality test compares the full DateTime values, not the formatted strings.
                if (ReportData.IsPeriodTypeByDeadlineAndCurrentState) {
                    dateString = GetLocalizedString("From") + " " + start;
                } else if (partialReport.StartOfPartialPeriod == partialReport.EndOfPartialPeriod) {
                    dateString = start;
                } else {
                    dateString = string.Format(GetLocalizedString("FromToLabel"), start, end);
                }

                result = GetLocalizedString("DateLabel") + " " + dateString;
            }
            return result;
        }
        /// <summary>
        /// Draws the header left-aligned in bold 9 pt. The layout box is exactly the measured text
        /// size, so the text does not wrap. It then advances by text height times LineHeight and
        /// adds a double rule at the side padding.
        /// </summary>
        protected double AddReportHeader(double usedHeight, Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport, bool isWholePeriod) {
            double result = default;
            var text = GetReportHeader(partialReport, isWholePeriod);
            // Setting the size mutates the shared bold font, so later measurements and drawing use
            // 9 pt until another method changes it.
            FontBold.Size = 9.0;
            var textSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(text, FontBold);
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = textSize.Width;
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);
            usedHeight += textSize.Height * LineHeight;
            usedHeight = AddDoubleLine(usedHeight, AbsoluteSideContentPadding);
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Repeats the measurement from AddReportHeader without drawing. GetDoubleLineHeight must
        /// equal what AddDoubleLine advances for the two to agree.
        /// </summary>
        protected double GetReportHeaderHeight(Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport, bool isWholePeriod) {
            double result = default;
            var text = GetReportHeader(partialReport, isWholePeriod);
            FontBold.Size = 9.0;
            var textSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(text, FontBold);
            result = textSize.Height * LineHeight + GetDoubleLineHeight();
            return result;
        }
        /// <summary>
        /// Splits the content width into three equal columns. For example, with a page width of 595
        /// and padding of 40, each column is 515 / 3 ≈ 171.67. The method label sits left at 40,
        /// units right-aligned in 211.67 to 383.33, and the total right-aligned in 383.33 to 555.
        /// The vertical sequence is margin, label row, rule, margin.
        /// </summary>
        protected double AddPaymentMethodsHeader(double usedHeight) {
            double result = default;
            var width = (PdfPage.Width - 2 * AbsoluteSideContentPadding) / 3.0;
            var methodHeader = GetLocalizedString("MethodLabel");
            FontBold.Size = 9.0;
            var methodHeaderSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(methodHeader, FontBold);
            usedHeight += methodHeaderSize.Height * LineHeightMargin;
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = width;
            StringLayout.Height = methodHeaderSize.Height;
            PdfPage.Graphics.DrawString(methodHeader, StringAppearance, StringLayout);
            var unitsHeader = GetLocalizedString("UnitsLabel");
            // Width is not reset, so the units and total labels right-align inside the same
            // one-third width set for the method column.
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
            StringLayout.X = AbsoluteSideContentPadding + width;
            StringLayout.Height = methodHeaderSize.Height;
            PdfPage.Graphics.DrawString(unitsHeader, StringAppearance, StringLayout);
            var priceHeader = GetLocalizedString("TotalCzkLabel");
            var priceHeaderSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(priceHeader, FontBold);
            // Placing the third column at the right edge minus one column width keeps it flush
            // with the right padding for any page width.
            StringLayout.X = PdfPage.Width - AbsoluteSideContentPadding - width;
            StringLayout.Height = priceHeaderSize.Height;
            PdfPage.Graphics.DrawString(priceHeader, StringAppearance, StringLayout);
            usedHeight += methodHeaderSize.Height * LineHeight;
            usedHeight = AddLine(usedHeight, AbsoluteSideContentPadding);
            usedHeight += methodHeaderSize.Height * LineHeightMargin;
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Mirrors AddPaymentMethodsHeader: two margins, one row and one rule. The row height is
        /// taken from the method label only.
        /// </summary>
        protected double GetPaymentMethodsHeaderHeight() {
            double result = default;
            var methodHeader = GetLocalizedString("MethodLabel");
            FontBold.Size = 9.0;
            var methodHeaderSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(methodHeader, FontBold);
            result = 2 * methodHeaderSize.Height * LineHeightMargin + methodHeaderSize.Height * LineHeight + GetLineHeight();
            return result;
        }
        /// <summary>
        /// Draws one row per payment method using the same three-column grid as the header. Each
        /// row advances by the height of the method name times LineHeight. A single rule closes the
        /// list, so an empty list produces only that rule.
        /// </summary>
        protected double AddPaymentMethods(double usedHeight, Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport) {
            double result = default;
            var width = (PdfPage.Width - 2 * AbsoluteSideContentPadding) / 3.0;
            foreach (var i in partialReport.SalesByPaymentMethods) {
                FontRegular.Size = 9.0;
                var methodNameSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(i.PaymentMethodName, FontRegular);
                StringAppearance.Font = FontRegular;
                StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
                StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
                StringLayout.X = AbsoluteSideContentPadding;
                StringLayout.Y = usedHeight;
                StringLayout.Width = width;
                StringLayout.Height = methodNameSize.Height;
                PdfPage.Graphics.DrawString(i.PaymentMethodName, StringAppearance, StringLayout);
                // When the unit count is null, the units cell stays empty; the row height does not
                // change because it depends only on the name.
                if (i.NumberOfUnits != null) {
                    // The N2 format uses the current culture's group and decimal separators, with
                    // two decimal places.
                    var methodUnits = i.NumberOfUnits.Value.ToString("N2");
                    var methodUnitsSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(methodUnits, FontRegular);
                    StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
                    StringLayout.X = AbsoluteSideContentPadding + width;
                    StringLayout.Height = methodUnitsSize.Height;
                    PdfPage.Graphics.DrawString(methodUnits, StringAppearance, StringLayout);
                }
                var methodAmount = i.Amount.ToString("N2");
                var methodAmountSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(methodAmount, FontRegular);
                StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
                StringLayout.X = PdfPage.Width - AbsoluteSideContentPadding - width;
                StringLayout.Height = methodAmountSize.Height;
                PdfPage.Graphics.DrawString(methodAmount, StringAppearance, StringLayout);
                usedHeight += methodNameSize.Height * LineHeight;
            }
            usedHeight = AddLine(usedHeight, AbsoluteSideContentPadding);
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Must match AddPaymentMethods: the same per-row height measured from each name, plus the
        /// closing rule.
        /// </summary>
        protected double GetPaymentMethodsHeight(Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport) {
            double result = default;
            var rowsSum = 0.0;
            foreach (var i in partialReport.SalesByPaymentMethods) {
                FontRegular.Size = 9.0;
                var methodNameSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(i.PaymentMethodName, FontRegular);
                rowsSum += methodNameSize.Height * LineHeight;
            }
            result = rowsSum + GetLineHeight();
            return result;
        }
        /// <summary>
        /// The total row uses bold 11 pt: the label is left-aligned at the side padding, and the
        /// formatted sum is right-aligned. A margin comes before the row and a thick rule after it.
        /// </summary>
        protected double AddPaymentMethodsFooter(double usedHeight, Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport) {
            double result = default;
            var totalSum = partialReport.TotalSumLabel;
            FontBold.Size = 11.0;
            var totalSumSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(totalSum, FontBold);
            usedHeight += totalSumSize.Height * LineHeightMargin;
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = totalSumSize.Width;
            StringLayout.Height = totalSumSize.Height;
            PdfPage.Graphics.DrawString(totalSum, StringAppearance, StringLayout);
            var totalAmount = partialReport.TotalSum.ToString("N2");
            var totalAmountSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(totalAmount, FontBold);
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
            // The amount box starts at the right edge minus the amount's measured width, so the
            // number ends exactly at the right padding whatever its length.
            StringLayout.X = PdfPage.Width - AbsoluteSideContentPadding - totalAmountSize.Width;
            StringLayout.Width = totalAmountSize.Width;
            StringLayout.Height = totalAmountSize.Height;
            PdfPage.Graphics.DrawString(totalAmount, StringAppearance, StringLayout);
            usedHeight += totalSumSize.Height * LineHeight;
            usedHeight = AddFatLine(usedHeight, AbsoluteSideContentPadding);
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Mirrors the footer's vertical steps. The row height comes from the label text, as in
        /// AddPaymentMethodsFooter.
        /// </summary>
        protected double GetPaymentMethodsFooterHeight(Velsara.Common.Models.SalesByPaymentMethodsPartialReport partialReport) {
            double result = default;
            var totalSum = partialReport.TotalSumLabel;
            FontBold.Size = 11.0;
            var totalSumSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(totalSum, FontBold);
            result = totalSumSize.Height * LineHeightMargin + totalSumSize.Height * LineHeight + GetFatLineHeight();
            return result;
        }
        /// <summary>
        /// Uses the same fit check and 20-unit trailing gap as the partial reports, with
        /// isWholePeriod set so the header shows the overall date range. Nothing is drawn and
        /// usedHeight is unchanged when there is no whole-period report.
        /// </summary>
        private double AddWholePeriodReport(double usedHeight) {
            double result = default;
            if (ReportData.WholePeriodReport != null) {
                if (!(ExistsSpaceOnPage(usedHeight, GetPartialReportHeight(ReportData.WholePeriodReport, true) + 20d))) {
                    usedHeight = AddPage();
                }
                usedHeight = AddPartialReport(usedHeight, ReportData.WholePeriodReport, true) + 20d;
            }
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// The VAT box is drawn only when PrintableVats is not null. Its contents are laid out
        /// first and the surrounding rectangle last, because the box height is known only after all
        /// rows are placed.
        /// </summary>
        protected double AddVatReport(double usedHeight) {
            double result = default;
            if (ReportData.PrintableVats != null) {
                if (!(ExistsSpaceOnPage(usedHeight, GetVatReportHeight()))) {
                    usedHeight = AddPage();
                }
                // Records the box's top edge; the rectangle later spans from here to the final
                // usedHeight.
                var topHeight = usedHeight;
                // Top inner offset: the border width plus the padding, matching the horizontal
                // indent used for the text.
                usedHeight += Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing;
                usedHeight = AddVatReportHeadline(usedHeight);
                double firstColWidth;
                double third;
                usedHeight = AddVatReportHeader(usedHeight, out firstColWidth, out third);
                usedHeight = AddVatRows(usedHeight, firstColWidth, third, ReportData.PrintableVats);
                usedHeight += VatReportSpacing;
                // The rectangle covers the whole content width. Its height covers the top offset,
                // headline, header, all rows and the bottom padding added just above.
                PdfPage.Graphics.DrawRectangle(Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine, AbsoluteSideContentPadding, topHeight, PdfPage.Width - 2 * AbsoluteSideContentPadding, usedHeight - topHeight);
            }
            result = usedHeight + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width;
            return result;
        }
        /// <summary>
        /// Counts GetLineHeight plus VatReportSpacing twice, for the top and bottom of the box,
        /// plus the headline, header and row heights. It is only called after the null check on
        /// PrintableVats.
        /// </summary>
        protected double GetVatReportHeight() {
            double result = default;
            result = 2 * (GetLineHeight() + VatReportSpacing) + GetVatReportHeadlineHeight() + GetVatReportHeaderHeight() + GetVatRowsHeight(ReportData.PrintableVats);
            return result;
        }
        /// <summary>
        /// The headline is regular 8 pt, indented past the border and padding. It advances by
        /// VatHeadlineLineHeight times its height, not by LineHeight.
        /// </summary>
        protected double AddVatReportHeadline(double usedHeight) {
            double result = default;
            var headline = string.Format(GetLocalizedString("VatRecapitulationInHomeCurrencyLabel"), Velsara.Pdf.Resources.PdfStrings.CzechCurrencySymbol);
            FontRegular.Size = 8.0;
            var headlineSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(headline, FontRegular);
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing;
            StringLayout.Y = usedHeight;
            StringLayout.Width = headlineSize.Width;
            StringLayout.Height = headlineSize.Height;
            PdfPage.Graphics.DrawString(headline, StringAppearance, StringLayout);
            usedHeight += headlineSize.Height * VatHeadlineLineHeight;
            result = usedHeight;
            return result;
        }
        protected double GetVatReportHeadlineHeight() {
            double result = default;
            var headline = string.Format(GetLocalizedString("VatRecapitulationInHomeCurrencyLabel"), Velsara.Pdf.Resources.PdfStrings.CzechCurrencySymbol);
            FontRegular.Size = 8.0;
            var headlineSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(headline, FontRegular);
            result = headlineSize.Height * VatHeadlineLineHeight;
            return result;
        }
        /// <summary>
        /// The first column is exactly as wide as the measured VatRateLabel. The remaining inner
        /// width is split into three equal columns for base, VAT and total. Both widths are
        /// returned through out parameters so AddVatRows uses the same grid.
        /// </summary>
        protected double AddVatReportHeader(double usedHeight, out double firstColWidth, out double third) {
            double result = default;
            var vatRateLabel = GetLocalizedString("VatRateLabel");
            FontRegular.Size = 8.0;
            var vatRateLabelSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatRateLabel, FontRegular);
            firstColWidth = vatRateLabelSize.Width;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing;
            StringLayout.Y = usedHeight;
            StringLayout.Width = vatRateLabelSize.Width;
            StringLayout.Height = vatRateLabelSize.Height;
            PdfPage.Graphics.DrawString(vatRateLabel, StringAppearance, StringLayout);
            // Inner width is the page width minus padding, border and spacing on both sides, minus
            // the first column. For example, with page 595, padding 40, border 1, spacing 5 and a
            // first column of 50, third = (595 − 92 − 50) / 3 = 151.
            third = (PdfPage.Width - 2 * (AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing) - firstColWidth) / 3.0;
            var baseLabel = string.Format(GetLocalizedString("BaseInHomeCurrencyLabel"), Velsara.Pdf.Resources.PdfStrings.CzechCurrencySymbol);
            var baseLabelSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(baseLabel, FontRegular);
            // The three value headers are right-aligned so they line up with the right-aligned
            // numbers in the rows below.
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
            StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth;
            StringLayout.Width = third;
            StringLayout.Height = baseLabelSize.Height;
            PdfPage.Graphics.DrawString(baseLabel, StringAppearance, StringLayout);
            var vatLabel = string.Format(GetLocalizedString("VatInHomeCurrencyLabel"), Velsara.Pdf.Resources.PdfStrings.CzechCurrencySymbol);
            var vatLabelSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatLabel, FontRegular);
            StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth + third;
            StringLayout.Height = vatLabelSize.Height;
            PdfPage.Graphics.DrawString(vatLabel, StringAppearance, StringLayout);
            var priceLabel = string.Format(GetLocalizedString("TotalPriceWithVatInHomeCurrencyLabel"), Velsara.Pdf.Resources.PdfStrings.CzechCurrencySymbol);
            var priceLabelSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(priceLabel, FontRegular);
            StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth + 2 * third;
            StringLayout.Height = priceLabelSize.Height;
            PdfPage.Graphics.DrawString(priceLabel, StringAppearance, StringLayout);
            usedHeight += vatRateLabelSize.Height * LineHeight;
            result = usedHeight;
            return result;
        }
        protected double GetVatReportHeaderHeight() {
            double result = default;
            var vatRateLabel = GetLocalizedString("VatRateLabel");
            FontRegular.Size = 8.0;
            var vatRateLabelSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatRateLabel, FontRegular);
            result = vatRateLabelSize.Height * LineHeight;
            return result;
        }
        /// <summary>
        /// Draws one row per VAT rate on the grid returned by AddVatReportHeader. The rate name is
        /// right-aligned within the first column, and each of the three amounts is right-aligned
        /// within its third. Each row advances by the name's height times LineHeight.
        /// </summary>
        protected double AddVatRows(double usedHeight, double firstColWidth, double third, System.Collections.Generic.List<Velsara.Common.Models.PrintableVat> printableVats) {
            double result = default;
            foreach (var i in printableVats) {
                var vatName = i.VatName;
                FontRegular.Size = 8.0;
                var vatSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatName, FontRegular);
                // The rate name is right-aligned within the first column. The font from the
                // preceding header call stays in effect because StringAppearance is shared.
                StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right;
                StringLayout.VerticalAlign = Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top;
                StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing;
                StringLayout.Y = usedHeight;
                StringLayout.Width = firstColWidth;
                StringLayout.Height = vatSize.Height;
                PdfPage.Graphics.DrawString(vatName, StringAppearance, StringLayout);
                var priceWithoutVatString = i.AmountWithoutVat.ToString("N2");
                var priceSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(priceWithoutVatString, FontRegular);
                StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth;
                StringLayout.Width = third;
                StringLayout.Height = priceSize.Height;
                PdfPage.Graphics.DrawString(priceWithoutVatString, StringAppearance, StringLayout);
                var vatString = i.Vat.ToString("N2");
                var vatStringSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatString, FontRegular);
                StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth + third;
                StringLayout.Height = vatStringSize.Height;
                PdfPage.Graphics.DrawString(vatString, StringAppearance, StringLayout);
                // The total is computed here as base plus VAT rather than read from the model. For
                // example, 100.00 + 21.00 prints as 121.00.
                var priceWithVatString = (i.AmountWithoutVat + i.Vat).ToString("N2");
                var priceWithVatSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(priceWithVatString, FontRegular);
                StringLayout.X = AbsoluteSideContentPadding + Velsara.Pdf.Constants.PdfRendererConstants.LightBlackLine.Width + VatReportSpacing + firstColWidth + 2 * third;
                StringLayout.Height = priceWithVatSize.Height;
                PdfPage.Graphics.DrawString(priceWithVatString, StringAppearance, StringLayout);
                usedHeight += vatSize.Height * LineHeight;
            }
            result = usedHeight;
            return result;
        }
        /// <summary>
        /// Must match AddVatRows row for row. An empty list gives zero, so the box then holds only
        /// its padding, headline and header.
        /// </summary>
        protected double GetVatRowsHeight(System.Collections.Generic.List<Velsara.Common.Models.PrintableVat> printableVats) {
            double result = default;
            foreach (var i in printableVats) {
                var vatName = i.VatName;
                FontRegular.Size = 8.0;
                var vatSize = Mivoza.Pdf.Graphics.Text.PdfTextEngine.MeasureString(vatName, FontRegular);
                result += vatSize.Height * LineHeight;
            }
            return result;
        }
    }
}
