/*
 * Renders a Czech-language report of documents with items not yet invoiced, grouped by business
 * partner. GenerateContent walks the partners, and each partner gets a framed section with a
 * "Company" header. Inside that frame, each document gets a first row (number, date, text), a
 * column headline, and one row per item with quantity, invoiced, remaining and unit. Every method
 * takes the running vertical position (usedHeight) and returns the new one, while StringLayout,
 * StringAppearance and rectangleStartY are shared, so each step sets the layout fields it needs
 * before drawing. When a block would not fit above the footer, the open frame is closed on the
 * current page, a new page is added, and the frame restarts at its top.
 */
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model.NonInvoicedItems;
using System.Collections.Generic;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Represents a non invoiced items report.
    /// </summary>
    public abstract class PdfNonInvoicedItems :
        PdfReportLayoutBase<NonInvoicedItemsData>
    {
        /// <summary>
        /// This is the horizontal offset of the second column (partner name, document number, item
        /// name) from AbsoluteSideContentPadding.
        /// </summary>
        private const int SecondRowPaddingLeft = 50;

        /// <summary>
        /// Holds the top of the frame rectangle around the current partner section. It is set when
        /// a partner starts and reset to the new page's top after each page break, so a section
        /// spanning pages is framed by one rectangle per page.
        /// </summary>
        private double rectangleStartY;

        /// <summary>
        /// A custom numeric format with literal spaces between digit groups that shows at least two
        /// and at most four decimals. For example, 2.5 prints as 2.50 and 1.23456 as 1.2346, using
        /// the current culture's decimal separator.
        /// </summary>
        private const string TwoOrFourDecimalPlacesNumberFormat = "{0:### ### ##0.00##}";

        /// <summary>
        /// This is the fraction (about 0.3) of a measured text height that is used as vertical
        /// spacing before rows and sections.
        /// </summary>
        private double LineHeightMargin
        {
            get
            {
                return 0.30000000000000004;
            }
        }


        /// <summary>
        /// The language is fixed to Czech, and the base receives CreatedInLabel from the data. data
        /// must not be null, because it is dereferenced in the base call.
        /// </summary>
        protected PdfNonInvoicedItems(
            NonInvoicedItemsData data,
            Dictionary<string, object> context)
            : base(
                data,
                context,
                data.CreatedInLabel,
                LanguageTypeEnum.Czech)
        { }

        /// <summary>
        /// When there are no partners, the input height is returned unchanged. Before each partner,
        /// the method checks for 67 units of room and starts a new page if there is not enough.
        /// Each partner section returns the height below it, and that height feeds the next
        /// iteration.
        /// </summary>
        protected override double GenerateContent(double usedHeightOfPage)
        {
            if (this.ReportData.NonInvoicedDocumentsOfBusinessPartners == null)
            {
                return usedHeightOfPage;
            }

            foreach (var nonInvoicedDocumentsOfBusinessPartner in this.ReportData.NonInvoicedDocumentsOfBusinessPartners)
            {
                if (!ExistsSpaceOnPage(usedHeightOfPage, 67))
                {
                    usedHeightOfPage = AddPage();
                }

                usedHeightOfPage = this.AddSectionBusinessPartnerWithDocuments(usedHeightOfPage, nonInvoicedDocumentsOfBusinessPartner);
            }

            return usedHeightOfPage;
        }


        /// <summary>
        /// As a side effect, this sets the shared FontRegular to size 9. It then returns the footer
        /// label's height in that font plus a thick line. Because ExistsSpaceOnPage calls this on
        /// every check, each space check also leaves FontRegular at size 9.
        /// </summary>
        protected override double GetFooterHeight()
        {
            this.FontRegular.Size = 9;
            return PdfTextEngine.MeasureString(
                this.GetLocalizedString("FooterPHLabel"),
                this.FontRegular).Height
                + this.GetFatLineHeight();
        }


        /// <summary>
        /// Returns true when the new content would end at or above the footer's top. For example, a
        /// page height of 842, top padding of 40 and footer of 30 give a limit of 772. Then
        /// usedHeight 720 plus 45 fits (765), while 720 plus 67 (787) does not.
        /// </summary>
        protected override bool ExistsSpaceOnPage(
            double usedHeight,
            double newContentHeight)
        {
            return (usedHeight + newContentHeight <= (this.PdfPage.Height - this.AbsoluteTopPadding - this.GetFooterHeight()));
        }


        /// <summary>
        /// Draws one partner section and returns the height below it. It opens the frame at
        /// rectangleStartY, writes the header row and a separator line, and hands usedHeight to
        /// AddSectionDocument for each document; that method may break pages and restart the frame.
        /// It then closes the frame one extra line below the last document. NonInvoicedDocuments
        /// must not be null, because foreach dereferences it.
        /// </summary>
        protected double AddSectionBusinessPartnerWithDocuments(
            double usedHeight,
            NonInvoicedDocumentsOfBusinessPartner nonInvoicedDocumentsOfBusinessPartner)
        {
            PdfSize textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("Company")),
                this.FontBold);
            // A gap of 0.3 of the bold line height is added first, and rectangleStartY is taken
            // after this gap, so the frame top sits just above the header.
            usedHeight += textSize.Height * LineHeightMargin;
            this.rectangleStartY = usedHeight;
            this.StringAppearance.Font = this.FontBold;
            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            #region Headline
            this.StringLayout.X = this.AbsoluteSideContentPadding;
            // The header text sits 2 units below the frame top, and the partner name drawn next
            // reuses this Y, so both share one row.
            this.StringLayout.Y = usedHeight + 2;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Company")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Headline

            #region Business Partners Name or business partners key or empty string.

            string partnerNamePartSection = nonInvoicedDocumentsOfBusinessPartner.BusinessPartnerName.IsNullOrWhiteSpace() ? string.Empty : nonInvoicedDocumentsOfBusinessPartner.BusinessPartnerName;
            // The layout size comes from this measurement of the full name in the bold font. It is
            // taken before ShortenText limits the text to 500 units.
            PdfSize partnerNamePartSection_TextSize = PdfTextEngine.MeasureString(partnerNamePartSection, this.FontBold);

            //Cut partner name part.
            partnerNamePartSection = this.BasicPdfRenderer.ShortenText(
                partnerNamePartSection,
                500,
                this.FontBold,
                out _);

            this.StringAppearance.Font = this.FontRegular;
            // The name starts SecondRowPaddingLeft (50) to the right of the header. For example,
            // with a content padding of 30 the name starts at 80.
            this.StringLayout.X = this.AbsoluteSideContentPadding + SecondRowPaddingLeft;
            this.StringLayout.Width = partnerNamePartSection_TextSize.Width;
            this.StringLayout.Height = partnerNamePartSection_TextSize.Height;

            this.PdfPage.Graphics.DrawString(
                partnerNamePartSection,
                this.StringAppearance,
                this.StringLayout);
            #endregion Business Partners Name or business partners key or empty string.

            // The separator spans the full width between the side paddings, at the header height
            // plus 5 units below the frame top.
            this.PdfPage.Graphics.DrawLine(
                PdfRendererConstants.LightBlackLine,
                this.AbsoluteSidePadding,
                this.rectangleStartY + textSize.Height + 5,
                this.PdfPage.Width - this.AbsoluteSidePadding,
                this.rectangleStartY + textSize.Height + 5);
            // Only 2 units are added here, because each document adds its own top spacing before
            // its first row.
            usedHeight += 2;

            foreach (var nonInvoicedDocument in nonInvoicedDocumentsOfBusinessPartner.NonInvoicedDocuments)
            {
                usedHeight = AddSectionDocument(
                    usedHeight,
                    nonInvoicedDocument);
            }

            // One empty line of padding is added under the last document before the frame is
            // closed.
            double emptyStringHeight = textSize.Height;
            usedHeight += emptyStringHeight;
            // Closes the frame for the part of this section on the current page. If documents
            // caused page breaks, rectangleStartY already points at the latest page's top.
            this.PdfPage.Graphics.DrawRectangle(
                PdfRendererConstants.LightBlackLine,
                this.AbsoluteSidePadding,
                this.rectangleStartY,
                this.PdfPage.Width - (2 * this.AbsoluteSidePadding),
                (usedHeight - this.rectangleStartY));

            usedHeight += 2;
            // Leaves 2 + line height + 3 units of gap before the next partner section.
            return usedHeight + textSize.Height + 3;
        }

        private double AddSectionDocument(
            double usedHeight,
            NonInvoicedDocument nonInvoicedDocument)
        {

            // A document block needs 45 units. If that does not fit, the frame drawn so far is
            // closed down to usedHeight on this page, and the new page's frame starts at the top
            // that AddPage returns.
            if (!this.ExistsSpaceOnPage(usedHeight, 45))
            {
                this.PdfPage.Graphics.DrawRectangle(
                    PdfRendererConstants.LightBlackLine,
                    this.AbsoluteSidePadding,
                    this.rectangleStartY,
                    this.PdfPage.Width - (2 * this.AbsoluteSidePadding),
                    (usedHeight - this.rectangleStartY));
                usedHeight = this.AddPage();
                this.rectangleStartY = usedHeight;
            }

            #region FirstRow
            PdfSize textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("Document")),
                this.FontBold);
            // The gap above the document row is 0.6 of the bold line height plus 12 units.
            usedHeight += textSize.Height * LineHeightMargin * 2 + 12;
            this.StringAppearance.Font = this.FontBold;
            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            this.StringLayout.X = this.AbsoluteSideContentPadding;
            // Every part of this row shares this Y; from here on only X and size change.
            this.StringLayout.Y = usedHeight;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Document")),
                this.StringAppearance,
                this.StringLayout);

            #region Document number
            PdfSize valueTextSize = PdfTextEngine.MeasureString(
               string.Format("{0}", nonInvoicedDocument.DocumentNumber),
               this.FontRegular);
            this.StringAppearance.Font = this.FontRegular;
            this.StringLayout.X = this.AbsoluteSideContentPadding + SecondRowPaddingLeft;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;
            this.PdfPage.Graphics.DrawString(
               string.Format("{0}", nonInvoicedDocument.DocumentNumber),
               this.StringAppearance,
               this.StringLayout);
            #endregion Document number


            textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("Date")),
                this.FontBold);
            // The Date label starts 20 units after the end of the document number. For example, a
            // number 60 wide puts it at content padding + 50 + 60 + 20, that is padding + 130.
            double issueDateStartX = this.AbsoluteSideContentPadding + SecondRowPaddingLeft + valueTextSize.Width + 20;

            this.StringAppearance.Font = this.FontBold;
            this.StringLayout.X = issueDateStartX;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Date")),
                this.StringAppearance,
                this.StringLayout);

            #region Issue Date value

            // IssueDate is printed as dd.MM.yyyy, and its value starts 10 units after the Date
            // label's right edge.
            valueTextSize = PdfTextEngine.MeasureString(
               string.Format("{0}", nonInvoicedDocument.IssueDate.ToString("dd.MM.yyyy")),
               this.FontRegular);
            issueDateStartX += textSize.Width + 10;

            this.StringAppearance.Font = this.FontRegular;
            this.StringLayout.X = issueDateStartX;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;
            this.PdfPage.Graphics.DrawString(
               string.Format("{0}", nonInvoicedDocument.IssueDate.ToString("dd.MM.yyyy")),
               this.StringAppearance,
               this.StringLayout);
            #endregion Issue Date value

            textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("Text")),
                this.FontBold);
            // The Text label starts 20 units after the date value, the same spacing used after the
            // document number.
            double textStartX = issueDateStartX + valueTextSize.Width + 20;

            this.StringAppearance.Font = this.FontBold;
            this.StringLayout.X = textStartX;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Text")),
                this.StringAppearance,
                this.StringLayout);

            #region Text value

            //Get rid of nulls.
            string textPartSection = nonInvoicedDocument.Text.IsNullOrWhiteSpace() ? string.Empty : nonInvoicedDocument.Text;
             // Null or whitespace text has already become an empty string. Here it is limited to
             // 307 units measured with the bold font, then re-measured in the regular font for the
             // layout.
             textPartSection = this.BasicPdfRenderer.ShortenText(
                textPartSection,
                307,
                this.FontBold,
                out _);
            valueTextSize = PdfTextEngine.MeasureString(textPartSection, this.FontRegular);
            textStartX += textSize.Width + 10;

            this.StringAppearance.Font = this.FontRegular;
            this.StringLayout.X = textStartX;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;

            this.PdfPage.Graphics.DrawString(
                textPartSection,
                this.StringAppearance,
                this.StringLayout);


           
            #endregion Text value
            #endregion FirstRow

            // Advances by the Text label's height times the base class's LineHeight. It then draws
            // a line under the document row, starting 2 units left of the content padding.
            usedHeight += textSize.Height * LineHeight;
            AddLine(usedHeight, this.AbsoluteSideContentPadding - 2);

            // The headline is drawn before the items, and the item rows place their values using
            // the same label widths as these headings.
            usedHeight = AddSectionDocumentItemHeadline(usedHeight);

            foreach (var nonInvoicedItem in nonInvoicedDocument.NonInvoicedItems)
            {
                usedHeight = AddSectionDocumentItem(
                    usedHeight,
                    nonInvoicedItem
                    );
            }

            // Adds 3 units of space after the last item of the document.
            return usedHeight + 3;
        }

        /// <summary>
        /// Draws the column headings for a document's items and returns the height below them. Code
        /// and item name are laid out from the left. The other four headings are placed right to
        /// left, each its own width plus 13 units left of the previous one, so from left to right
        /// they read Quantity, Invoiced, NonInvoiced, QuantityUnit.
        /// </summary>
        private double AddSectionDocumentItemHeadline(double usedHeight)
        {
            #region Code
            PdfSize textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("Code")),
                this.FontBold);
            usedHeight += textSize.Height * LineHeightMargin + 2;
            this.StringAppearance.Font = this.FontBold;
            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            this.StringLayout.X = this.AbsoluteSideContentPadding;
            this.StringLayout.Y = usedHeight;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Code")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Code

            #region Item name
            textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("ItemName")),
                this.FontBold);

            this.StringLayout.X = this.AbsoluteSideContentPadding + SecondRowPaddingLeft;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("ItemName")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Item name

            #region Quantity unit
            textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("QuantityUnit")),
                this.FontBold);
            // QuantityUnit is the right-most heading and ends 3 units before the right content
            // edge. For example, on a page 595 wide with padding 30 and a label 40 wide, it starts
            // at 595 - 30 - 40 - 3 = 522.
            this.StringLayout.X = this.PdfPage.Width - this.AbsoluteSideContentPadding - textSize.Width - 3;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("QuantityUnit")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Quantity unit

            #region NonInvoiced
            textSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("NonInvoiced")),
               this.FontBold);
            // Each further heading is placed relative to the previous StringLayout.X, so the order
            // of these blocks fixes the column order.
            this.StringLayout.X = this.StringLayout.X - textSize.Width - 13;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("NonInvoiced")),
                this.StringAppearance,
                this.StringLayout);
            #endregion NonInvoiced

            #region Invoiced
            textSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("Invoiced")),
               this.FontBold);
            this.StringLayout.X = this.StringLayout.X - textSize.Width - 13;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Invoiced")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Invoiced

            #region Quantity
            textSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("Quantity")),
               this.FontBold);
            this.StringLayout.X = this.StringLayout.X - textSize.Width - 13;
            this.StringLayout.Width = textSize.Width;
            this.StringLayout.Height = textSize.Height;

            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("Quantity")),
                this.StringAppearance,
                this.StringLayout);
            #endregion Quantity

            // The height added is that of the last heading measured (Quantity); all the headings
            // are one line in the bold font.
            return usedHeight + textSize.Height;
        }

        /// <summary>
        /// Draws one item row and returns the height below it. It first checks for the row spacing
        /// plus 27 units, and on a page break it closes the frame down to where the spacing would
        /// have ended. The numeric columns reuse the heading label widths and the same
        /// right-to-left arithmetic as AddSectionDocumentItemHeadline, so the values line up under
        /// their headings. If the item name is wider than the space left of the Quantity column,
        /// the numbers move down one line.
        /// </summary>
        private double AddSectionDocumentItem(
            double usedHeight,
            NonInvoicedItem nonInvoicedItem)
        {

            #region Calculate the needed heigth

            //Code Part.
            string codePart = nonInvoicedItem.Code.IsNullOrWhiteSpace() ? string.Empty : nonInvoicedItem.Code;
            PdfSize codePart_TextSize = PdfTextEngine.MeasureString(codePart, this.FontRegular);
            // The row spacing is 0.3 of the code's line height in the regular font.
            double lineHeight = codePart_TextSize.Height * LineHeightMargin;

            if (!this.ExistsSpaceOnPage(usedHeight, lineHeight + 27))
            {
                
                // The frame is drawn down to usedHeight + lineHeight, so it includes the spacing
                // this row would have used on the old page.
                this.PdfPage.Graphics.DrawRectangle(
                    PdfRendererConstants.LightBlackLine,
                    this.AbsoluteSidePadding,
                    this.rectangleStartY,
                    this.PdfPage.Width - (2 * this.AbsoluteSidePadding),
                    (usedHeight + lineHeight - this.rectangleStartY));

                usedHeight = this.AddPage();
                this.rectangleStartY = usedHeight;
            }


            #endregion Calculate the needed heigth

            usedHeight += lineHeight;

            #region Code

            //Shorten the code at the begining and clip exceeding pixels at the end or the section.
            codePart = this.BasicPdfRenderer.ShortenText(
                codePart,
                50,
                this.FontBold,
                out _);

            // The code text was cut to 50 units measured with the bold font, while the layout size
            // comes from the earlier unshortened measurement in the regular font.
            this.StringAppearance.Font = this.FontRegular;
            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;

            this.StringLayout.X = this.AbsoluteSideContentPadding;
            this.StringLayout.Y = usedHeight;
            this.StringLayout.Width = codePart_TextSize.Width;
            this.StringLayout.Height = codePart_TextSize.Height;

            this.PdfPage.Graphics.DrawString(
                codePart,
                this.StringAppearance,
                this.StringLayout);
            #endregion Code

            #region Item name


            //Item name part.
            double itemNamePart_X = this.AbsoluteSideContentPadding + SecondRowPaddingLeft;

            // The item name is not shortened; a long name is handled by moving the numeric values
            // to the line below.
            string itemNamePart = nonInvoicedItem.Text.IsNullOrWhiteSpace() ? string.Empty : nonInvoicedItem.Text;
            PdfSize itemNamePart_TextSize = PdfTextEngine.MeasureString(itemNamePart, this.FontRegular);

            this.StringLayout.X = itemNamePart_X;
            this.StringLayout.Width = itemNamePart_TextSize.Width;
            this.StringLayout.Height = itemNamePart_TextSize.Height;

            this.PdfPage.Graphics.DrawString(
                itemNamePart,
                this.StringAppearance,
                this.StringLayout);
            #endregion Item name

            //
            //Calculate the start x of third part and fourth part of the row.
            //
            #region The width of elements from the right.
            PdfSize quantityUnitPartLabel_TextSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("QuantityUnit")),
                this.FontBold);
            PdfSize nonInvoicedPartLabel_TextSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("NonInvoiced")),
               this.FontBold);
            PdfSize invoicedPartLabel_TextSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("Invoiced")),
                this.FontBold);
            PdfSize quantityPartLabel_TextSize = PdfTextEngine.MeasureString(
               string.Format("{0}", this.GetLocalizedString("Quantity")),
               this.FontBold);
            #endregion The width of elements from the right.

            //Calculate the measured remaining width of third part.
            double thirdPartCalculatedWidth = this.PdfPage.Width - this.AbsoluteSideContentPadding
                - quantityUnitPartLabel_TextSize.Width - 3
                - (nonInvoicedPartLabel_TextSize.Width + 13)
                - (invoicedPartLabel_TextSize.Width + 13)
                - (quantityPartLabel_TextSize.Width + 13);
            //Calculate the width of the first and second part of the section.
            //Define the allowed width for code and item name, the rest is alowed for value only.     
            var itemNamePart_AllowedTextWidth = this.PdfPage.Width
                - itemNamePart_X
                - (this.PdfPage.Width - thirdPartCalculatedWidth);

            // thirdPartCalculatedWidth is the X where the Quantity column starts, and the allowed
            // width reduces to that X minus the name's X. For example, Quantity at 400 and the
            // name at 80 allow 320 units. A name 350 wide then moves usedHeight and StringLayout.Y
            // down by the name's height, so the values print on the next line.
            if (itemNamePart_AllowedTextWidth < itemNamePart_TextSize.Width)
            {
                usedHeight += itemNamePart_TextSize.Height;
                this.StringLayout.Y = usedHeight;
            }

            #region Unit
          
            //Right align
            string unitString = nonInvoicedItem.Unit.IsNullOrWhiteSpace() ? string.Empty : nonInvoicedItem.Unit;
            // The unit is cut to 25 units and drawn left aligned in a box as wide as the
            // QuantityUnit heading, so it lines up with that heading.
            unitString = this.BasicPdfRenderer.ShortenText(
                unitString,
                25,
                this.FontBold,
                out _);

            PdfSize valueTextSize = quantityUnitPartLabel_TextSize;
            this.StringLayout.X = this.PdfPage.Width - this.AbsoluteSideContentPadding - valueTextSize.Width - 3;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;
            this.PdfPage.Graphics.DrawString(
                unitString,
                this.StringAppearance,
                this.StringLayout);
            #endregion Unit

            #region NonInvoiced
            valueTextSize = nonInvoicedPartLabel_TextSize;
            // Right alignment switches on here and stays on the shared StringLayout; the other
            // drawing methods set Left again before they draw.
            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            this.StringLayout.X = this.StringLayout.X - valueTextSize.Width - 13;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;
            // The not-yet-invoiced amount is Quantity minus Delivered; for example, 10 - 3.5
            // prints as 6.50. It is negative when Delivered exceeds Quantity.
            this.PdfPage.Graphics.DrawString(
                string.Format(TwoOrFourDecimalPlacesNumberFormat, 
                nonInvoicedItem.Quantity - nonInvoicedItem.Delivered),
                this.StringAppearance,
                this.StringLayout);
            #endregion NonInvoiced

            #region Invoiced
            valueTextSize = invoicedPartLabel_TextSize;
            this.StringLayout.X = this.StringLayout.X - valueTextSize.Width - 13;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;

            this.PdfPage.Graphics.DrawString(
                 string.Format(TwoOrFourDecimalPlacesNumberFormat, nonInvoicedItem.Delivered),
                this.StringAppearance,
                this.StringLayout);
            #endregion Invoiced

            #region Quantity
            valueTextSize = quantityPartLabel_TextSize;
            this.StringLayout.X = this.StringLayout.X - valueTextSize.Width - 13;
            this.StringLayout.Width = valueTextSize.Width;
            this.StringLayout.Height = valueTextSize.Height;
            this.PdfPage.Graphics.DrawString(
                string.Format(TwoOrFourDecimalPlacesNumberFormat, nonInvoicedItem.Quantity),
                this.StringAppearance,
                this.StringLayout);
            #endregion Quantity

            // The row ends one Quantity heading height below its Y. That Y already includes the
            // extra line when the values were moved down.
            return usedHeight + valueTextSize.Height;
        }

    }
}
