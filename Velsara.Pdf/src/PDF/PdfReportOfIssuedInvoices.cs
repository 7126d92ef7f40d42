/*
 * Renders a PDF report of issued invoices on top of a shared report-of-documents base: it sets the
 * localized report name, prints the header and document rows, then draws a framed recapitulation
 * block in home currency. Vertical position is passed through every print method as a "used
 * height" double that each call takes in and returns advanced. All drawing goes through the shared
 * StringLayout, StringAppearance and FontBold objects, so each helper resets the font, Y position
 * and column before it draws. Each recapitulation row selects documents by type, by the sign of
 * the total price with VAT, or by due date. It then shows their count, a "worth" label and
 * N2-formatted sums of price with VAT, VAT and amount to pay, in home or foreign currency
 * depending on a flag.
 */
namespace Velsara.Pdf.PDF
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velsara.Common.Extensions;
    using Velsara.Pdf.Constants;
    using Velsara.Pdf.Extensions;
    using Model.ReportOfDocuments;
    using Common.Constants;
    using Common.Constants.Enums;
    using Mivoza.Pdf;
    using Mivoza.Pdf.Graphics;


    /// <summary>
    /// Class for basic PDF report for issued invoice created in Wis
    /// </summary>
    public class PdfReportOfIssuedInvoices : PdfReportOfDocumentsBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reportData"></param>
        /// <param name="context"></param>
        /// <param name="language"></param>
        public PdfReportOfIssuedInvoices(ReportOfDocumentsModel reportData, Dictionary<string, object> context, LanguageTypeEnum language) : base(reportData, context, language)
        {
        }

        /// <summary>
        /// Init additional report data
        /// </summary>
        protected override void InitAdditionalReportData()
        {
            // Writes the localized invoice-report name onto ReportData itself, so any later code
            // that reads ReportName sees this value rather than one the caller supplied.
            ReportData.ReportName = GetLocalizedString("ReportOfDocumentsNameInvoices");
        }

        /// <summary>
        /// Generate content
        /// </summary>
        /// <param name="usedHeightOfPage"></param>
        /// <returns></returns>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            // Print header
            var usedHeightOfPageTemp = PrintHeaderForReportData(usedHeightOfPage);

            // Print data
            usedHeightOfPageTemp = PrintReportData(usedHeightOfPageTemp);

            // The whole framed recapitulation block is checked against the remaining space at
            // once, so it is not split across pages; when it does not fit, the height returned by
            // AddPage becomes the new starting point.
            if (!ExistsSpaceOnPage(usedHeightOfPageTemp, GetRecapitulationByDocumentHeight()))
                usedHeightOfPageTemp = AddPage();

            // Returns the height below the recapitulation rectangle, including its bottom margin.
            return PrintRecapitulationByDocument(usedHeightOfPageTemp);
        }

        /// <summary>
        /// Print recapitulation row count of invoices
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        /// <returns></returns>
        private double PrintRecapitulationRowCountOfInvoice(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Only the Invoice type is counted here, so credit notes and other types are left out;
            // an empty list still prints a count of 0 and sums of 0.00, because Sum over no items
            // gives zero.
            var recapitulationData = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.Invoice).ToList();

            var title = GetLocalizedString("ReportOfDocumentsCountInvoiceTitle");

            // The currency argument is only passed on; the sums come from the home or foreign
            // amount fields chosen by isRecapitulationInHomeCurrency.
            return PrintRecapitulationOverallRow(usedHeight, recapitulationData, isRecapitulationInHomeCurrency, currency, title);
        }

        /// <summary>
        /// Print overall recapitulation count of corrected documents
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        private double PrintOverallRecapitulationCountOfCorrectedDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Invoices and credit notes are taken together and then split by sign only, so a
            // negative invoice lands in the first row just as a credit note does.
            var recapitulationData = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.Invoice || x.DocumentType == DocumentTypeEnum.CreditNote).ToList();

            // A negative total with VAT in the chosen currency goes to the first row, and zero
            // counts on the non-negative side; totals of -50, 0 and 120 give a first row of count
            // 1 and -50.00, and a second row of count 2 and 120.00.
            var recapitulationDataMinus = isRecapitulationInHomeCurrency ? recapitulationData.Where(x => x.TotalPriceWithVatInHomeCurrency < 0).ToList() : recapitulationData.Where(x => x.TotalPriceWithVatInForeignCurrency < 0).ToList();
            var titleMinus = GetLocalizedString("ReportOfDocumentsOverallCorrectedIssuedInvoiceCreditNoteTitle");

            // The height returned by the first row becomes the start of the second row, which
            // stacks the two rows.
            usedHeight = PrintRecapitulationOverallRow(usedHeight, recapitulationDataMinus, isRecapitulationInHomeCurrency, currency, titleMinus);

            var recapitulationDataPlus = isRecapitulationInHomeCurrency ? recapitulationData.Where(x => x.TotalPriceWithVatInHomeCurrency >= 0).ToList() : recapitulationData.Where(x => x.TotalPriceWithVatInForeignCurrency >= 0).ToList();
            var titlePlus = GetLocalizedString("ReportOfDocumentsOverallCorrectedIssuedInvoiceDebitNoteTitle");

            return PrintRecapitulationOverallRow(usedHeight, recapitulationDataPlus, isRecapitulationInHomeCurrency, currency, titlePlus);
        }

        /// <summary>
        /// Print recapitulation count of corrected documents
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        private double PrintRecapitulationCountOfCorrectedDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Only the bold font's size is set here; StringAppearance.Font keeps whatever the
            // previous helper assigned, which in PrintRecapitulationByCurrency is FontBold from
            // PrintRecapitulationOverallRow.
            FontBold.Size = RecapitulationFontSize;

            StringLayout.Y = usedHeight;

            // Same invoice-plus-credit-note selection as the overall variant, but here it is drawn
            // under its own headline with indented rows.
            var recapitulationData = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.Invoice || x.DocumentType == DocumentTypeEnum.CreditNote).ToList();

            SetDrawingFirstColumn();

            var headline = GetLocalizedString("ReportOfDocumentsCorrectedDocumentTitle");
            // The measured size becomes the layout box, so the headline is drawn exactly as wide
            // and tall as its text.
            var textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(headline, StringAppearance.Font);

            // The headline sits one LineHeight below the incoming height, added as a plain offset
            // rather than scaled by the text height.
            StringLayout.Y = StringLayout.Y + LineHeight;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(headline, StringAppearance, StringLayout);

            // ROW 1

            var recapitulationDataMinus = isRecapitulationInHomeCurrency ? recapitulationData.Where(x => x.TotalPriceWithVatInHomeCurrency < 0).ToList() : recapitulationData.Where(x => x.TotalPriceWithVatInForeignCurrency < 0).ToList();

            // Both sub-rows start at an indented first column, setting them apart from the
            // headline above.
            SetDrawingFirstColumnWithIndentation();

            var titleMinus = GetLocalizedString("ReportOfDocumentsCorrectedIssuedInvoiceCreditNoteTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(titleMinus, StringAppearance.Font);

            // Moves down by the measured title height times LineHeight; with a text height of 8
            // and a LineHeight of 1.5, the row starts 12 units below the headline.
            StringLayout.Y = StringLayout.Y + textSize.Height * LineHeight;
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(titleMinus, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            // The count is the number of documents in the negative group, not a sum of amounts.
            var countDocumentsCreditNote = recapitulationDataMinus.Count.ToString();
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocumentsCreditNote, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocumentsCreditNote, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            // The worth label is left-aligned in a fixed FourthRowWidth box; because StringLayout
            // is shared, this alignment stays in place for the value columns drawn after it.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            var worthTitleMinus = GetLocalizedString("ReportOfDocumentsWorthTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitleMinus, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitleMinus, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // Sums the chosen currency field and formats it with "N2", which gives two decimals
            // and group separators in the current culture; the result is never null, so the
            // fallback to an empty string does not change the measurement.
            var totalPriceWithVatMinus = isRecapitulationInHomeCurrency ? recapitulationDataMinus.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : recapitulationDataMinus.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceWithVatMinus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceWithVatMinus, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatMinus = isRecapitulationInHomeCurrency ? recapitulationDataMinus.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : recapitulationDataMinus.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatMinus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatMinus, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            // The amount to pay is summed the same way, so all three value columns describe the
            // same negative group.
            var amountToPayMinus = isRecapitulationInHomeCurrency ? recapitulationDataMinus.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : recapitulationDataMinus.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayMinus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayMinus, StringAppearance, StringLayout);

            // Advances to the second row using the last measured height, which is that of the
            // amount-to-pay string, times LineHeight.
            StringLayout.Y = StringLayout.Y + textSize.Height * LineHeight;

            // ROW 2

            var recapitulationDataPlus = isRecapitulationInHomeCurrency ? recapitulationData.Where(x => x.TotalPriceWithVatInHomeCurrency >= 0).ToList() : recapitulationData.Where(x => x.TotalPriceWithVatInForeignCurrency >= 0).ToList();

            // The second row repeats the first row's column sequence for documents whose total
            // with VAT is zero or positive.
            SetDrawingFirstColumnWithIndentation();

            var titlePlus = GetLocalizedString("ReportOfDocumentsCorrectedIssuedInvoiceDebitNoteTitle");

            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(titlePlus, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(titlePlus, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            var countDocumentsDebitNote = recapitulationDataPlus.Count.ToString();
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocumentsDebitNote ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocumentsDebitNote, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            // Re-measures the worth label fetched for the first row; it comes from the same
            // localized key, so both rows show identical text.
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitleMinus, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitleMinus, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            var totalPriceWithVatPlus = isRecapitulationInHomeCurrency ? recapitulationDataPlus.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : recapitulationDataPlus.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceWithVatPlus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceWithVatPlus, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatPlus = isRecapitulationInHomeCurrency ? recapitulationDataPlus.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : recapitulationDataPlus.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatPlus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatPlus, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            // The variable now holds the amount-to-pay sum for the non-negative group, which is
            // drawn in the seventh column.
            amountToPayMinus = isRecapitulationInHomeCurrency ? recapitulationDataPlus.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : recapitulationDataPlus.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayMinus ?? "", StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayMinus, StringAppearance, StringLayout);

            // Returns the top of the second row, not its bottom; the next row adds its own
            // text-height-times-LineHeight offset before drawing, and that supplies the gap.
            return StringLayout.Y;
        }

        /// <summary>
        /// Print recapitulation row count of documents
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        private double PrintRecapitulationRowCountOfDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Unlike the corrected-documents helper, this one assigns FontBold to StringAppearance
            // itself, so it does not depend on the previous helper's font.
            FontBold.Size = RecapitulationFontSize;

            StringLayout.Y = usedHeight;

            StringAppearance.Font = FontBold;

            SetDrawingFirstColumn();

            var totalAllDocumentsTitle = GetLocalizedString("ReportOfDocumentsCountDocumentsTitle");
            var textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalAllDocumentsTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            // The row starts one scaled line, text height times LineHeight, below the incoming
            // height.
            StringLayout.Y = StringLayout.Y + textSize.Height * LineHeight;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalAllDocumentsTitle, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            // Counts every document in the group, of any type, so this row is the grand total for
            // the currency.
            var countDocuments = groupByCurrency.Count.ToString();
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countDocuments, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countDocuments, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            var worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // The three sums likewise cover the whole group, with negative totals offsetting
            // positive ones.
            var totalPriceWithVatTotal = isRecapitulationInHomeCurrency ? groupByCurrency.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceWithVatTotal, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceWithVatTotal, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatTotal = isRecapitulationInHomeCurrency ? groupByCurrency.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatTotal, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatTotal, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPayTotal = isRecapitulationInHomeCurrency ? groupByCurrency.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayTotal, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayTotal, StringAppearance, StringLayout);

            // Returns the bottom of this row: its top plus the height of the last measured value.
            return StringLayout.Y + textSize.Height;
        }

        /// <summary>
        /// Print recapitulation row count of documents after date due
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        /// <returns></returns>
        private double PrintRecapitulationRowCountOfDocumentsAfterDateDue(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // A document counts as past due only when its due date is strictly before today's
            // date, so documents due today are excluded.
            var recapitulationData = groupByCurrency.Where(x => x.DateDue < DateTime.Today).ToList();
            // Keeps only documents with a non-zero outstanding amount in the chosen currency, so
            // negative outstanding amounts are counted too; due yesterday with 0 left to pay is
            // dropped, while -20 left is kept.
            recapitulationData = isRecapitulationInHomeCurrency ? recapitulationData.Where(x => x.AmountToPayInHomeCurrency != 0).ToList() : recapitulationData.Where(x => x.AmountToPayInForeignCurrency != 0).ToList();

            var title = GetLocalizedString("ReportOfDocumentsCountDocumentsAfterDateDueTitle");

            return PrintRecapitulationOverallRow(usedHeight, recapitulationData, isRecapitulationInHomeCurrency, currency, title);
        }

        /// <summary>
        /// Print recapitulation receivables and liabiliries
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        private double PrintRecapitulationReceivablesAndLiabilities(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Leaves 3 units above and 3 below the separator line that AddLine draws at this
            // height with the side padding.
            usedHeight = usedHeight + 3;

            AddLine(usedHeight, AbsoluteSidePadding);

            usedHeight = usedHeight + 3;

            // Sets the bold font and first column before the rows; PrintRecapitulationOverallRow
            // sets both again for each row.
            StringAppearance.Font = FontBold;

            SetDrawingFirstColumn();

            // Because && binds tighter than ||, every Invoice counts as a receivable whatever its
            // sign, while OrderWithoutProcessing and OfferedInvoice count only with a positive
            // total; an invoice at -30 is included, but an offered invoice at -30 is not.
            var recapitulationReceivables = isRecapitulationInHomeCurrency
                ? groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.Invoice || x.DocumentType.In(DocumentTypeEnum.OrderWithoutProcessing, DocumentTypeEnum.OfferedInvoice) && x.TotalPriceWithVatInHomeCurrency > 0).ToList()
                : groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.Invoice || x.DocumentType.In(DocumentTypeEnum.OrderWithoutProcessing, DocumentTypeEnum.OfferedInvoice) && x.TotalPriceWithVatInForeignCurrency > 0).ToList();

            var titleIssuedInvoices = GetLocalizedString("ReportOfDocumentsTotalReceivables");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, recapitulationReceivables, isRecapitulationInHomeCurrency, currency, titleIssuedInvoices);

            // Past-due receivables are those from the receivables list due before today whose
            // outstanding amount is above zero, which is stricter than the non-zero test in the
            // standalone past-due row.
            var recapitulationReceivablesAfterDateDue = recapitulationReceivables.Where(x => x.DateDue < DateTime.Today).ToList();
            recapitulationReceivablesAfterDateDue = isRecapitulationInHomeCurrency ? recapitulationReceivablesAfterDateDue.Where(x => x.AmountToPayInHomeCurrency > 0).ToList() : recapitulationReceivablesAfterDateDue.Where(x => x.AmountToPayInForeignCurrency > 0).ToList();

            var titleIssuedInvoicesPastDue = GetLocalizedString("ReportOfDocumentsPastDueReceivables");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, recapitulationReceivablesAfterDateDue, isRecapitulationInHomeCurrency, currency, titleIssuedInvoicesPastDue);

            // Liabilities are OrderWithoutProcessing or AdvanceInvoice documents with a negative
            // total, so an OrderWithoutProcessing document falls under receivables or liabilities
            // depending on its sign.
            var recapitulationLiabilities = isRecapitulationInHomeCurrency ? groupByCurrency.Where(x => x.DocumentType.In(DocumentTypeEnum.OrderWithoutProcessing, DocumentTypeEnum.AdvanceInvoice) && x.TotalPriceWithVatInHomeCurrency < 0).ToList()
                : groupByCurrency.Where(x => x.DocumentType.In(DocumentTypeEnum.OrderWithoutProcessing, DocumentTypeEnum.AdvanceInvoice) && x.TotalPriceWithVatInForeignCurrency < 0).ToList();

            var totalLiabilities = GetLocalizedString("ReportOfDocumentsTotalLiabilities");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, recapitulationLiabilities, isRecapitulationInHomeCurrency, currency, totalLiabilities);

            // Past-due liabilities are filtered only by due date, with no check on the outstanding
            // amount.
            var recapitulationLiabilitiesAfterDateDue = recapitulationLiabilities.Where(x => x.DateDue < DateTime.Today).ToList();
            var pastDueLiabilities = GetLocalizedString("ReportOfDocumentsPastDueLiabilities");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, recapitulationLiabilitiesAfterDateDue, isRecapitulationInHomeCurrency, currency, pastDueLiabilities);

            // Returns the bottom of the fourth row, which PrintRecapitulationByDocument uses to
            // size the surrounding rectangle.
            return usedHeight;
        }

        /// <summary>
        /// Print recapitulation overall row
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupedDocuments"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        /// <param name="titleRow"></param>
        private double PrintRecapitulationOverallRow(double usedHeight, List<ReportOfDocumentModel> groupedDocuments, bool isRecapitulationInHomeCurrency, string currency, string titleRow)
        {
            // Every row sets the bold size and font and resets Y, so a row draws the same way
            // whichever helper ran before it.
            FontBold.Size = RecapitulationFontSize;
            StringAppearance.Font = FontBold;
            StringLayout.Y = usedHeight;

            StringAppearance.Font = FontBold;

            SetDrawingFirstColumn();

            var totalReceivables = titleRow;
            var textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalReceivables, StringAppearance.Font);
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            // The title is placed one LineHeight below the incoming height, and the remaining
            // columns of the row share this Y.
            StringLayout.Y = StringLayout.Y + LineHeight;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalReceivables, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            // The count is the number of documents passed in; an empty list prints "0" and sums of
            // 0.00.
            var count = groupedDocuments.Count.ToString();
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(count, StringAppearance.Font);
            StringLayout.Height = textSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(count, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            // The fourth column holds the localized worth label, left-aligned in a fixed-width
            // box.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            var worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            // The value columns use home or foreign amounts depending on the flag, each formatted
            // with "N2".
            var totalPriceWithVat = isRecapitulationInHomeCurrency ? groupedDocuments.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceWithVat, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceWithVat, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVat = isRecapitulationInHomeCurrency ? groupedDocuments.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVat, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVat, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPay = isRecapitulationInHomeCurrency ? groupedDocuments.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);

            // Returns the row's top plus the height of the amount-to-pay text, which is where the
            // next row measures from.
            return StringLayout.Y + textSize.Height;
        }

        /// <inheritdoc />
        protected override double PrintRecapitulationByCurrency(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Base-class override for one currency group: the title first, then the invoice row,
            // the corrected-documents headline with its two rows, the all-documents row and the
            // past-due row, each starting where the previous one ended.
            var usedHeightTemp = PrintRecapitulationByCurrencyTitle(usedHeight, currency);

            usedHeightTemp = PrintRecapitulationRowCountOfInvoice(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            // The per-currency block uses the variant with a headline and indented rows, unlike
            // the overall block.
            usedHeightTemp = PrintRecapitulationCountOfCorrectedDocuments(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            usedHeightTemp = PrintRecapitulationRowCountOfDocuments(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            return PrintRecapitulationRowCountOfDocumentsAfterDateDue(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
        }

        /// <summary>
        /// Print overall recapitulation
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <param name="groupByCurrency"></param>
        /// <param name="isRecapitulationInHomeCurrency"></param>
        /// <param name="currency"></param>
        private double PrintOverallRecapitulation(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // The overall block has the invoice row, two corrected rows without a headline, the
            // past-due row, and then the receivables and liabilities section below a separator; it
            // has no all-documents row.
            var usedHeightTemp = PrintRecapitulationRowCountOfInvoice(usedHeight, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            usedHeightTemp = PrintOverallRecapitulationCountOfCorrectedDocuments(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            usedHeightTemp = PrintRecapitulationRowCountOfDocumentsAfterDateDue(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            return PrintRecapitulationReceivablesAndLiabilities(usedHeightTemp, groupByCurrency, isRecapitulationInHomeCurrency, currency);
        }

        /// <summary>
        /// Print recapitulation by document
        /// </summary>
        /// <param name="usedHeight"></param>
        /// <returns></returns>
        protected double PrintRecapitulationByDocument(double usedHeight)
        {
            // Sets the bold size before anything is measured, so the title measurement matches the
            // font used to draw it.
            FontBold.Size = RecapitulationFontSize;

            // The rectangle top sits 10 units below the incoming height, and the first text line
            // starts RectangleMargin inside it.
            var startHeight = usedHeight + 10;
            StringLayout.Y = startHeight + RectangleMargin;

            SetDrawingFirstColumn();

            StringAppearance.Font = FontBold;

            // The home currency symbol is appended to the title because the whole block is
            // computed from home-currency amounts.
            var recapitulationTitle = GetLocalizedString("ReportOfDocumentsRecapitulation") + " " + HomeCurrencySymbol;
            var textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance, StringLayout);

            // The column headings are drawn in the regular font in the fifth to seventh columns,
            // the same columns that carry the values in the rows below.
            SetDrawingFifthColumn();

            StringAppearance.Font = FontRegular;

            var totalPriceTitle = GetLocalizedString("ReportOfDoucmentTotalPriceTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var totalVatTitle = GetLocalizedString("ReportOfDoucmentTotalVatTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();

            var amountToPayTitle = GetLocalizedString("ReportOfDoucmentAmountToPayTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance.Font);

            StringLayout.Height = textSize.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance, StringLayout);

            // The overall recapitulation always uses home currency, passing true, and covers every
            // document in ReportData; it starts one scaled line below the headings.
            usedHeight = PrintOverallRecapitulation(StringLayout.Y + textSize.Height * LineHeight, ReportData.Documents, true, HomeCurrencySymbol);

            // The frame extends RectangleMargin beyond the side padding on each side; with a
            // padding of 30 and a margin of 5 it starts at x 25 and is PdfPage.Width - 50 wide,
            // reaching from startHeight to the last row plus the margin.
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, AbsoluteSidePadding - RectangleMargin, startHeight, PdfPage.Width - 2 * (AbsoluteSidePadding - RectangleMargin), usedHeight - startHeight + RectangleMargin);

            // Adds the bottom margin, so content that follows starts below the frame.
            return usedHeight + RectangleMargin;
        }

        /// <inheritdoc />
        protected override double GetRecapitulationByDocumentHeight()
        {
            // Reserves eleven recapitulation lines plus two margins; with a font size of 8 and a
            // LineHeight of 1.2 this is 96 + 9.6 = 105.6 plus twice RectangleMargin, and
            // GenerateContent compares it with the space left on the page.
            return 10 * RecapitulationFontSize * LineHeight + 2 * RectangleMargin + RecapitulationFontSize * LineHeight;
        }

        /// <inheritdoc />
        protected override double GetRecapitulationHeight()
        {
            // Reserves seven recapitulation lines; with a font size of 8 and a LineHeight of 1.2
            // that is 67.2.
            return 7 * RecapitulationFontSize * LineHeight;
        }

        /// <summary>
        /// Get document type title
        /// </summary>
        /// <returns></returns>
        protected override string GetDocumentTypeTitle()
        {
            // Czech selects one resource key, and every other language selects the key with the Sk
            // suffix.
            return GetLocalizedString(Language == LanguageTypeEnum.Czech ? "ReportOfIssuedInvoiceTypeTitle" : "ReportOfIssuedInvoiceTypeSkTitle");
        }
    }
}
