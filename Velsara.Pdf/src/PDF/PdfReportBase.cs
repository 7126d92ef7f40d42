/*
 * Lays out the common frame of a report and hands the remaining space to a subclass body. The
 * constructor stores the report data and computes the lowest Y for content. It then draws the
 * first page through InitPage and calls GenerateBody. InitPage draws the headline, a bordered
 * frame ending at 95% of the page height, the footer with pagination once more than one page
 * exists, and, when enabled, the register text just above the frame bottom. Drawing shares one
 * StringLayout and StringAppearance, so DrawTextAndCheckPageOverflow saves and restores them
 * around a page break.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Models;
using Velsara.Pdf.Components.HeadLine;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model;
using Velsara.Pdf.Resources;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract class PdfReportBase<TReportData> : PdfSet where TReportData : Model.ReportBase
    {
        #region fields

        protected TReportData ReportData;

        /// <summary>
        /// Fraction of the page height where the frame ends and the footer begins.
        /// </summary>
        protected const double LowerLimit = 0.95;

        #endregion

        #region Properties

        /// <summary>
        /// Implemented by each concrete report to draw its content; it receives the Y just below
        /// the frame top where content may begin.
        /// </summary>
        protected abstract double GenerateBody(double usedHeight);
        /// <summary>
        /// Read by InitPage on each page layout; InitReportData sets it true, so an override of
        /// InitReportData can turn it off before the first page is drawn.
        /// </summary>
        protected bool ShowRegisterInformation { get; set; }
        /// <summary>
        /// Lowest Y for body content: the frame bottom minus the register text height. With page
        /// height 842 and register text measuring 10 high, it is 799.9 - 13 = 786.9.
        /// </summary>
        protected double LowerLimitForRenderingContent { get; set; }
        #endregion

        #region Ctor

        public PdfReportBase(TReportData reportData, Dictionary<string, object> context, Constants.LanguageTypeEnum language)
            : base(context, language)
        {
            this.ReportData = reportData;
            this.PdfCultureInfo = this.ReportData.CultureInfo;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;

            // ReportData is assigned first, and InitReportData runs before InitDocument, because
            // the register height, the content limit and ShowRegisterInformation must exist before
            // the first page is drawn.
            InitReportData();
            InitDocument();
        }

        #endregion

        protected virtual void InitReportData()
        {
            this.ShowRegisterInformation = true;
            this.LowerLimitForRenderingContent = (this.PdfPage.Height * LowerLimit) - this.CalculateRegisterInformationHeight();
        }


        protected virtual void InitDocument()
        {
            var usedHeight = InitPage();
            GenerateBody(usedHeight);
        }

        protected virtual double InitPage()
        {
            base.InitPage();

            // The headline band is 3.3% of the page height, about 27.79 on a page 842 high, and
            // the frame top is drawn at that Y.
            var usedHeightOfPage = PdfPage.Height * 0.033f;

            AddHeadline(usedHeightOfPage);

            double bottomPoint = AddLayout(usedHeightOfPage);

            AddFooterInformation(bottomPoint);
            if (ShowRegisterInformation)
            {
                AddRegisterInformation(bottomPoint);
            }

            // Content starts 3 units below the frame top, e.g. 27.79 + 3 = 30.79.
            return usedHeightOfPage + 3;
        }

        protected virtual double AddPage()
        {
            return InitPage();
        }
        private double AddHeadline(double usedHeightOfPage)
        {
            var headlineModel = new HeadLineModel
            {
                CompanyName = ReportData.CompanyName,
                ReportNameWithNumber = $"{ReportData.ReportName} {ReportData.DocumentNumber}"
            };

            var component = new HeadLineComponent();
            component.Init(this, PdfPage.Width * 0.05f, usedHeightOfPage, headlineModel);

            // Y grows downward in this layout, so subtracting the calculated height raises the
            // headline's start by its own height.
            component.AbsoluteStartPointY = component.AbsoluteStartPointY - component.CalculateHeight();
            var newUsedHeight = component.PrintComponent();

            return newUsedHeight;
        }
        private double AddLayout(double usedHeight)
        {
            // The frame spans 5% to 95% of the width and reaches down to 95% of the page height;
            // with height 842 and usedHeight 27.79 it is 772.11 high.
            var heightOfMainContainer = (PdfPage.Height * LowerLimit) - usedHeight;

            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, PdfPage.Width * 0.05f, usedHeight, PdfPage.Width * 0.9f, heightOfMainContainer);

            return LowerLimit * PdfPage.Height;
        }
        private void AddFooterInformation(double bottomPoint)
        {
            FontRegular.Size = 7;

            var createdInString = $"{GetLocalizedString("FooterCreatedInLabel")} {PdfStrings.WebAddress}";
            var createdSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(createdInString, FontRegular);
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;

            // Footer text starts 3 units below the frame bottom; AddPagination reads this Y back
            // from StringLayout to place its own line below it.
            double currentY = bottomPoint + 3;

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = createdSize.Height;
            StringLayout.Width = createdSize.Width;
            StringLayout.X = PdfPage.Width * 0.07f;
            StringLayout.Y = currentY;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(createdInString, StringAppearance, StringLayout);

            // The right label box runs from 69% to 93% of the width and is right aligned, so it
            // ends at the same 93% edge as the pagination text.
            StringLayout.X = PdfPage.Width * 0.69;
            createdSize = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(GetLocalizedString("FooterPHLabel"), FontRegular);
            StringLayout.Height = createdSize.Height;
            StringLayout.Width = PdfPage.Width * 0.24f;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(GetLocalizedString("FooterPHLabel"), StringAppearance, StringLayout);

            AddPagination();
        }
        protected virtual void AddPagination()
        {
            // Nothing is drawn while the document holds a single page, so a one-page report shows
            // no page number.
            if (PdfFixedDocument.Pages.Count > 1)
            {
                FontRegular.Size = 10;
                StringAppearance.Font = FontRegular;
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
                // Right aligned in a box from the left margin to 93% of the page, one font size
                // lower than the footer text.
                StringLayout.X = PdfPage.Width * 0.07f;
                StringLayout.Y = StringLayout.Y + FontRegular.Size;
                StringLayout.Height = FontRegular.Size;
                StringLayout.Width = PdfPage.Width * 0.93f - StringLayout.X;

                string pageText = GetLocalizedString("PageLabel");
                string ofText = GetLocalizedString("DocumentLabelPaging");

                // Without a document number only the page label and count are shown; with 2 pages
                // and number A12 it reads the page label, 2, the paging label and A12.
                string paginationTextFormated = !string.IsNullOrWhiteSpace(ReportData.DocumentNumber) ? string.Format("{0} {1} {2} {3}", pageText, PdfFixedDocument.Pages.Count, ofText, ReportData.DocumentNumber) : string.Format("{0} {1}", pageText, PdfFixedDocument.Pages.Count);

                PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(paginationTextFormated, StringAppearance, StringLayout);
            }
        }
        protected void AddRegisterInformation(double bottomPointY)
        {
            FontRegular.Size = 7;
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(ReportData.RegisterInformation, this.FontRegular);
            // The text is placed one register line height above the frame bottom, the same amount
            // InitReportData subtracts from the content limit.
            var newYPosition = bottomPointY - this.CalculateRegisterInformationHeight();

            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;

            StringLayout.X = PdfPage.Width * 0.07f;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
            StringLayout.Height = size.Height;
            StringLayout.Width = PdfPage.Width - (2 * StringLayout.X);

            // When the single-line width exceeds the box between the 7% margins, the text moves up
            // by one more line height so that the wrapped second line still ends above the frame
            // bottom.
            if(size.Width > StringLayout.Width)
            {
                newYPosition -= CalculateRegisterInformationHeight();
            }

            StringLayout.Y = newYPosition;

            PdfPage.Graphics.DrawContentAndWrapIfNeeded(this.StringLayout, this.StringAppearance, ReportData.RegisterInformation);
        }
        protected double CalculateRegisterInformationHeight()
        {
            // Empty or whitespace register text reserves no space, so the content limit falls
            // exactly at the frame bottom.
            if(string.IsNullOrWhiteSpace(ReportData.RegisterInformation))
            {
                return 0;
            }
            // A separate font object is sized to 7 and measured, so the shared FontRegular keeps
            // its current size.
            PdfUnicodeTrueTypeFont boldFont = new PdfUnicodeTrueTypeFont(FontRegular);
            boldFont.Size = 7;
            PdfUnicodeTrueTypeFont font = boldFont;
            var size = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(ReportData.RegisterInformation, font);
            // The measured height gets 30% extra spacing: text measuring 10 high reserves 13.
            return size.Height * 1.3;
        }
        protected void DrawTextAndCheckPageOverflow(string text, PdfSize textDimension)
        {
            if (!ExistsSpaceOnPage(StringLayout.Y, textDimension.Height))
            {
                var originalX = StringLayout.X;
                // InitPage changes the shared font, X, size and alignment through the footer drawing, so
                // they are saved here and restored after the page is added.
                var originalFontSettings = new PdfUnicodeTrueTypeFont((PdfUnicodeTrueTypeFont)StringAppearance.Font, StringAppearance.Font.Size);
                var originalAlignment = StringLayout.HorizontalAlign;
                var originalVerticalAlignment = StringLayout.VerticalAlign;
                var originalWidth = StringLayout.Width;
                var originalHeight = StringLayout.Height;

                StringLayout.Y = AddPage();
                StringLayout.X = originalX;
                StringAppearance.Font = originalFontSettings;
                StringLayout.HorizontalAlign = originalAlignment;
                StringLayout.VerticalAlign = originalVerticalAlignment;
                StringLayout.Width = originalWidth;
                StringLayout.Height = originalHeight;
            }

            PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(text, StringAppearance, StringLayout);
        }
        /// <summary>
        /// The comparison is strictly less than, so content that would end exactly at the limit
        /// counts as not fitting. With limit 786.9, Y 770 and height 16.9, a new page is started.
        /// </summary>
        protected bool ExistsSpaceOnPage(double usedHeight, double newContentHeight) => (usedHeight + newContentHeight) < LowerLimitForRenderingContent;
    }
}
