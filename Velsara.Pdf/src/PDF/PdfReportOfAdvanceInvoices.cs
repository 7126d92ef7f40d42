/*
 * Lays out the advance-invoice variant of a documents report as a PDF. It names the report, lets
 * inherited methods draw the header and document rows, then draws a framed recapitulation block
 * that totals all documents in the home currency. The block has a bold title and headings for
 * total price, VAT and amount to pay, followed by two rows from PrintRecapitulationRows: one for
 * every document and one for only the overdue ones, each with a count and three sums. Vertical
 * position travels through the used-height values passed between methods and through the shared
 * StringLayout, whose Y each step moves down. Fonts and layout are shared mutable members, so each
 * drawing step sets the font, column and height before it draws.
 */
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model.ReportOfDocuments;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Pdf.PDF
{
    public class PdfReportOfAdvanceInvoices : PdfReportOfDocumentsBase
    {
        public PdfReportOfAdvanceInvoices(ReportOfDocumentsModel reportData, Dictionary<string, object> context, LanguageTypeEnum language)
            : base(reportData, context, language)
        {
        }

        /// <summary>
        /// Overwrites ReportName on the model passed to the constructor, so later header printing
        /// shows the localized advance-invoice name.
        /// </summary>
        protected override void InitAdditionalReportData()
        {
            ReportData.ReportName = GetLocalizedString("ReportOfDocumentsNameAdvanceInvoices");
        }

        /// <summary>
        /// The recapitulation block is kept whole on one page: its height is computed before
        /// drawing, and if it does not fit below the rows, AddPage's returned height becomes the
        /// new starting point.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            usedHeightOfPage = PrintHeaderForReportData(usedHeightOfPage);

            usedHeightOfPage = PrintReportData(usedHeightOfPage);

            var heightForRecapitulationByDocuments = GetRecapitulationByDocumentHeight();

            if (!ExistsSpaceOnPage(usedHeightOfPage, heightForRecapitulationByDocuments))
            {
                usedHeightOfPage = AddPage();
            }

            usedHeightOfPage = PrintRecapitulationByDocument(usedHeightOfPage);

            return usedHeightOfPage;
        }

        /// <summary>
        /// The block height is the two recapitulation rows plus one heading line, plus a margin
        /// above and below. For example, with a font size of 8, a line height of 1.5 and a margin
        /// of 5, this gives 48 + 10 + 12 = 70.
        /// </summary>
        protected override double GetRecapitulationByDocumentHeight()
        {
            return GetRecapitulationHeight() + (2 * RectangleMargin) + (RecapitulationFontSize * LineHeight);
        }

        /// <summary>
        /// Reserves four recapitulation lines, which is more than the two rows that
        /// PrintRecapitulationRows advances by, so the space check leaves some room to spare.
        /// </summary>
        protected override double GetRecapitulationHeight()
        {
            return 4 * RecapitulationFontSize * LineHeight;
        }

        /// <summary>
        /// Draws the title and the three column headings on one line, then the rows below them, and
        /// finally a frame that is sized from where the rows ended.
        /// </summary>
        protected double PrintRecapitulationByDocument(double usedHeight)
        {
            // FontBold is a shared object, so its size must be set here before it is assigned to
            // StringAppearance and measured.
            FontBold.Size = RecapitulationFontSize;

            // The frame starts 10 units below the used height, and the text starts one
            // RectangleMargin inside it.
            var rectangleTop = usedHeight + 10;

            StringLayout.Y = rectangleTop + RectangleMargin;

            SetDrawingFirstColumn();

            StringAppearance.Font = FontBold;

            // The title ends with the home currency symbol because the rows below are always
            // summed in home currency.
            var recapitulationTitle = GetLocalizedString("ReportOfDocumentsRecapitulation") + " " + HomeCurrencySymbol;

            var stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance.Font);

            StringLayout.Height = stringSize.Height;
            // Only the title column gets its width set from the measured text here; the later
            // headings keep this width.
            StringLayout.Width = stringSize.Width;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // The headings are drawn in regular weight, while the title before them and the rows
            // after them are bold.
            StringAppearance.Font = FontRegular;

            var totalPriceTitle = GetLocalizedString("ReportOfDoucmentTotalPriceTitle");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatTitle = GetLocalizedString("ReportOfDoucmentTotalVatTitle");
            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPayTitle = GetLocalizedString("ReportOfDoucmentAmountToPayTitle");
            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance, StringLayout);

            // The rows start one line-height below the headings, using the height of the last
            // heading measured. All documents are passed, with the home-currency flag set.
            PrintRecapitulationRows(StringLayout.Y + stringSize.Height * LineHeight, ReportData.Documents, true, HomeCurrencySymbol);

            // The frame is centered horizontally, with each edge RectangleMargin outside the side
            // padding. Its height runs from rectangleTop to the Y where the rows ended, plus
            // RectangleMargin, which matches the margin above the title.
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, AbsoluteSidePadding - RectangleMargin, rectangleTop, PdfPage.Width - (2 * (AbsoluteSidePadding - RectangleMargin)), StringLayout.Y - rectangleTop + RectangleMargin);

            return usedHeight;
        }

        /// <summary>
        /// Per-currency variant: it draws the currency title and then the same two rows in the
        /// given currency, returning the Y below the second row.
        /// </summary>
        protected override double PrintRecapitulationByCurrency(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            usedHeight = PrintRecapitulationByCurrencyTitle(usedHeight, currency);

            return PrintRecapitulationRows(usedHeight, groupByCurrency, isRecapitulationInHomeCurrency, currency);
        }

        /// <summary>
        /// Draws two rows: a count and three sums for every document in the list, then the same
        /// figures for the overdue subset. The flag picks between the home-currency and
        /// foreign-currency fields. The method returns StringLayout.Y after the second row, so
        /// callers can place the content that follows.
        /// </summary>
        private double PrintRecapitulationRows(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            FontBold.Size = RecapitulationFontSize;

            StringLayout.Y = usedHeight;

            SetDrawingFirstColumn();

            string currencyTitle = GetLocalizedString("ReportOfDocumentsCurrencyTitle") + " " + currency;

            var stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(currencyTitle, FontRegular);

            // Overdue means a due date strictly before the current local date, read once here, so
            // a document due today is not counted; the overdue figures are a subset of the
            // totals above them.
            var allDocumentsAfterDueDate = groupByCurrency.Where(x => x.DateDue < DateTime.Today).ToList();

            // Bold stays the font for every label and value in both rows.
            StringAppearance.Font = FontBold;
            SetDrawingFirstColumn();

            string countDocuemnts = GetLocalizedString("ReportOfDocumentsCountDocumentsTitle");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocuemnts, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;
            StringLayout.Width = stringSize.Width;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocuemnts, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            // An empty list gives "0" here and "0.00" for each sum, so the rows are still drawn.
            var countDocumentsValue = groupByCurrency.Count.ToString();

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocumentsValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocumentsValue, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            // The label in the fourth column is left-aligned in a fixed width, unlike the earlier
            // columns, whose width comes from measured text.
            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            var worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // ToString("N2") uses the current culture, with group separators and two decimals; for
            // example, 1234.5 becomes "1,234.50" under an English (United States) culture.
            var totalPriceValue = isRecapitulationInHomeCurrency
                ? groupByCurrency.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2")
                : groupByCurrency.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceValue, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatValue = isRecapitulationInHomeCurrency
                ? groupByCurrency.Sum(x => x.TotalVatInHomeCurrency).ToString("N2")
                : groupByCurrency.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatValue, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPayValue = isRecapitulationInHomeCurrency
                ? groupByCurrency.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2")
                : groupByCurrency.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayValue, StringAppearance, StringLayout);

            SetDrawingFirstColumn();

            // The second row starts one line-height below the first. The step is taken from the
            // height of the amount-to-pay value just measured.
            StringLayout.Y += stringSize.Height * LineHeight;

            string afterDaDateTitle = GetLocalizedString("ReportOfDocumentsAfterDateDueTitle");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(afterDaDateTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;
            StringLayout.Width = stringSize.Width;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(afterDaDateTitle, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            // The overdue count comes from the list filtered once above, so it can never exceed
            // the count in the first row.
            var countDocumentsAfterDateDueValue = allDocumentsAfterDueDate.Count.ToString();

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocumentsAfterDateDueValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocumentsAfterDateDueValue, StringAppearance, StringLayout);
            SetDrawingFourthColumn();

            StringLayout.HorizontalAlign = Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            // The same "worth" label is measured again because StringLayout.Height may have been
            // changed since it was first drawn.
            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // The overdue sums use the same home-currency or foreign-currency choice as the first
            // row, so both rows can be compared directly.
            var totalPriceAfterDateDueValue = isRecapitulationInHomeCurrency
                ? allDocumentsAfterDueDate.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2")
                : allDocumentsAfterDueDate.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceAfterDateDueValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceAfterDateDueValue, StringAppearance, StringLayout);
            SetDrawingSixthColumn();

            var totalVatAfterDateDueValue = isRecapitulationInHomeCurrency
                ? allDocumentsAfterDueDate.Sum(x => x.TotalVatInHomeCurrency).ToString("N2")
                : allDocumentsAfterDueDate.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatAfterDateDueValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatAfterDateDueValue, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPayAfterDateDueValue = isRecapitulationInHomeCurrency
                ? allDocumentsAfterDueDate.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2")
                : allDocumentsAfterDueDate.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");

            stringSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayAfterDateDueValue, StringAppearance.Font);
            StringLayout.Height = stringSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayAfterDateDueValue, StringAppearance, StringLayout);

            // The last step is a single text height rather than a line-height. The returned Y is
            // the bottom of the second row, which PrintRecapitulationByDocument uses as the bottom
            // of its frame.
            StringLayout.Y += stringSize.Height;

            return StringLayout.Y;
        }

        /// <summary>
        /// Gives the localized document-type label that the base class uses for advance invoices.
        /// </summary>
        protected override string GetDocumentTypeTitle()
        {
            return GetLocalizedString("ReportOfAdvanceInvoiceTypeTitle");
        }
    }
}
