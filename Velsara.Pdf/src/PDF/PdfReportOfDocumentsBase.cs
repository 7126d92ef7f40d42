/*
 * Lays out a ten-column PDF table of documents, grouped by currency, on top of a generic report
 * layout base. InitPage turns the page width into column widths and X positions, and the
 * SetDrawing*Column methods load those values into the shared StringLayout before each draw.
 * PrintHeaderForReportData draws the column captions under a rule. PrintReportData then walks the
 * currency groups, draws one row per document and hands each group to the subclass's
 * PrintRecapitulationByCurrency. StringLayout, StringAppearance and the font objects are shared
 * mutable state, so InitPage must run before any column setter, and each step resets alignment,
 * position and size before it draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model.ReportOfDocuments;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract class PdfReportOfDocumentsBase : PdfReportLayoutBase<ReportOfDocumentsModel>
    {
        /// <summary>
        /// X position of each of the ten table columns in page units, filled by InitPage and read
        /// only by the matching SetDrawing*Column method.
        /// </summary>
        protected double FirstRowAbsolutePositionX;
        protected double SecondRowAbsolutePositionX;
        protected double ThirdRowAbsolutePositionX;
        protected double FourthRowAbsolutePositionX;
        protected double FifthRowAbsolutePositionX;
        protected double SixthRowAbsolutePositionX;
        protected double SeventhRowAbsolutePositionX;
        protected double EightRowAbsolutePositionX;
        protected double NinthRowAbsolutePositionX;
        protected double TenthRowAbsolutePositionX;
        /// <summary>
        /// Column widths, also set in InitPage as fractions of the page width; the right-aligned
        /// columns align their text against X plus this width.
        /// </summary>
        protected double FirstRowWidth;
        protected double SecondRowWidth;
        protected double ThirdRowWidth;
        protected double FourthRowWidth;
        protected double FifthRowWidth;
        protected double SixthRowWidth;
        protected double SeventhRowWidth;
        protected double EighthRowWidth;
        protected double NinthRowWidth;
        protected double TenthRowWidth;
        protected float RectangleMargin = 10.4f;
        /// <summary>
        /// Bold font size used by PrintRecapitulationByCurrencyTitle for the per-currency
        /// recapitulation heading.
        /// </summary>
        protected double RecapitulationFontSize = 8;

        protected PdfReportOfDocumentsBase(ReportOfDocumentsModel reportData, Dictionary<string, object> context, LanguageTypeEnum language)
            : base(reportData, context, string.Empty, language)
        {
            // The culture comes from the report model, so each report carries its own culture.
            PdfCultureInfo = reportData.CultureInfo;
        }

        protected override double InitPage()
        {
            // The base call runs first so the page exists before PdfPage.Width is read for the
            // layout below.
            double usedHeight = base.InitPage();
            // Eight columns take 10% of the width and the third and ninth take 7%, 94% in all; on
            // a page 1000 wide, column five spans 380 to 480 and column six spans 480 to 580.
            FirstRowWidth = 0.1 * PdfPage.Width;
            SecondRowWidth = 0.1 * PdfPage.Width;
            ThirdRowWidth = 0.07 * PdfPage.Width;
            FourthRowWidth = 0.1 * PdfPage.Width;
            FifthRowWidth = 0.1 * PdfPage.Width;
            SixthRowWidth = 0.1 * PdfPage.Width;
            SeventhRowWidth = 0.1 * PdfPage.Width;
            EighthRowWidth = 0.1 * PdfPage.Width;
            NinthRowWidth = 0.07 * PdfPage.Width;
            TenthRowWidth = 0.1 * PdfPage.Width;

            // The last column is placed from the right edge so that its right end sits exactly at
            // the side padding; with width 1000 and padding 30 it starts at 870 and ends at 970.
            TenthRowAbsolutePositionX = PdfPage.Width - AbsoluteSidePadding - TenthRowWidth;
            NinthRowAbsolutePositionX = 0.8f * PdfPage.Width;
            EightRowAbsolutePositionX = 0.69f * PdfPage.Width;
            SeventhRowAbsolutePositionX = 0.59f * PdfPage.Width;
            SixthRowAbsolutePositionX = 0.48f * PdfPage.Width;
            FifthRowAbsolutePositionX = 0.38f * PdfPage.Width;
            FourthRowAbsolutePositionX = 0.31f * PdfPage.Width;
            ThirdRowAbsolutePositionX = 0.26f * PdfPage.Width;
            SecondRowAbsolutePositionX = 0.15 * PdfPage.Width;
            // Only the first column is anchored to the left padding; the middle columns are fixed
            // fractions and do not depend on it.
            FirstRowAbsolutePositionX = AbsoluteSidePadding;
            return usedHeight;
        }

        protected virtual string CustomerTitle
        {
            // Caption of the fourth (customer) column; it is virtual so a subclass can relabel it.
            get { return GetLocalizedString("ReportOfDoucmentCustomerTitle"); }
        }

        protected abstract override double GenerateContent(double usedHeightOfPage);
        /// <summary>
        /// Receives the Y just below the group's rule, that group's documents, whether the amounts
        /// are in home currency, and the symbol shown for the group. Its return value becomes the
        /// start height for the next currency group in PrintReportData.
        /// </summary>
        protected abstract double PrintRecapitulationByCurrency(double usedHeight, List<ReportOfDocumentModel> groupByCurrency, bool isRecapitulationInHomeCurrency, string currency);
        protected abstract double GetRecapitulationByDocumentHeight();
        /// <summary>
        /// PrintReportData asks for this height before drawing a recapitulation and starts a new
        /// page when it does not fit.
        /// </summary>
        protected abstract double GetRecapitulationHeight();
        /// <summary>
        /// Supplies the first footer line drawn by AddFooter.
        /// </summary>
        protected abstract string GetDocumentTypeTitle();

        protected override double AddIdentificationLine(double usedHeight)
        {
            // The company name's height sets the returned line height; the label is centred at
            // half the page width and the print time is right-aligned.
            PdfSize companyNameSize = PrintCompanyName(usedHeight);
            // PrintTime draws with StringAppearance, so the font is set here before it is called.
            StringAppearance.Font = FontRegular;
            PrintIdentificationLabel(PdfPage.Width / 2);
            PrintTime();

            string commandName = string.Empty;

            PdfSize identificationWidth = PdfTextEngine.MeasureString(commandName, FontRegular);
            StringLayout.X = PdfPage.Width - AbsoluteSidePadding - identificationWidth.Width;
            StringLayout.Width = identificationWidth.Width;
            StringLayout.Height = identificationWidth.Height;
            PdfPage.Graphics.DrawString(commandName, StringAppearance, StringLayout);
            // The next content starts one headline line height below the company name, scaled by
            // HeadlineLineHeight.
            return usedHeight + companyNameSize.Height * HeadlineLineHeight;
        }

        protected override double AddHeadline(double usedHeight)
        {
            usedHeight = PrintReportName(usedHeight);
            // PrintPageNumber sets no Y of its own, so the page number is drawn at whatever
            // StringLayout.Y the report-name call left behind.
            PrintPageNumber();
            return usedHeight;
        }

        protected override void PrintPageNumber()
        {
            // The number is the count of pages created so far, which matches the current page when
            // called while that page is being built; no page total is printed.
            string text =
                string.Format(@"{0} {1}", GetLocalizedString("PageLabel"), PdfFixedDocument.Pages.Count);
            // FontRegular is a shared object, so this resize to 9 also affects later text drawn
            // with it until another method sets a new size.
            FontRegular.Size = 9;
            PdfSize pageNumberSize = PdfTextEngine.MeasureString(text, FontRegular);
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = PdfPage.Width - AbsoluteSidePadding - pageNumberSize.Width;
            StringLayout.Width = pageNumberSize.Width;
            StringLayout.Height = pageNumberSize.Height;
            PdfPage.Graphics.DrawString(text, StringAppearance, StringLayout);
        }

        protected override void PrintTime()
        {
            // Uses the local clock and a fixed day.month.year pattern with dots, so the date
            // layout does not follow the report culture.
            string date = GetLocalizedString("PrintDateLabel") + " " + DateTime.Now.ToString("dd.MM.yyyy");
            PdfSize textSize = PdfTextEngine.MeasureString(date, FontRegular);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // The text box is exactly as wide as the measured text and ends at the side padding,
            // so the right alignment has no effect beyond that.
            StringLayout.X = PdfPage.Width - AbsoluteSidePadding - textSize.Width;
            StringLayout.Width = textSize.Width;
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawString(date, StringAppearance, StringLayout);
        }

        protected void SetDrawingFirstColumn()
        {
            // The column setters change only alignment, X and width; the caller must still set Y
            // and Height before drawing.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = FirstRowAbsolutePositionX;
            StringLayout.Width = FirstRowWidth;
        }

        protected void SetDrawingFirstColumnWithIndentation()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            // Shifts the text 10 units right but keeps the column width, so the box reaches 10
            // units past the column's normal right edge.
            StringLayout.X = FirstRowAbsolutePositionX + 10;
            StringLayout.Width = FirstRowWidth;
        }

        protected void SetDrawingSecondColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = SecondRowAbsolutePositionX;
            StringLayout.Width = SecondRowWidth;
        }

        protected void SetDrawingThirdColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = ThirdRowAbsolutePositionX;
            StringLayout.Width = ThirdRowWidth;
        }

        protected void SetDrawingFourthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = FourthRowAbsolutePositionX;
            StringLayout.Width = FourthRowWidth;
        }

        protected void SetDrawingFifthColumn()
        {
            // From the fifth column on, text is right-aligned so that amounts and dates line up on
            // the right edge of their column.
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = FifthRowAbsolutePositionX;
            StringLayout.Width = FifthRowWidth;
        }

        protected void SetDrawingSixthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = SixthRowAbsolutePositionX;
            StringLayout.Width = SixthRowWidth;
        }

        protected void SetDrawingSeventhColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = SeventhRowAbsolutePositionX;
            StringLayout.Width = SeventhRowWidth;
        }

        protected void SetDrawingEighthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = EightRowAbsolutePositionX;
            StringLayout.Width = EighthRowWidth;
        }

        protected void SetDrawingNinthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = NinthRowAbsolutePositionX;
            StringLayout.Width = NinthRowWidth;
        }

        protected void SetDrawingTenthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = TenthRowAbsolutePositionX;
            StringLayout.Width = TenthRowWidth;
        }

        protected void PrintCurrency(string currency)
        {
            // Moves X to 1.2 units past the right edge of the current box. It is meant to be
            // called right after a column setter and an amount draw, so that the symbol follows
            // the amount.
            StringLayout.X += StringLayout.Width + 1.2;
            var currencySymbolSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(currency, StringAppearance.Font);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            // The box shrinks to the symbol's width while Y and Height stay as the amount left
            // them.
            StringLayout.Width = currencySymbolSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(currency, StringAppearance, StringLayout);
        }

        protected string PrepareShortcutForInvoiceType(DocumentTypeEnum documentType)
        {
            // Maps each document type to the short code shown in the third column; storno invoices
            // and invoices after due date both get "F". Any other enum value throws, which stops
            // PrintReportData for the whole report.
            switch (documentType)
            {
                case DocumentTypeEnum.STORNO_INVOICE:
                    return "F";
                case DocumentTypeEnum.PRO_FORMA_INVOICE:
                    return "OD";
                case DocumentTypeEnum.INVOICE:
                    return "D";
                case DocumentTypeEnum.RECEIVABLE_INVOICE:
                    return "Ť";
                case DocumentTypeEnum.PAYABLE_INVOICE:
                    return "Z";
                case DocumentTypeEnum.INVOICE_AFTER_DUE_DATE:
                    return "F";
                default:
                    throw new ArgumentOutOfRangeException("documentType", documentType, null);
            }
        }

        protected double PrintReportData(double usedHeight)
        {
            StringAppearance.Font = FontRegular;
            // Sorting on Key != HomeCurrencyCode puts the home currency first, because false
            // orders before true; the other currencies then follow by code. For example, with home
            // EUR and codes USD, CZK, EUR, the order is EUR, CZK, USD. An empty document list
            // skips the loop and returns usedHeight unchanged.
            var groupedCurrency = ReportData.Documents.GroupBy(x => x.CurrencyCode).OrderBy(o => o.Key != HomeCurrencyCode).ThenBy(x => x.Key);
            foreach (var currency in groupedCurrency)
            {
                // Each group starts 10 units below the previous content, which after the first
                // group is the height returned by the previous recapitulation.
                StringLayout.Y = usedHeight + 10;
                // The home currency is labelled with its symbol, while any other currency is
                // labelled with its code.
                string currencySymbol = currency.Key == HomeCurrencyCode ? HomeCurrencySymbol : currency.Key;
                // Only the group's first document is consulted, and its flag then applies to the
                // whole group's recapitulation.
                bool isRecapitulationInHomeCurrency = !currency.First().IsDocumentInForeignCurrency;
                FontBold.Size = 9;
                StringAppearance.Font = FontBold;
                SetDrawingFirstColumn();
                string currencyTitle = GetLocalizedString("ReportOfDocumentsCurrencyTitle") + " " + currencySymbol;
                PdfSize textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(currencyTitle, FontRegular);
                StringLayout.Height = textSize.Height;
                // The width is widened to the full page so the currency title is not clipped to
                // the first column's 10% width.
                StringLayout.Width = PdfPage.Width;
                PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(currencyTitle, StringAppearance, StringLayout);
                StringLayout.Y += textSize.Height * LineHeight;

                foreach (var documentData in currency)
                {
                    // The font is reset on every row because the currency title and the
                    // recapitulation leave the bold font in StringAppearance.
                    StringAppearance.Font = FontRegular;
                    SetDrawingFirstColumn();
                    string date = documentData.Date.ToString("dd.MM.yyyy");
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(date, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(date, textSize);

                    SetDrawingSecondColumn();
                    string number = documentData.DocumentNumber;
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(number, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(number, textSize);

                    SetDrawingThirdColumn();
                    string type = PrepareShortcutForInvoiceType(documentData.DocumentType);
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(type, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(type, textSize);

                    SetDrawingFourthColumn();
                    // The customer name is wrapped to 5 units less than the column width, so its
                    // measured height can cover several lines.
                    string customer = BasicPdfRenderer.WrapString(documentData.CustomerName, StringAppearance.Font, StringLayout.Width - 5);
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(customer, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(customer, textSize);

                    SetDrawingFifthColumn();
                    string amountWithVat;
                    // Each amount column picks the home-currency or foreign-currency field per
                    // document. "N2" formats with the thread's current culture, two decimals and
                    // group separators, so 1234.5 becomes "1,234.50" under an English culture.
                    if (!documentData.IsDocumentInForeignCurrency)
                    {
                        amountWithVat = documentData.TotalPriceWithVatInHomeCurrency.ToString("N2");
                    }
                    else
                    {
                        amountWithVat = documentData.TotalPriceWithVatInForeignCurrency.ToString("N2");
                    }
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountWithVat, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(amountWithVat, textSize);

                    SetDrawingSixthColumn();
                    string vat;
                    if (!documentData.IsDocumentInForeignCurrency)
                    {
                        vat = documentData.TotalVatInHomeCurrency.ToString("N2");
                    }
                    else
                    {
                        vat = documentData.TotalVatInForeignCurrency.ToString("N2");
                    }
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(vat, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(vat, textSize);

                    SetDrawingSeventhColumn();
                    string amountToPay;
                    if (!documentData.IsDocumentInForeignCurrency)
                    {
                        amountToPay = documentData.AmountToPayInHomeCurrency.ToString("N2");
                    }
                    else
                    {
                        amountToPay = documentData.AmountToPayInForeignCurrency.ToString("N2");
                    }
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(amountToPay, textSize);

                    SetDrawingEighthColumn();
                    date = documentData.DateDue.ToString("dd.MM.yyyy");
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(date, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(date, textSize);

                    SetDrawingNinthColumn();
                    var status = GetPaymentStatusDescription(documentData);
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(status, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(status, textSize);

                    SetDrawingTenthColumn();
                    // The liquidation date is optional. When it is missing, the due-date text is
                    // measured in its place, so the row still gets a real height for the advance
                    // below, while null is what gets passed for drawing.
                    string liquidationDate = documentData.LiquidationDate != null ? ((DateTime)documentData.LiquidationDate).ToString("dd.MM.yyyy") : null;
                    textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(liquidationDate ?? date, StringAppearance.Font);
                    StringLayout.Height = textSize.Height;
                    DrawTextAndCheckPageOverflow(liquidationDate, textSize);

                    // The row advance uses the height measured for the last column, times
                    // LineHeight.
                    StringLayout.Y += textSize.Height * LineHeight;
                }
                // The recapitulation is kept whole: if its height does not fit below the rows,
                // drawing continues at the Y returned by AddPage.
                if (!ExistsSpaceOnPage(StringLayout.Y, GetRecapitulationHeight()))
                {
                    StringLayout.Y = AddPage();
                }
                AddLine(StringLayout.Y, AbsoluteSidePadding);
                // Leaves a 10-unit gap between the rule under the rows and the recapitulation.
                StringLayout.Y += 10;
                usedHeight = PrintRecapitulationByCurrency(StringLayout.Y, currency.ToList(), isRecapitulationInHomeCurrency, currencySymbol);
            }
            return usedHeight;
        }

        protected virtual string GetPaymentStatusDescription(ReportOfDocumentModel documentData)
        {
            // Virtual so a subclass can word the payment status differently; by default it uses
            // the enum's GetDescription text.
            return documentData.DocumentDemandPaymentStatus.GetDescription();
        }

        protected double PrintHeaderForReportData(double usedHeight)
        {
            // Size 8 set on the shared FontRegular also applies to the rows that follow, and the
            // middle vertical alignment persists until AddFooter switches it to top.
            FontRegular.Size = 8;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
            SetDrawingFirstColumn();
            string date = GetLocalizedString("ReportOfDoucmentDateTitle");
            StringLayout.Y = usedHeight;
            PdfSize textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(date, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(date, StringAppearance, StringLayout);
            SetDrawingSecondColumn();
            string number = GetLocalizedString("ReportOfDoucmentNumberTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(number, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(number, StringAppearance, StringLayout);
            SetDrawingThirdColumn();
            string type = GetLocalizedString("ReportOfDocumentInvoiceTypeTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(type, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(type, StringAppearance, StringLayout);
            SetDrawingFourthColumn();
            // The customer caption comes from the overridable CustomerTitle property rather than a
            // fixed key.
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(CustomerTitle, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(CustomerTitle, StringAppearance, StringLayout);
            SetDrawingFifthColumn();
            string totalPrice = GetLocalizedString("ReportOfDoucmentTotalPriceTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(totalPrice, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(totalPrice, StringAppearance, StringLayout);
            SetDrawingSixthColumn();
            string vat = GetLocalizedString("ReportOfDoucmentTotalVatTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(vat, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(vat, StringAppearance, StringLayout);
            SetDrawingSeventhColumn();
            string amountToPay = GetLocalizedString("ReportOfDoucmentAmountToPayTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(amountToPay, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(amountToPay, StringAppearance, StringLayout);
            SetDrawingEighthColumn();
            string dueDate = GetLocalizedString("ReportOfDoucmentDateDueTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(dueDate, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(dueDate, StringAppearance, StringLayout);
            SetDrawingNinthColumn();
            string status = GetLocalizedString("ReportOfDoucmentStateTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(status, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(status, StringAppearance, StringLayout);
            SetDrawingTenthColumn();
            string liquidationDateHeadline = GetLocalizedString("ReportOfDoucmentLiquidationDateTitle");
            textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(liquidationDateHeadline, FontRegular);
            StringLayout.Height = textSize.Height;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(liquidationDateHeadline, StringAppearance, StringLayout);

            // The rule spans between both side paddings, 3 units below the bottom of the last
            // caption drawn.
            PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, AbsoluteSidePadding, StringLayout.Y + textSize.Height + 3, PdfPage.Width - AbsoluteSidePadding, StringLayout.Y + textSize.Height + 3);
            // Returns the rule's Y so the first currency group can start just beneath it.
            return StringLayout.Y + textSize.Height + 3;
        }

        protected override bool ExistsSpaceOnPage(double usedHeight, double newContentHeight)
        {
            // The usable bottom is the page height minus AbsoluteTopPadding, the same Y where
            // AddFooter draws its rule, so content stops at the footer. With height 600 and
            // padding 40, used 530 plus new 30 fits (560 ≤ 560), but plus 31 does not.
            return usedHeight + newContentHeight <= PdfPage.Height - AbsoluteTopPadding;
        }

        /// <summary>
        /// Draws the rule and two text lines below the content area. It uses the font currently
        /// held by StringAppearance, while FontRegular is resized to 9 first.
        /// </summary>
        protected override double AddFooter()
        {
            FontRegular.Size = 9;
            AddFatLine(PdfPage.Height - AbsoluteTopPadding, AbsoluteSidePadding);
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSidePadding;
            // The footer text starts 3 units below the footer rule, inside the band that
            // ExistsSpaceOnPage keeps free.
            StringLayout.Y = PdfPage.Height - AbsoluteTopPadding + 3;
            string title = GetDocumentTypeTitle();
            PdfSize titleSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(title, StringAppearance.Font);
            StringLayout.Height = titleSize.Height;
            StringLayout.Width = titleSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(title, StringAppearance, StringLayout);
            // The second line is placed one line height below the first, using the first line's
            // measured height times LineHeight.
            StringLayout.Y += titleSize.Height * LineHeight;
            string stateTitle = GetLocalizedString("ReportOfDocumentsStateTitle");
            titleSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(stateTitle, StringAppearance.Font);
            StringLayout.Height = titleSize.Height;
            StringLayout.Width = titleSize.Width;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(stateTitle, StringAppearance, StringLayout);
            // Returns the padding value, not the Y reached by the footer text.
            return AbsoluteTopPadding;
        }

        protected double PrintRecapitulationByCurrencyTitle(double usedHeight, string currency)
        {
            // The heading uses the bold font at RecapitulationFontSize, and StringAppearance keeps
            // that font after the method returns.
            FontBold.Size = RecapitulationFontSize;
            StringAppearance.Font = FontBold;
            StringLayout.Y = usedHeight;
            SetDrawingFirstColumn();
            string currencyTitle = GetLocalizedString("ReportOfDocumentsCurrencyTitle") + " " + currency;
            PdfSize textSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(currencyTitle, StringAppearance.Font);
            StringLayout.Height = textSize.Height;
            StringLayout.Width = textSize.Width;
            // LineHeight is added here as a plain offset rather than a multiplier. For example,
            // with LineHeight 1.5 and a text height of 10, a heading starting at 100 is drawn at
            // 101.5.
            StringLayout.Y += LineHeight;
            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(currencyTitle, StringAppearance, StringLayout);
            // Returns the bottom of the heading, 111.5 in the example above, for the
            // recapitulation rows to start from.
            return StringLayout.Y + textSize.Height;
        }
    }
}
