/*
 * Renders a demand-for-payment report, with one section per customer. Each section has a customer
 * and supplier block, an email text, then one table per currency whose rows are grouped by demand
 * date and by order, a currency total, and finally register text and a stamp pinned near the page
 * bottom. Every helper shares the inherited StringLayout, StringAppearance and fonts, so each one
 * sets the size, alignment and box it needs before drawing. The Add* helpers take a start position
 * as a fraction of page height and return an absolute Y, which GenerateBody divides by page height
 * again before the next call. pageCount is reset to 1 for each customer after the first and
 * incremented on other page breaks, and it feeds the text drawn by AddPagination.
 */
using Velsara.Pdf.Components.CustomerAndSupplier;
using Velsara.Pdf.Components.Stamp;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model.DemandForPayments;
using System.Collections.Generic;
using System.Linq;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.PDF
{
    public class PdfDemandForPayments<TReportData> : PdfReportBase<TReportData>
        where TReportData : DemandForPaymentsReport
    {
        /// <summary>
        /// Left edges of the six table columns in points, recomputed from the page width in every
        /// InitPage call: 7%, 22%, 30%, 45%, 60% and 75% of the width.
        /// </summary>
        private double firstRowAbsolutePositionX;
        private double secondRowAbsolutePositionX;
        private double thirdRowAbsolutePositionX;
        private double fourthRowAbsolutePositionX;
        private double fifthRowAbsolutePositionX;
        private double sixthRowAbsolutePositionX;
        /// <summary>
        /// Every column box is 15% of page width. On a 600 pt wide page each is 90 pt, so the first
        /// spans 42 to 132 and the sixth spans 450 to 540.
        /// </summary>
        private double firstRowWidth;
        private double secondRowWidth;
        private double thirdRowWidth;
        private double fourthRowWidth;
        private double fifthRowWidth;
        private double sixthRowWidth;
        /// <summary>
        /// Starts at 1 for the first page. AddPage() adds one and AddPage(int) sets the value
        /// outright.
        /// </summary>
        private int pageCount = 1;

        public PdfDemandForPayments(TReportData reportData, Dictionary<string, object> context, LanguageTypeEnum language) : base(reportData, context, language)
        {
        }

        /// <summary>
        /// Inicializuje novou stránku
        /// </summary>
        protected override double InitPage()
        {
            // The base initialisation runs first, and its used height is returned unchanged after
            // the column geometry is set.
            var usedHeight = base.InitPage();

            // Positions are percentages of the current page width. For example, 75 * 0.01 * 600
            // gives 450 pt for the sixth column.
            sixthRowAbsolutePositionX = 75 * 0.01 * PdfPage.Width;
            fifthRowAbsolutePositionX = 60 * 0.01 * PdfPage.Width;
            fourthRowAbsolutePositionX = 45 * 0.01 * PdfPage.Width;
            thirdRowAbsolutePositionX = 30 * 0.01 * PdfPage.Width;
            secondRowAbsolutePositionX = 22 * 0.01 * PdfPage.Width;
            firstRowAbsolutePositionX = 7 * 0.01 * PdfPage.Width;

            firstRowWidth = 15 * 0.01 * PdfPage.Width;
            secondRowWidth = 15 * 0.01 * PdfPage.Width;
            thirdRowWidth = 15 * 0.01 * PdfPage.Width;
            fourthRowWidth = 15 * 0.01 * PdfPage.Width;
            fifthRowWidth = 15 * 0.01 * PdfPage.Width;
            sixthRowWidth = 15 * 0.01 * PdfPage.Width;

            // Content may reach down to 97% of the page height. AddRegisterInformationAndStamp
            // anchors the register text and the stamp box against this limit.
            LowerLimitForRenderingContent = 97 * 0.01 * PdfPage.Height;

            return usedHeight;
        }

        /// <summary>
        /// Metoda, ve které by měl být připravená model
        /// </summary>
        protected override void InitReportData()
        {
            // The report title comes from the localized resources for the language passed to the
            // constructor.
            ReportData.ReportName = GetLocalizedString("DemandForPaymentsReportName");
            // The register text is drawn by AddRegisterInformationAndStamp at the end of each
            // customer section instead, so the base rendering is switched off.
            ShowRegisterInformation = false;
        }

        /// <summary>
        /// Lays out every customer section in list order. Within a section, each step's absolute
        /// end Y becomes the next step's fractional start.
        /// </summary>
        protected override double GenerateBody(double usedHeight)
        {
            // One model instance is reused for all customers. The supplier is set once, and the
            // customer, bank account and section flag are overwritten on each pass.
            var customerAndSupplierModel = new CustomerAndSupplierModel()
            {
                SupplierModel = ReportData.SupplierModel
            };

            foreach (var customerModel in ReportData.DemandForPaymentsByCustomerList)
            {
                // A customer equal to the list's first element does not trigger a page break, so
                // the first section continues on the page the base output started.
                if (ReportData.DemandForPaymentsByCustomerList.First() != customerModel)
                {
                    // AddPage(1) restarts numbering, so every customer's pages count from 1.
                    usedHeight = AddPage(1);
                }

                customerAndSupplierModel.CustomerModel = customerModel.CustomerModel;
                customerAndSupplierModel.BankAccountModel = customerModel.BankAccount;
                customerAndSupplierModel.ShowDocumentNumbersSection = false;

                var partSummaryHeight = AddCustomerAndSupplierComponent(usedHeight, customerAndSupplierModel);

                // Converts the absolute Y back to a fraction of page height. For example, 300 pt
                // on a 1000 pt page becomes 0.3, and AddInformationText multiplies it back to 300.
                partSummaryHeight = AddInformationText(partSummaryHeight / PdfPage.Height);

                foreach (var demandForPaymentsWithCurrencyModel in customerModel.DemandForPaymentByCurrency)
                {
                    if (customerModel.DemandForPaymentByCurrency.First() != demandForPaymentsWithCurrencyModel)
                    {
                        // Each currency table after the first starts on a new page, and the page
                        // number keeps counting within the customer.
                        partSummaryHeight = AddPage();
                    }

                    partSummaryHeight = AddDemandForPaymentsDataHeader(partSummaryHeight / PdfPage.Height);

                    partSummaryHeight = AddDemandForPaymentsData(partSummaryHeight / PdfPage.Height, demandForPaymentsWithCurrencyModel);
                }

                // Register information and the stamp are drawn once per customer, after all of its
                // currency tables.
                AddRegisterInformationAndStamp(partSummaryHeight);
            }

            // Returns the height passed in, or the one from the last customer page break, rather
            // than the end of the last table.
            return usedHeight;
        }

        /// <summary>
        /// Draws the collective demand email text, wrapped between 7% margins on both sides,
        /// starting 6 pt below the given position.
        /// </summary>
        private double AddInformationText(double relativePositionY)
        {
            var usedHeight = relativePositionY;

            // Sets the shared regular font to 8 pt. Other methods change it to 7 or 10, so each
            // one sets the size before drawing.
            FontRegular.Size = 8;

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
            StringLayout.X = 7 * 0.01 * PdfPage.Width;
            // Converts the fraction to points and adds a 6 pt gap.
            StringLayout.Y = usedHeight * PdfPage.Height + 6;

            var supplierOfMailText = ReportData.CollectiveDemandEmailText;
            var supplierOfMailTextMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(supplierOfMailText, FontRegular);

            // The width is the page minus both margins. On a 600 pt page, X is 42 and the width is
            // 516.
            StringLayout.Width = PdfPage.Width - (2 * StringLayout.X);
            // The box height is only the measured height of the text. The wrapping draw call
            // handles any extra lines, and its return value is used for the end position.
            StringLayout.Height = supplierOfMailTextMeasure.Height;

            var supplierOfMailTextInfo = PdfPage.Graphics.DrawContentAndWrapIfNeeded(StringLayout, StringAppearance, supplierOfMailText);

            // Returns an absolute Y: the start, plus the value returned by the wrapping draw, plus
            // a 10 pt gap.
            return StringLayout.Y + supplierOfMailTextInfo + 10;
        }

        /// <summary>
        /// Draws the six localized column titles on one shared Y and underlines them. It returns
        /// the Y of that line, where the table rows begin.
        /// </summary>
        private double AddDemandForPaymentsDataHeader(double relativePositionY)
        {
            var usedHeight = relativePositionY * PdfPage.Height;
            FontRegular.Size = 8;

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            // Each title follows the same pattern: select the column box, reset Y to the shared
            // header line, set the height from the title's own measurement, then draw.
            SetDrawingFirstColumn();

            var numberTitle = GetLocalizedString("NumberTitle");
            StringLayout.Y = usedHeight;

            var headerNumberTitleMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(numberTitle, FontRegular);
            StringLayout.Height = headerNumberTitleMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(numberTitle, StringAppearance, StringLayout);

            SetDrawingSecondColumn();

            var variableSymbol = GetLocalizedString("VariableSymbolTitle");
            StringLayout.Y = usedHeight;

            var headerVariableSymbolMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(variableSymbol, FontRegular);
            StringLayout.Height = headerVariableSymbolMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(variableSymbol, StringAppearance, StringLayout);

            SetDrawingThirdColumn();

            var dateDue = GetLocalizedString("DateDue");
            StringLayout.Y = usedHeight;

            var headerDateDueMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(dateDue, FontRegular);
            StringLayout.Height = headerDateDueMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(dateDue, StringAppearance, StringLayout);

            SetDrawingFourthColumn();

            var pastDue = GetLocalizedString("PastDue");
            StringLayout.Y = usedHeight;

            var headerPastDueMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(pastDue, FontRegular);
            StringLayout.Height = headerPastDueMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(pastDue, StringAppearance, StringLayout);

            SetDrawingFifthColumn();

            var remindedAmount = GetLocalizedString("RemindedAmount");
            StringLayout.Y = usedHeight;

            var headerRemindedAmountMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(remindedAmount, FontRegular);
            StringLayout.Height = headerRemindedAmountMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(remindedAmount, StringAppearance, StringLayout);

            SetDrawingSixthColumn();

            var remainsToBePaid = GetLocalizedString("RemainsToBePaid");
            StringLayout.Y = usedHeight;

            var headerRemainsToBePaidMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(remainsToBePaid, FontRegular);
            StringLayout.Height = headerRemainsToBePaidMeasure.Height;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(remainsToBePaid, StringAppearance, StringLayout);

            // The underline runs from 5% to 95% of page width, 3 pt below the bottom of the sixth
            // title. Only that title's height is used, so a taller title in another column would
            // extend past the line.
            PdfPage.Graphics.DrawLine(
                PdfRendererConstants.LightBlackLine,
                5 * 0.01 * PdfPage.Width, StringLayout.Y + headerRemainsToBePaidMeasure.Height + 3,
                95 * 0.01 * PdfPage.Width, StringLayout.Y + headerRemainsToBePaidMeasure.Height + 3
            );

            return StringLayout.Y + headerRemainsToBePaidMeasure.Height + 3;

        }

        /// <summary>
        /// Draws one currency table. Demands are grouped by demand date, then by order, and each
        /// demand gets one six-cell row. A separator line and the currency total follow the rows.
        /// </summary>
        private double AddDemandForPaymentsData(double relativePositionY, DemandForPaymentsWithCurrencyModel demandForPaymentses)
        {
            // Rows start 3 pt below the header underline.
            var usedHeight = relativePositionY * PdfPage.Height + 3;

            // GroupBy keeps the order in which each date first appears and does not sort. Demands
            // with the same date are collected into one group even if they are not adjacent.
            var demandsForPaymentsByDates = demandForPaymentses.DemandsForPayments
                                                               .GroupBy(x => x.DemandForPaymentDate)
                                                               .ToList();

            StringLayout.Y = usedHeight;

            foreach (var demandForPaymentsByDate in demandsForPaymentsByDates)
            {
                var firstColumnDemandForPaymentByDateTitle = GetLocalizedString("DemandForPaymentByDateTitle");
                // The localized date title is a format string, and the date is inserted as
                // day.month.year with two-digit day and month.
                firstColumnDemandForPaymentByDateTitle = string.Format(firstColumnDemandForPaymentByDateTitle, demandForPaymentsByDate.Key.ToString("dd.MM.yyyy"));
                StringAppearance.Font = FontBold;
                StringAppearance.Font.Size = 8;

                SetDrawingFirstColumn();

                var firstColumnDemandForPaymentByDateTitleMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(firstColumnDemandForPaymentByDateTitle, StringAppearance.Font);

                StringLayout.Height = firstColumnDemandForPaymentByDateTitleMeasure.Height;
                // Unlike the other cells, this box takes the measured text width instead of the
                // 15% column width, so a long date title is not confined to the first column.
                StringLayout.Width = firstColumnDemandForPaymentByDateTitleMeasure.Width;

                DrawTextAndCheckPageOverflow(firstColumnDemandForPaymentByDateTitle, firstColumnDemandForPaymentByDateTitleMeasure);
                // Y moves down by 1.3 line heights. A 10 pt tall title advances Y by 13 pt.
                StringLayout.Y += firstColumnDemandForPaymentByDateTitleMeasure.Height * 1.3;
                // Within one date, demands are grouped again by Order. Each order title is drawn
                // in bold, followed by that order's rows.
                foreach (var demandForPayments in demandForPaymentsByDate.GroupBy(d => d.Order))
                {
                    var firstColumnDemandForPaymentOrderTitle = GetLocalizedString("OrderDemandForPaymentTitle");
                    firstColumnDemandForPaymentOrderTitle = string.Format(firstColumnDemandForPaymentOrderTitle, demandForPayments.Key);
                    StringAppearance.Font = FontBold;
                    StringAppearance.Font.Size = 8;

                    SetDrawingFirstColumn();

                    var firstColumnDemandForPaymentOrderTitleMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(firstColumnDemandForPaymentOrderTitle, StringAppearance.Font);
                    StringLayout.Height = firstColumnDemandForPaymentOrderTitleMeasure.Height;

                    DrawTextAndCheckPageOverflow(firstColumnDemandForPaymentOrderTitle, firstColumnDemandForPaymentOrderTitleMeasure);
                    StringLayout.Y += firstColumnDemandForPaymentOrderTitleMeasure.Height * 1.3;

                    // All six cells of a row share the same Y, and Y advances only after the sixth
                    // cell, using that cell's measured height.
                    foreach (var demandForPayment in demandForPayments)
                    {
                        StringAppearance.Font = FontRegular;
                        StringAppearance.Font.Size = 8;

                        SetDrawingFirstColumn();

                        var demandForPaymentNumber = demandForPayment.DocumentNumber;

                        var demandForPaymentNumberMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentNumber, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentNumberMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentNumber, demandForPaymentNumberMeasure);

                        SetDrawingSecondColumn();

                        var demandForPaymentVariableSymbol = demandForPayment.VarSym;
                        var demandForPaymentVariableSymbolMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentVariableSymbol, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentVariableSymbolMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentVariableSymbol, demandForPaymentVariableSymbolMeasure);

                        SetDrawingThirdColumn();

                        var demandForPaymentDueDate = demandForPayment.DateDue.ToString("dd.MM.yyyy");
                        var demandForPaymentDueDateMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentDueDate, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentDueDateMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentDueDate, demandForPaymentDueDateMeasure);

                        SetDrawingFourthColumn();

                        // The count of days past due is printed as a plain integer with no unit.
                        var demandForPaymentNumberOfDatesAfterDue = demandForPayment.NumberOfDatesAfterDue.ToString();
                        var demandForPaymentNumberOfDatesAfterDueMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentNumberOfDatesAfterDue, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentNumberOfDatesAfterDueMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentNumberOfDatesAfterDue, demandForPaymentNumberOfDatesAfterDueMeasure);

                        SetDrawingFifthColumn();

                        // N2 gives two decimals with group separators in the current culture. In
                        // en-US, 1234.5 becomes 1,234.50.
                        var demandForPaymentAmountInDocumentCurrency = demandForPayment.DemandForPaymentAmountInDocumentCurrency.ToString("N2");
                        var demandForPaymentAmountInDocumentCurrencyMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentAmountInDocumentCurrency, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentAmountInDocumentCurrencyMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentAmountInDocumentCurrency, demandForPaymentAmountInDocumentCurrencyMeasure);

                        SetDrawingSixthColumn();

                        var demandForPaymentAmountToPay = demandForPayment.AmountToPay.ToString("N2");
                        var demandForPaymentAmountToPayMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentAmountToPay, StringAppearance.Font);

                        StringLayout.Height = demandForPaymentAmountToPayMeasure.Height;

                        DrawTextAndCheckPageOverflow(demandForPaymentAmountToPay, demandForPaymentAmountToPayMeasure);


                        StringLayout.Y += demandForPaymentAmountToPayMeasure.Height * 1.3;

                        // Adds 3 pt of extra space after the last row of each order group. Last()
                        // walks the group again on every row.
                        if (demandForPayment == demandForPayments.Last())
                        {
                            StringLayout.Y += 3;
                        }
                    }
                }
            }

            // The separator sits 1 pt below the final row position and spans 5% to 95% of page
            // width.
            PdfPage.Graphics.DrawLine(
                PdfRendererConstants.LightBlackLine,
                5 * 0.01 * PdfPage.Width, StringLayout.Y + 1,
                95 * 0.01 * PdfPage.Width, StringLayout.Y + 1);

            // The total label and amount go in the fifth and sixth columns, 3 pt below the
            // separator.
            SetDrawingFifthColumn();

            StringLayout.Y += 3;

            // The font here is always regular at 8 pt. A date group exists only if it holds
            // demands, so the row loop runs last. With no demands at all, the header's setting
            // still applies.
            var demandForPaymentSumToalAmountFifthColumn = string.Format(GetLocalizedString("DemandForPaymentSumToalAmountTitle"), demandForPaymentses.CurrencyCode);
            var demandForPaymentSumToalAmountFifthColumnMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentSumToalAmountFifthColumn, StringAppearance.Font);

            StringLayout.Height = demandForPaymentSumToalAmountFifthColumnMeasure.Height;

            DrawTextAndCheckPageOverflow(demandForPaymentSumToalAmountFifthColumn, demandForPaymentSumToalAmountFifthColumnMeasure);

            SetDrawingSixthColumn();

            // The total is taken from the model, not summed from the drawn rows.
            var demandForPaymentSumToalAmountSixthColumn = string.Format(demandForPaymentses.TotalAmount.ToString("N2"));
            var demandForPaymentSumToalAmountSixthColumnMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(demandForPaymentSumToalAmountSixthColumn, StringAppearance.Font);

            StringLayout.Height = demandForPaymentSumToalAmountSixthColumnMeasure.Height;

            DrawTextAndCheckPageOverflow(demandForPaymentSumToalAmountSixthColumn, demandForPaymentSumToalAmountSixthColumnMeasure);

            // Returns the top Y of the total row plus 10 pt. The caller uses this as the start of
            // the register block or of the next table.
            return StringLayout.Y + 10;

        }

        /// <summary>
        /// Pins the register text to the bottom content limit and lets the stamp use the space
        /// above it. It breaks the page first if the given position leaves too little room.
        /// </summary>
        private void AddRegisterInformationAndStamp(double usedHeight)
        {
            FontRegular.Size = 7;
            var registerInformationMeasure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(ReportData.RegisterInformation, FontRegular);

            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;

            StringLayout.Y = usedHeight;
            // Register text height is computed by the base helper. The text measured above
            // supplies only the drawing box.
            var registerInformationHeight = CalculateRegisterInformationHeight();

            var model = new StampModel()
            {
                StampImage = ReportData.SupplierModel.Stamp
            };

            var stampComponent = new StampComponent();
            // The stamp may be as tall as the content limit minus the register block and a 10 pt
            // gap. With a 1000 pt page (limit 970) and a 30 pt register block, that is 930 pt.
            var stampHeight = LowerLimitForRenderingContent - registerInformationHeight - 10;
            var stampWidth = 91 * PdfPage.Width * 0.01;

            stampComponent.Init(this, stampWidth, stampHeight, model);

            var stampComponentHeight = stampComponent.CalculateHeight();

            // The space check uses the stamp's calculated height, not the maximum box, plus the
            // register height and the 10 pt gap.
            if (!ExistsSpaceOnPage(usedHeight, registerInformationHeight + stampComponentHeight + 10))
            {
                // AddPage() here increments pageCount, so the register page continues the
                // customer's numbering.
                usedHeight = AddPage();
                StringLayout.Y = usedHeight;
            }

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            StringLayout.Height = registerInformationMeasure.Height;
            StringLayout.Width = registerInformationMeasure.Width;
            StringLayout.X = 7 * 0.01 * PdfPage.Width;
            // The Y is taken from the lower limit, not from usedHeight, so the register text
            // always sits at the bottom of the current page.
            StringLayout.Y = LowerLimitForRenderingContent - registerInformationHeight;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(ReportData.RegisterInformation, StringAppearance, StringLayout);

            stampComponent.PrintComponent();
        }

        /// <summary>
        /// The first two columns are left aligned, and the third to sixth (due date, days past due
        /// and both amounts) are right aligned within their 15% boxes.
        /// </summary>
        private void SetDrawingFirstColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = firstRowAbsolutePositionX;
            StringLayout.Width = firstRowWidth;
        }

        private void SetDrawingSecondColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = secondRowAbsolutePositionX;
            StringLayout.Width = secondRowWidth;
        }

        private void SetDrawingThirdColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = thirdRowAbsolutePositionX;
            StringLayout.Width = thirdRowWidth;
        }

        private void SetDrawingFourthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = fourthRowAbsolutePositionX;
            StringLayout.Width = fourthRowWidth;
        }

        private void SetDrawingFifthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = fifthRowAbsolutePositionX;
            StringLayout.Width = fifthRowWidth;
        }

        private void SetDrawingSixthColumn()
        {
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.X = sixthRowAbsolutePositionX;
            StringLayout.Width = sixthRowWidth;
        }

        /// <summary>
        /// Places the shared customer and supplier component 5% of page width from the left at the
        /// given height. The component's print result is returned, and GenerateBody treats it as an
        /// absolute Y.
        /// </summary>
        protected double AddCustomerAndSupplierComponent(double usedHeightOfPage, CustomerAndSupplierModel customerAndSupplierModel)
        {
            var customerAndSupplierComponent = new CustomerAndSupplierComponent();
            customerAndSupplierComponent.Init(this, 5 * 0.01 * PdfPage.Width, usedHeightOfPage, customerAndSupplierModel);

            return customerAndSupplierComponent.PrintComponent();
        }

        protected override void AddPagination()
        {
            // Sets the shared regular font to 10 pt, and it stays that size until another method
            // sets its own.
            FontRegular.Size = 10;

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            // Right aligned in a box from the left margin to 93% of the page; the Y relies on
            // StringLayout still holding the last drawn box when pagination runs.
            StringLayout.X = PdfPage.Width * 0.07f;
            // Moves down by the font size (10 pt) from wherever the last drawn box left Y.
            StringLayout.Y += FontRegular.Size;
            StringLayout.Height = FontRegular.Size;
            // The width is 0.93W minus 0.07W, giving 0.86W, so right-aligned text ends at 93% of
            // page width. On a 600 pt page that is 558 pt.
            StringLayout.Width = (0.93 * PdfPage.Width) - StringLayout.X;


            var stringPage = GetLocalizedString("PageLabel");
            var documentNumberLabel = GetLocalizedString("DocumentLabelPaging");

            // The document number and its label are appended only when the number is not blank.
            // Otherwise only the page label and the page count are shown.
            var paginationText = !string.IsNullOrWhiteSpace(ReportData.DocumentNumber)
                ? string.Format("{0} {1} {2} {3}", stringPage, pageCount, documentNumberLabel, ReportData.DocumentNumber)
                : string.Format("{0} {1}", stringPage, pageCount);

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(paginationText, StringAppearance, StringLayout);

        }

        /// <summary>
        /// Ordinary page breaks continue the count. For example, after AddPage(1) the next
        /// AddPage() makes it 2.
        /// </summary>
        protected override double AddPage()
        {
            pageCount += 1;
            return base.AddPage();
        }

        /// <summary>
        /// Sets the page number directly instead of incrementing it. GenerateBody passes 1 so each
        /// new customer restarts at page 1.
        /// </summary>
        private double AddPage(int pageOrder)
        {
            pageCount = pageOrder;
            return base.AddPage();
        }


    }
}
