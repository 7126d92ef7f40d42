/*
 * Renders the received-invoices PDF report on top of PdfReportOfDocumentsBase by overriding its
 * hooks for content, footer, recapitulation heights, counterparty title and payment-status text.
 * GenerateContent prints the header and document rows through base methods, uses
 * GetRecapitulationByDocumentHeight to decide whether to start a new page, then draws a boxed
 * recapitulation in home currency. Every row printer draws through the inherited StringLayout,
 * StringAppearance and FontBold objects, so position, width, alignment and font left by one step
 * carry into the next. Each printer takes the current vertical position and returns the new one,
 * and callers chain these results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Constants;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model.ReportOfDocuments;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Its recapitulations are built only from ReportOfDocumentModel lists, filtered by document
    /// type, due date and the sign of totals in either the home or the foreign currency.
    /// </summary>
    public class PdfReportOfReceivedInvoices : PdfReportOfDocumentsBase
    {
        /// <summary>
        /// Counterparty column heading; this report labels it with the supplier title.
        /// </summary>
        protected override string CustomerTitle => GetLocalizedString("ReportOfDocumentSupplierTitle");

        /// <summary>
        /// All construction is done by the base class; this subclass adds no state of its own.
        /// </summary>
        public PdfReportOfReceivedInvoices(ReportOfDocumentsModel reportData, Dictionary<string, object> context, LanguageTypeEnum language)
            : base(reportData, context, language)
        {
        }

        /// <summary>
        /// Called by the base class; fills ReportData.ReportName so the inherited header can print
        /// it.
        /// </summary>
        protected override void InitAdditionalReportData()
        {
            ReportData.ReportName = GetLocalizedString("ReportOfDocumentsNameReceivedInvoices");
        }

        /// <summary>
        /// Returns the vertical position after the last drawn element, so the caller can continue
        /// below it.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            var usedHeight = PrintHeaderForReportData(usedHeightOfPage);

            usedHeight = PrintReportData(usedHeight);

            // The recapitulation box is drawn in one piece; if its estimated height does not fit
            // under usedHeight, drawing restarts at the top of a new page instead of running past
            // the bottom edge.
            if (!ExistsSpaceOnPage(usedHeight, GetRecapitulationByDocumentHeight()))
            {
                usedHeight = AddPage();
            }

            return PrintRecapitulationByDocument(usedHeight);
        }

        private double PrintRecapitulationRowCountOfInvoice(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Only IssuedInvoice and ReceivedInvoice documents are counted in this row. Every other type is left out.
            var isInvoice = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.IssuedInvoice || x.DocumentType == DocumentTypeEnum.ReceivedInvoice).ToList();
            // The title is looked up per call, so it follows the report language set in the
            // constructor.
            string titleRow = GetLocalizedString("ReportOfDocumentsCountInvoiceTitle");
            // The filtered list, not the whole group, drives both the count and every sum in the
            // printed row.
            return PrintRecapitulationOverallRow(usedHeight, isInvoice, isRecapitulationInHomeCurrency, currency, titleRow);
        }

        /// <summary>
        /// Prints two summary rows for corrected documents, one for credit notes and one for debit
        /// notes, passing the height of the first row into the second. Which row a document lands
        /// in depends only on the sign of its total with VAT, not on its DocumentType.
        /// </summary>
        private double PrintOverallRecapitulationCountOfCorrectedDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Both corrected document types are gathered first; the later sign test splits them
            // regardless of which type each one carries.
            var correctedDocument = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.CorrectedIssuedInvoiceCreditNote || x.DocumentType == DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote).ToList();

            // The sign is read in the same currency as the sums: a CorrectedIssuedInvoiceDebitNote
            // with a total of -40 goes to the credit-note row.
            var creditNote = isRecapitulationInHomeCurrency ?
                correctedDocument.Where(x => x.TotalPriceWithVatInHomeCurrency < 0).ToList() : 
                correctedDocument.Where(x => x.TotalPriceWithVatInForeignCurrency < 0).ToList();

            string titleRow = GetLocalizedString("ReportOfDocumentsOverallCorrectedIssuedInvoiceCreditNoteTitle");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, creditNote, isRecapitulationInHomeCurrency, currency, titleRow);

            // The test is >= 0, so a corrected document with a zero total is counted in the
            // debit-note row.
            var debitNote = isRecapitulationInHomeCurrency ?
                correctedDocument.Where(x => x.TotalPriceWithVatInHomeCurrency >= 0).ToList() :
                correctedDocument.Where(x => x.TotalPriceWithVatInForeignCurrency >= 0).ToList();

            string titleDebitNoteRow = GetLocalizedString("ReportOfDocumentsOverallCorrectedIssuedInvoiceDebitNoteTitle");
            return PrintRecapitulationOverallRow(usedHeight, debitNote, isRecapitulationInHomeCurrency, currency, titleDebitNoteRow);
        }

        /// <summary>
        /// Draws a corrected-documents heading followed by a credit-note row and a debit-note row,
        /// laying out each column by hand with the same column order as
        /// PrintRecapitulationOverallRow but with indented row titles. It returns StringLayout.Y,
        /// the top of the debit-note row, not its bottom as the other row printers do.
        /// </summary>
        private double PrintRecapitulationCountOfCorrectedDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Only the bold font's size is set here; measuring and drawing use whatever font
            // StringAppearance already holds.
            FontBold.Size = RecapitulationFontSize;
            StringLayout.Y = usedHeight;
            var correctedDocument = groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.CorrectedIssuedInvoiceCreditNote || x.DocumentType == DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote).ToList();
            SetDrawingFirstColumn();
            string countRow = GetLocalizedString("ReportOfDocumentsCorrectedDocumentTitle");
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countRow, StringAppearance.Font);

            // The heading moves down by LineHeight alone, while the rows below move by measured
            // height times LineHeight.
            StringLayout.Y = StringLayout.Y + LineHeight;
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countRow, StringAppearance, StringLayout);

            // Split by the sign of the total with VAT in the chosen currency, as in
            // PrintOverallRecapitulationCountOfCorrectedDocuments; negatives form the credit-note
            // row.
            var creditNote = isRecapitulationInHomeCurrency ?
                correctedDocument.Where(x => x.TotalPriceWithVatInHomeCurrency < 0).ToList() :
                correctedDocument.Where(x => x.TotalPriceWithVatInForeignCurrency < 0).ToList();

            SetDrawingFirstColumnWithIndentation();
            string credtNoteTitle = GetLocalizedString("ReportOfDocumentsCorrectedIssuedInvoiceCreditNoteTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(credtNoteTitle, StringAppearance.Font);
            // The credit-note row starts one scaled line below the heading.
            StringLayout.Y = StringLayout.Y + size.Height * LineHeight;
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(credtNoteTitle, StringAppearance, StringLayout);

            SetDrawingThirdColumn();
            string count = creditNote.Count.ToString();
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(count, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(count, StringAppearance, StringLayout);

            SetDrawingFourthColumn();
            // The label column is left-aligned with a fixed width, so the label starts at the
            // column edge whatever its measured width.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            string worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();
            decimal totalPriceValue = isRecapitulationInHomeCurrency ? creditNote.Sum(x => x.TotalPriceWithVatInHomeCurrency) : creditNote.Sum(x => x.TotalPriceWithVatInForeignCurrency);
            // N2 gives two decimals with group separators in the current culture, e.g. -1234.5
            // prints as -1,234.50 under en-US.
            string totalPrice = totalPriceValue.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance, StringLayout);

            SetDrawingSixthColumn();
            decimal totalVatValue = isRecapitulationInHomeCurrency ? creditNote.Sum(x => x.TotalVatInHomeCurrency) : creditNote.Sum(x => x.TotalVatInForeignCurrency);
            string totalVat = totalVatValue.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVat, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVat, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();
            decimal amountToPayValue = isRecapitulationInHomeCurrency ? creditNote.Sum(x => x.AmountToPayInHomeCurrency) : creditNote.Sum(x => x.AmountToPayInForeignCurrency);
            string amountToPay = amountToPayValue.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);
            // Advances to the debit-note row; the credit-note amount's measured height sets the
            // step.
            StringLayout.Y = StringLayout.Y + size.Height * LineHeight;
            // Non-negative totals form the debit-note row, so zero-value corrections appear here.
            var debitNote = isRecapitulationInHomeCurrency ?
                correctedDocument.Where(x => x.TotalPriceWithVatInHomeCurrency >= 0).ToList() :
                correctedDocument.Where(x => x.TotalPriceWithVatInForeignCurrency >= 0).ToList();

            SetDrawingFirstColumnWithIndentation();
            string credtNoteTitle2 = GetLocalizedString("ReportOfDocumentsCorrectedIssuedInvoiceDebitNoteTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(credtNoteTitle2, StringAppearance.Font);
            StringLayout.Height = size.Height;
            // Width is reset to the title's own size because the seventh-column step above left a
            // column width in StringLayout.
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(credtNoteTitle2, StringAppearance, StringLayout);

            SetDrawingThirdColumn();
            string count2 = debitNote.Count.ToString();
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(count2, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(count2, StringAppearance, StringLayout);

            SetDrawingFourthColumn();
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;
            // worthTitle was already looked up for the credit-note row and is reused here.
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();
            decimal totalPriceValue2 = isRecapitulationInHomeCurrency ? debitNote.Sum(x => x.TotalPriceWithVatInHomeCurrency) : debitNote.Sum(x => x.TotalPriceWithVatInForeignCurrency);
            string totalPrice2 = totalPriceValue2.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPrice2, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPrice2, StringAppearance, StringLayout);

            SetDrawingSixthColumn();
            decimal totalVatValue2 = isRecapitulationInHomeCurrency ? debitNote.Sum(x => x.TotalVatInHomeCurrency) : debitNote.Sum(x => x.TotalVatInForeignCurrency);
            string totalVat2 = totalVatValue2.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVat2, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVat2, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();
            // amountToPayValue and amountToPay are reused from the credit-note row and overwritten
            // with the debit-note sums.
            amountToPayValue = isRecapitulationInHomeCurrency ? debitNote.Sum(x => x.AmountToPayInHomeCurrency) : debitNote.Sum(x => x.AmountToPayInForeignCurrency);
            amountToPay = amountToPayValue.ToString("N2") ?? "";
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);
            return StringLayout.Y;
        }

        /// <summary>
        /// Prints one row that counts and sums every document in the group, whatever its type.
        /// Unlike PrintRecapitulationOverallRow it steps down by measured height times LineHeight
        /// before drawing, and it returns the bottom of the row drawn.
        /// </summary>
        private double PrintRecapitulationRowCountOfDocuments(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            FontBold.Size = RecapitulationFontSize;
            StringLayout.Y = usedHeight;
            // The font is set before measuring, because the measured size depends on
            // StringAppearance.Font left by earlier drawing.
            StringAppearance.Font = FontBold;
            SetDrawingFirstColumn();
            string countRow = GetLocalizedString("ReportOfDocumentsCountDocumentsTitle");
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countRow, StringAppearance.Font);

            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            StringLayout.Y += size.Height * LineHeight;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countRow, StringAppearance, StringLayout);

            SetDrawingThirdColumn();
            // The count includes every type: three invoices and two corrections give 5.
            string count = groupByCurrency.Count.ToString();
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(count, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(count, StringAppearance, StringLayout);

            SetDrawingFourthColumn();
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            string worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();
            // Signed totals are summed directly, so negative corrections reduce the figure: 1000
            // and -200 print as 800.00.
            string totalPrice = isRecapitulationInHomeCurrency ? 
                groupByCurrency.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance, StringLayout);

            SetDrawingSixthColumn();
            string totalVat =
                isRecapitulationInHomeCurrency ? groupByCurrency.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVat, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVat, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();
            string amountToPay = isRecapitulationInHomeCurrency ? groupByCurrency.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : groupByCurrency.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);
            // Adds the last measured height (the seventh column's) so the next row starts below
            // this one.
            return StringLayout.Y + size.Height;
        }

        /// <summary>
        /// Counts documents whose due date is strictly before today and that still have a non-zero
        /// amount to pay in the chosen currency, then prints them as one overall row.
        /// </summary>
        private double PrintRecapitulationRowCountOfDocumentsAfterDateDue(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // DateTime.Today is the local date at midnight, so a document due today is not yet
            // counted, while one due yesterday is.
            var documentsAfterDateDue = groupByCurrency.Where(x => x.DateDue < DateTime.Today).ToList();
            // The test is != 0, so a negative outstanding amount also qualifies; an invoice paid
            // in full (0) drops out.
            var documentsAfterDateDueInCurrency = isRecapitulationInHomeCurrency ? 
                documentsAfterDateDue.Where(x => x.AmountToPayInHomeCurrency != 0).ToList() : documentsAfterDateDue.Where(x => x.AmountToPayInForeignCurrency != 0).ToList();
            string titleRow = GetLocalizedString("ReportOfDocumentsCountDocumentsAfterDateDueTitle");
            return PrintRecapitulationOverallRow(usedHeight, documentsAfterDateDueInCurrency, isRecapitulationInHomeCurrency, currency, titleRow);
        }

        /// <summary>
        /// Draws a separator line and then four chained rows: total liabilities, past-due
        /// liabilities, total receivables and past-due receivables. Each row's returned height
        /// becomes the next row's start.
        /// </summary>
        private double PrintRecapitulationReceivablesAndLiabilities(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            // Three units of space above and below the rule keep it clear of the rows on both
            // sides.
            usedHeight += 3;
            AddLine(usedHeight, AbsoluteSidePadding);
            usedHeight += 3;
            StringAppearance.Font = FontBold;
            SetDrawingFirstColumn();
            // && binds tighter than ||, so an IssuedInvoice is taken whatever its sign, while a
            // debit note or ReceivedInvoice is taken only with a total above zero; a
            // ReceivedInvoice totalling 0 is left out.
            var totalLiabilities = isRecapitulationInHomeCurrency ?
                groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.IssuedInvoice ||
                    x.DocumentType.In(new[] { DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote, DocumentTypeEnum.ReceivedInvoice }) && x.TotalPriceWithVatInHomeCurrency > 0).ToList() :

                groupByCurrency.Where(x => x.DocumentType == DocumentTypeEnum.IssuedInvoice ||
                    x.DocumentType.In(new[] { DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote, DocumentTypeEnum.ReceivedInvoice }) && x.TotalPriceWithVatInForeignCurrency > 0).ToList();
            string totalLiabilitesTitle = GetLocalizedString("ReportOfDocumentsTotalLiabilities");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, totalLiabilities, isRecapitulationInHomeCurrency, currency, totalLiabilitesTitle);

            // Past-due liabilities are a subset of the list above, so they never exceed its count.
            var pastDueDocuments = totalLiabilities.Where(x => x.DateDue < DateTime.Today).ToList();
            // Here the outstanding amount must be strictly positive, unlike the != 0 test in the
            // after-due row.
            var pastDueDocumentsInCurrency = isRecapitulationInHomeCurrency ?
                pastDueDocuments.Where(x => x.AmountToPayInHomeCurrency > 0).ToList() : pastDueDocuments.Where(x => x.AmountToPayInForeignCurrency > 0).ToList();
            string pastDueLiabilitiesTitle = GetLocalizedString("ReportOfDocumentsPastDueLiabilities");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, pastDueDocumentsInCurrency, isRecapitulationInHomeCurrency, currency, pastDueLiabilitiesTitle);

            // Receivables are corrected documents of either corrected type whose total with VAT is
            // negative in the chosen currency.
            var totalReceivables = isRecapitulationInHomeCurrency ?
                groupByCurrency.Where(x => x.DocumentType.In(new[] { DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote, DocumentTypeEnum.CorrectedIssuedInvoiceCreditNote }) && x.TotalPriceWithVatInHomeCurrency < 0).ToList() :

                groupByCurrency.Where(x => x.DocumentType.In(new[] { DocumentTypeEnum.CorrectedIssuedInvoiceDebitNote, DocumentTypeEnum.CorrectedIssuedInvoiceCreditNote }) && x.TotalPriceWithVatInForeignCurrency < 0).ToList();
            string totalReceivablesTitle = GetLocalizedString("ReportOfDocumentsTotalReceivables");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, totalReceivables, isRecapitulationInHomeCurrency, currency, totalReceivablesTitle);

            // Only the due date filters this subset; receivables with nothing left to pay are
            // still counted.
            var pastDueReceivables = totalReceivables.Where(x => x.DateDue < DateTime.Today).ToList();
            string pastDueReceivablesTitle = GetLocalizedString("ReportOfDocumentsPastDueReceivables");
            usedHeight = PrintRecapitulationOverallRow(usedHeight, pastDueReceivables, isRecapitulationInHomeCurrency, currency, pastDueReceivablesTitle);
            return usedHeight;
        }

        /// <summary>
        /// Shared layout for one summary row: title in the first column, document count in the
        /// third, a value label in the fourth, then summed total with VAT, VAT and amount to pay in
        /// the fifth to seventh. All three sums use the currency picked by
        /// isRecapitulationInHomeCurrency. On an empty list it prints a count of 0 and 0.00 sums.
        /// </summary>
        private double PrintRecapitulationOverallRow(double usedHeight, List<ReportOfDocumentModel> groupedDocuments, bool isRecapitulationInHomeCurrency, string currency, string titleRow)
        {
            FontBold.Size = RecapitulationFontSize;
            // Setting the bold font here means callers need not prepare StringAppearance, and the
            // font stays bold after this row.
            StringAppearance.Font = FontBold;
            StringLayout.Y = usedHeight;

            SetDrawingFirstColumn();
            string countRow = titleRow;
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(countRow, StringAppearance.Font);
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            // The row is drawn LineHeight below usedHeight, which keeps chained rows from
            // overlapping.
            StringLayout.Y += LineHeight;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(countRow, StringAppearance, StringLayout);

            SetDrawingThirdColumn();
            string count = groupedDocuments.Count.ToString();
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(count, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(count, StringAppearance, StringLayout);

            SetDrawingFourthColumn();
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Width = FourthRowWidth;

            string worthTitle = GetLocalizedString("ReportOfDocumentsWorthTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(worthTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();
            string totalPrice = isRecapitulationInHomeCurrency ?
                groupedDocuments.Sum(x => x.TotalPriceWithVatInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.TotalPriceWithVatInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance, StringLayout);

            SetDrawingSixthColumn();
            string totalVat =
                isRecapitulationInHomeCurrency ? groupedDocuments.Sum(x => x.TotalVatInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.TotalVatInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVat, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVat, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();
            string amountToPay = isRecapitulationInHomeCurrency ?
                groupedDocuments.Sum(x => x.AmountToPayInHomeCurrency).ToString("N2") : groupedDocuments.Sum(x => x.AmountToPayInForeignCurrency).ToString("N2");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);
            // Returns the row bottom from the seventh column's measured height; the next chained
            // row starts from there.
            return StringLayout.Y + size.Height;
        }

        /// <summary>
        /// Called by the base class once per currency group: a currency title, the invoice row, the
        /// all-documents row and the after-due row, with each height passed to the next.
        /// </summary>
        protected override double PrintRecapitulationByCurrency(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            double height = PrintRecapitulationByCurrencyTitle(usedHeight, currency);
            height = PrintRecapitulationRowCountOfInvoice(height, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            // Moves the start up 8 units before the all-documents row, which itself steps down a
            // full scaled line before drawing.
            height -= 8;
            height = PrintRecapitulationRowCountOfDocuments(height, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            return PrintRecapitulationRowCountOfDocumentsAfterDateDue(height, groupByCurrency, isRecapitulationInHomeCurrency, currency);
        }

        /// <summary>
        /// Recapitulation for the whole report: invoice row, after-due row, then the receivables
        /// and liabilities block; unlike the per-currency version it has no all-documents row.
        /// </summary>
        private double PrintOverallRecapitulation(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency)
        {
            double height = PrintRecapitulationRowCountOfInvoice(usedHeight, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            height = PrintRecapitulationRowCountOfDocumentsAfterDateDue(height, groupByCurrency, isRecapitulationInHomeCurrency, currency);
            return PrintRecapitulationReceivablesAndLiabilities(height, groupByCurrency, isRecapitulationInHomeCurrency, currency);
        }

        /// <summary>
        /// Draws the final recapitulation box in home currency: a title and column headers on one
        /// line, the overall rows beneath, then a rectangle around it all. The rectangle is drawn
        /// last because its height is known only after the rows have been printed. Returns a
        /// position one RectangleMargin below the box.
        /// </summary>
        protected double PrintRecapitulationByDocument(double usedHeight)
        {
            FontBold.Size = RecapitulationFontSize;
            // The box top sits 10 units below the content above; the text starts one
            // RectangleMargin inside it.
            double firstRectangleHeight = usedHeight + 10;
            StringLayout.Y = firstRectangleHeight + RectangleMargin;

            SetDrawingFirstColumn();
            StringAppearance.Font = FontBold;
            // The title is the localized word followed by a space and the home currency symbol.
            string recapitulationTitle = GetLocalizedString("ReportOfDocumentsRecapitulation") + " " + HomeCurrencySymbol;
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(recapitulationTitle, StringAppearance, StringLayout);

            SetDrawingFifthColumn();
            // Column headers use the regular font; the rows below switch back to bold because
            // PrintRecapitulationOverallRow sets it.
            StringAppearance.Font = FontRegular;
            string totalPriceTitle = GetLocalizedString("ReportOfDoucmentTotalPriceTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPriceTitle, StringAppearance, StringLayout);

            SetDrawingSixthColumn();
            string totalVatTitle = GetLocalizedString("ReportOfDoucmentTotalVatTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalVatTitle, StringAppearance, StringLayout);

            SetDrawingSeventhColumn();
            string amountToPayTitle = GetLocalizedString("ReportOfDoucmentAmountToPayTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPayTitle, StringAppearance, StringLayout);

            // Rows start one scaled line below the headers and are computed from all
            // ReportData.Documents in home currency (true).
            usedHeight = PrintOverallRecapitulation(StringLayout.Y + size.Height * LineHeight, ReportData.Documents, true, HomeCurrencySymbol);

            // The rectangle reaches RectangleMargin past the side padding on both edges and past
            // the last row; with a top of 400, rows ending at 520 and a margin of 5, its height is
            // 125 and its bottom is 525, the value returned.
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, AbsoluteSidePadding - RectangleMargin, firstRectangleHeight, PdfPage.Width - 2 * (AbsoluteSidePadding - RectangleMargin), usedHeight - firstRectangleHeight + RectangleMargin);
            return usedHeight + RectangleMargin;
        }

        protected override string GetPaymentStatusDescription(ReportOfDocumentModel documentData)
        {
            // The status text comes from the enum value's description through the GetDescription
            // extension.
            return documentData.PaymentStatus.GetDescription();
        }

        /// <summary>
        /// Draws a thick rule AbsoluteTopPadding above the page bottom and two left-aligned text
        /// lines under it: the document-type legend and a state note. It returns
        /// AbsoluteTopPadding, the height of that bottom band.
        /// </summary>
        protected override double AddFooter()
        {
            // Only the regular font's size is set; measuring and drawing use the font
            // StringAppearance already holds.
            FontRegular.Size = 9;
            AddFatLine(PdfPage.Height - AbsoluteTopPadding, AbsoluteSidePadding);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSidePadding;
            // The first footer line starts 3 units below the rule.
            StringLayout.Y = PdfPage.Height - AbsoluteTopPadding + 3;
            string typeOfTitle = GetDocumentTypeTitle();
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(typeOfTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(typeOfTitle, StringAppearance, StringLayout);

            // The second line starts one scaled line below the first.
            StringLayout.Y = StringLayout.Y + size.Height * LineHeight;
            string stateTitle = GetLocalizedString("ReportOfReceivedInvoicesStateTitle");
            size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(stateTitle, StringAppearance.Font);
            StringLayout.Height = size.Height;
            StringLayout.Width = size.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(stateTitle, StringAppearance, StringLayout);

            return AbsoluteTopPadding;
        }

        /// <summary>
        /// Estimated height of the final recapitulation box: eleven lines of the recapitulation
        /// font plus a margin at the top and bottom. For example, with RecapitulationFontSize 10,
        /// LineHeight 1.5 and RectangleMargin 5, this gives 150 + 10 + 15 = 175. GenerateContent
        /// compares it with the space left on the page.
        /// </summary>
        protected override double GetRecapitulationByDocumentHeight()
        {
            return 10 * RecapitulationFontSize * LineHeight + 2 * RectangleMargin + RecapitulationFontSize * LineHeight;
        }

        protected override double GetRecapitulationHeight()
        {
            // Seven lines of the recapitulation font, used by the base class as the height of a
            // recapitulation.
            return 7 * RecapitulationFontSize * LineHeight;
        }

        /// <summary>
        /// The legend text printed as the first footer line by AddFooter.
        /// </summary>
        protected override string GetDocumentTypeTitle()
        {
            // Only Czech chooses the first legend. Every other language, not just Sk, gets the Sk
            // variant.
            return Language == LanguageTypeEnum.Czech ? GetLocalizedString("ReportOfIssuedInvoiceTypeTitle") : GetLocalizedString("ReportOfIssuedInvoiceTypeSkTitle");
        }
    }
}
