/*
 * Lays out a delivery note PDF from top to bottom. InitDocument adds the first page and draws the
 * inherited header plus a box with the label, number and issue date. It then draws the item table
 * and finally the footer, passing each step's returned vertical position (usedHeight) to the next.
 * Subclasses supply the intro text and the item list. Every step draws through the base class's
 * shared StringAppearance, StringLayout and font objects, setting the sizes, brushes and positions
 * it needs first. A new page is added whenever the next item, note chunk or footer block would
 * overflow, and usedHeight then restarts near the top.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Velsara.Pdf.Constants;
using Mivoza.Pdf;
using System;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Subclasses provide only InvoiceText and GetDocumentItems; header, table and footer layout
    /// all live here.
    /// </summary>
    public abstract class PdfBillOfDelivery : PrintSet
    {
        private const float ConsTnazevColumnWidth = 0.7f;
        /// <summary>
        /// Applied to FontNarrow and FontBold for item rows, and also used as the line step for
        /// title and subtitle rows.
        /// </summary>
        private const float DocumentItemFontSize = 9.0f;

        protected abstract string InvoiceText { get; }

        protected abstract List<PdfBillOfDeliveryItem> GetDocumentItems();

        /// <summary>
        /// Fraction of page width given to the item text column; on a page 600 wide that is 456
        /// points before wrapping.
        /// </summary>
        protected float NazevColumnWidth = 0.76f;

        /// <summary>
        /// Fixed y at which the item table begins; it is also where the order section's vertical
        /// divider ends.
        /// </summary>
        private readonly float heightOfHeader;

        protected PdfBillOfDelivery(PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context, Constants.LanguageTypeEnum language) : base(pdfAdditionalData, context, language)
        {
            heightOfHeader = 235;
        }

        /// <summary>
        /// Title of the note: the delivery to the document it belongs to, with its number.
        /// </summary>
        protected override string InvoiceDokladPopisek
        {
            get
            {
                string key;
                // Picks a resource key by document type. Only the corrective tax document has a
                // second key, chosen by VAT status. Any other type falls through to the plain
                // caption.
                switch (DocumentTypeParsed)
                {
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoice:
                        key = "BillOfDeliveryToInvoiceWithNumber";
                        break;
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                        key = IsNonVatPayer ? "BillOfDeliveryToIssuedInvoiceCorrectiveTaxDocumentWithNumber" : "BillOfDeliveryToIssuedInvoiceCorrectiveTaxDocumentWithNumberVatPayer";
                        break;
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCreditNote:
                        key = "BillOfDeliveryToIssuedInvoiceCreditNoteWithNumber";
                        break;
                    case Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceDebitNote:
                        key = "BillOfDeliveryToIssuedInvoiceDebitNoteWithNumber";
                        break;
                    case Common.Constants.Enums.DocumentTypeEnum.ReceivedOrder:
                        key = "BillOfDeliveryToReceivedOrderWithNumber";
                        break;
                    default:
                        // This caption is also the label beside the number box, so it holds no
                        // placeholder and the number follows it.
                        return $"{GetLocalizedString("BillOfDeliveryWithNumber")} {CisloDokladu}";
                }
                // The localized text is used as a format string with CisloDokladu as argument {0},
                // so the number lands wherever the resource places it.
                return string.Format(GetLocalizedString(key), CisloDokladu);
            }
        }

        /// <summary>
        /// Order matters: DrawDocumentItems may add pages, and the y it returns tells DrawFooter
        /// where to continue on the last page.
        /// </summary>
        protected override void InitDocument(PdfImage logo, PdfImage stamp)
        {
            AddPage();

            DrawHead(logo);

            var usedHeightEnd = DrawDocumentItems();

            DrawFooter(usedHeightEnd, stamp);
        }

        protected override void InitAndCreatePdf()
        {
            // Set before the base call, so the flag is already true while the base builds the
            // document.
            AddRowToCustomerSection = true;
            base.InitAndCreatePdf();
        }

        protected override void DrawHead(PdfImage logo)
        {
            // The base header is drawn first; the info section is drawn on top of it at fixed
            // fractions of the page.
            base.DrawHead(logo);
            AddBillOfDeliveryInfoSection();
        }

        /// <summary>
        /// Draws two rows 13 points apart at y = 0.17 × page height + 26. The label and "issued"
        /// text sit at the left padding. The number and date are right-aligned in a column from
        /// 0.30 to 0.41 of the page width. With a height of 842, the rows start at 169.14 and
        /// 182.14.
        /// </summary>
        protected void AddBillOfDeliveryInfoSection()
        {
            // print 'bill of delivery' label
            ((PdfFont)FontBold).Size = 10.0;

            StringAppearance.Font = FontBold;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;

            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            // The layout width is the label's measured width, so the label is drawn on one line at
            // its natural size.
            StringLayout.Width = PdfTextEngine.MeasureString(GetLocalizedString("BillOfDeliveryWithNumber"), (PdfFont)FontBold).Width;
            StringLayout.X = VerticalPagePadding;
            StringLayout.Y = (0.17f * PdfPage.Height) + 26.0;

            PdfPage.Graphics.DrawString(GetLocalizedString("BillOfDeliveryWithNumber"), StringAppearance, StringLayout);
            // end printing of 'bill of delivery' label

            // print issued
            ((PdfFont)FontRegular).Size = 10.0;
            var sizeOfLabelText = PdfTextEngine.MeasureString(GetLocalizedString("IssuedWithColon"), (PdfFont)FontRegular);

            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.Width = sizeOfLabelText.Width;
            // Same X as the label; only Y moves down to the second row.
            StringLayout.Y += 13.0;

            PdfPage.Graphics.DrawString(GetLocalizedString("IssuedWithColon"), StringAppearance, StringLayout);

            // print bill of delivery no
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // The 0.11 width sits inside the box drawn below, which spans 0.30 to 0.42 of the page
            // width.
            StringLayout.Width = 0.11f * PdfPage.Width;
            StringLayout.X = 0.30f * PdfPage.Width;
            StringLayout.Y = (0.17f * PdfPage.Height) + 26.0;

            PdfPage.Graphics.DrawString(CisloDokladu, StringAppearance, StringLayout);
            StringLayout.Y += 13.0;

            // print issued date
            PdfPage.Graphics.DrawString(DatVystav.Date.ToString("dd.MM.yyyy"), StringAppearance, StringLayout);
            // end printing 'issued'

            double usedHeight = (0.17f * PdfPage.Height) + 26 - 3;

            // draw rectangle with the height of content
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, 0.30f * PdfPage.Width, usedHeight, 0.12f * PdfPage.Width, 6.0 + (2.0 * sizeOfLabelText.Height));

            // draw line under label
            PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.30f * PdfPage.Width, usedHeight + sizeOfLabelText.Height + 3), new PdfPoint(0.42f * PdfPage.Width, usedHeight + sizeOfLabelText.Height + 3));
        }

        /// <summary>
        /// Corrective document types draw nothing here. IssuedOrder draws only the vertical divider
        /// at 0.52 of the width, ending at 0.12 of the height. Every other type uses the base
        /// section.
        /// </summary>
        protected override void AddDocumentNumbersSection()
        {
            if (DocumentTypeParsed.IsAnyIssuedInvoiceCorrectiveDocumentType())
            {
                return;
            }
            if (DocumentTypeParsed == Common.Constants.Enums.DocumentTypeEnum.IssuedOrder)
            {
                PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.52f * PdfPage.Width, 0.033f * PdfPage.Height), new PdfPoint(0.52f * PdfPage.Width, 0.12f * PdfPage.Height));
                return;
            }
            base.AddDocumentNumbersSection();
        }

        protected override void AddDocumentOrderSection()
        {
            base.AddDocumentOrderSection();

            // Extends the divider down to heightOfHeader, so it separates the two header halves up
            // to where the table starts.
            PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, new PdfPoint(0.52f * PdfPage.Width, 0.033f * PdfPage.Height), new PdfPoint(0.52f * PdfPage.Width, heightOfHeader));
        }

        protected override float DrawDocumentItems()
        {
            // The table always starts at heightOfHeader, regardless of how tall the header content
            // actually is.
            var usedHeight = DrawTableHeader(heightOfHeader);

            usedHeight = DrawInvoiceItems(usedHeight);

            return usedHeight;
        }

        /// <summary>
        /// Draws a rule from 5% to 95% of the width, then the two column captions centred
        /// vertically in a 22.7-point band. Returns the y just below that band.
        /// </summary>
        private float DrawTableHeader(float usedHeight)
        {
            var tableHeaderHeight = 22.7f;

            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5f), new PdfPoint(0.05f * PdfPage.Width, usedHeight), new PdfPoint(0.95f * PdfPage.Width, usedHeight));

            // draw supply labelling
            ((PdfFont)FontRegular).Size = 9.0;
            var labellingSize = PdfTextEngine.MeasureString(GetLocalizedString("SupplyLabelling"), (PdfFont)FontRegular);

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
            StringLayout.X = VerticalPagePadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = labellingSize.Width;
            StringLayout.Height = tableHeaderHeight;

            PdfPage.Graphics.DrawString(GetLocalizedString("SupplyLabelling"), StringAppearance, StringLayout);

            // draw quantity
            labellingSize = PdfTextEngine.MeasureString(GetLocalizedString("Quantity"), (PdfFont)FontRegular);

            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // X is chosen so the caption's right edge meets the right padding, lining it up with
            // the quantity column below.
            StringLayout.X = PdfPage.Width - VerticalPagePadding - labellingSize.Width;
            StringLayout.Width = labellingSize.Width;

            PdfPage.Graphics.DrawString(GetLocalizedString("Quantity"), StringAppearance, StringLayout);
            return usedHeight + tableHeaderHeight;
        }

        /// <summary>
        /// Draws a rule, then InvoiceText wrapped across the full content width, then one row per
        /// item. Returns the y of the closing rule, which sits 13 points below the last row.
        /// </summary>
        private float DrawInvoiceItems(float usedHeight)
        {
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5f), new PdfPoint(0.05f * PdfPage.Width, usedHeight), new PdfPoint(0.95f * PdfPage.Width, usedHeight));
            ((PdfFont)FontRegular).Size = 10.0;

            float preInvoiceItemTextOffsetY = 3f;
            float postInvoiceItemTextOffsetY = 3f;

            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = VerticalPagePadding;
            StringLayout.Y = usedHeight + preInvoiceItemTextOffsetY;
            StringLayout.Width = PageWidthWithoutSidePaddings;

            // The call's result is taken as the height the wrapped intro text used; 3 points of
            // spacing are added after it.
            var offsetY = Convert.ToSingle(PdfPage.Graphics.DrawContentAndWrapIfNeeded(StringLayout, StringAppearance, InvoiceText));

            // add spacing
            usedHeight += offsetY + postInvoiceItemTextOffsetY;

            foreach (var item in GetDocumentItems())
            {
                // Used only in the page-break check, as space reserved below the row.
                float itemRowHeight = 27f;
                float newRowToNextDocumentItemHeight = 9.0f;

                bool canShowRegistrationNumberSection = RegistrationNumberSection.CanShowRegistrationNumberSection(item);

                // The note is shown only when note printing is on and the note is non-empty. It is
                // appended to the item text only when no registration section is drawn; otherwise
                // the flag is passed to that section.
                bool showNoteAsTextInNameColumn = IsDocumentItemNotePrinted && !string.IsNullOrEmpty(item.Note);
                bool showNoteAsSeparatedSection = showNoteAsTextInNameColumn && !canShowRegistrationNumberSection;

                // quantity and unit
                var grey = new PdfBrush(new PdfRgbColor(0x0, 0x0, 0x0));
                // Per-item options keep item styling out of the shared StringAppearance and
                // StringLayout.
                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions();
                PdfStringLayoutOptions layout = new PdfStringLayoutOptions
                {
                    X = VerticalPagePadding
                };
                appearance.Brush = grey;
                appearance.Font = FontBold;
                FontNarrow.Size = DocumentItemFontSize;
                FontBold.Size = DocumentItemFontSize;
                // Child rows (complete or suite relation) are skipped entirely unless child
                // printing is allowed; otherwise they use the narrow font, indented to 8% of the
                // width.
                if (item.RelationType == (int)DocumentItemRelationType.CompletRelation || item.RelationType == (int)DocumentItemRelationType.SuiteRelation)
                {
                    // 3 relation is for stock items that uses note (in stock item)
                    // 2 relation is client assemply
                    if (IsStockItemChildPrintingAllowed == false)
                    {
                        // Skipping here leaves usedHeight unchanged, so a hidden child takes no
                        // vertical space.
                        continue;
                    }
                    // Child item
                    appearance.Font = FontNarrow;
                    layout.X = 0.08f * PdfPage.Width;
                }

                // priprav text polozky
                var itemTextToPrint = string.Empty;

                // If item code should be printed
                if (IsItemTemplateCodePrinted && !string.IsNullOrEmpty(item.Code))
                {
                    // The code becomes a "code: " prefix. The ": " ending is checked below to
                    // avoid adding a comma straight after it.
                    itemTextToPrint = item.Code + ": ";
                }

                // Text existuje, pripoj ho
                if (!string.IsNullOrEmpty(item.Text))
                {
                    itemTextToPrint += item.Text;
                }

                // pokud je zobrazena poznamka pouze jako text v nazvu sloupci
                if (showNoteAsSeparatedSection)
                {
                    // Example: Code "A1", empty Text, Note "x" gives "A1: x"; with Text "Bolt" it
                    // gives "A1: Bolt, x".
                    if (!string.IsNullOrEmpty(itemTextToPrint) && !itemTextToPrint.EndsWith(": "))
                    {
                        itemTextToPrint += ", ";
                    }
                    itemTextToPrint += item.Note;
                }

                // vypocitej velikost sloupu nazev
                var nazevColumnWidth = NazevColumnWidth * PdfPage.Width;

                // zapis text polozky
                layout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                layout.VerticalAlign = PdfStringVerticalAlign.Top;
                layout.Y = usedHeight + 1.0f;
                layout.Width = nazevColumnWidth;
                // Line count comes from wrapping at the column width. An empty text yields 0
                // lines, which is raised to 1 so every row still advances.
                var numberOfLinesTextItemTook = PdfTextEngine.WrapString(itemTextToPrint, appearance.Font, layout.Width, true).Count;
                if (numberOfLinesTextItemTook == 0)
                {
                    numberOfLinesTextItemTook = 1;
                }

                // A new section is built per item because the note flag and the item differ on
                // each pass.
                var registracniCisloSection = new RegistrationNumberSection(PdfResourceManager, FontItalic, PdfCultureInfo, showNoteAsTextInNameColumn, VerticalPagePadding, PdfPage.Width);
                var registrationNumberSectionRowCount = registracniCisloSection.GetRegistrationNumberSectionRowCount(item);
                // Total lines for the row: text lines plus registration rows when that section is
                // drawn.
                var determinateTextHeight = numberOfLinesTextItemTook;
                if (canShowRegistrationNumberSection)
                {
                    determinateTextHeight += registrationNumberSectionRowCount;
                }
                if (determinateTextHeight == 0)
                {
                    determinateTextHeight = 1;
                }

                // Kontrola konce stranky (musi se vejit alespon pozdravny podpis atd.)
                if (usedHeight + itemRowHeight + determinateTextHeight * newRowToNextDocumentItemHeight + BottomPadding > PdfPage.Height)
                {
                    AddPage();
                    usedHeight = (float)(0.033f * PdfPage.Height) + newRowToNextDocumentItemHeight;
                    // layout.Y was set before the break and must follow usedHeight onto the new
                    // page.
                    layout.Y = usedHeight + 1.0f;
                }

                // vypise text, v pripade, ze se text nevejde tak jej vypise do dalsi stranky
                PdfPage.Graphics.DrawContentAndWrapIfNeeded(layout, appearance, itemTextToPrint);

                // When child printing is allowed, titles and subtitles draw only their text and
                // skip quantity and unit. Otherwise they fall through and are drawn like normal
                // items.
                switch (item.ItemTemplateType)
                {
                    case 4: // Title
                    case 6: //Subtitle
                        // Pokud se tisknou podpolozky kompletace, pak se muzou tisknout i nadpisy a podnadpisy
                        if (IsStockItemChildPrintingAllowed)
                        {
                            // Titles advance by the font size per line plus 1; the page-break
                            // check above has already run for them.
                            usedHeight += DocumentItemFontSize * numberOfLinesTextItemTook + 1.0f;
                            continue;
                        }
                        else
                        {
                            break;
                        }

                    default:
                        break;
                }

                // vypise mnozstvi
                var quantityLeftMargin = 13.6;
                var spacingBetweenQuantityAndUnit = 1;

                // The same format string is measured and drawn, so the width matches the printed
                // text. The quantity's right edge ends 1 point left of where the unit starts.
                var quantitySize = PdfTextEngine.MeasureString(string.Format("{0:### ### ##0.####}", item.Quantity), FontNarrow);
                appearance.Font = FontNarrow;
                layout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                layout.X = PdfPage.Width - VerticalPagePadding - quantityLeftMargin - quantitySize.Width - spacingBetweenQuantityAndUnit;
                layout.Width = quantitySize.Width;
                PdfPage.Graphics.DrawString(string.Format("{0:### ### ##0.####}", item.Quantity), appearance, layout);

                // vypise jednotku
                layout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                // The unit starts 13.6 points in from the right padding, just to the right of the
                // quantity.
                layout.X = PdfPage.Width - VerticalPagePadding - quantityLeftMargin;

                var unit = item.Unit ?? string.Empty;
                // Long units are cut to 4 characters, e.g. "pieces" prints as "piec", so they fit
                // the 13.6-point gap.
                if (unit.Length > 4)
                {
                    unit = unit.Substring(0, 4);
                }

                layout.Width = PdfTextEngine.MeasureString(unit, FontNarrow).Width;
                PdfPage.Graphics.DrawString(unit, appearance, layout);

                // add note section
                if (canShowRegistrationNumberSection)
                {
                    // The section is drawn below the item text, offset by its line count × 9, and
                    // usedHeight then grows by its rows.
                    registracniCisloSection.DrawSection(layout, appearance, item, numberOfLinesTextItemTook * newRowToNextDocumentItemHeight, PdfPage);
                    usedHeight += newRowToNextDocumentItemHeight * registrationNumberSectionRowCount;
                }

                // Each text line adds 9 points, plus 1 point of spacing per item.
                usedHeight += newRowToNextDocumentItemHeight * numberOfLinesTextItemTook + 1.0f;
            }

            var usedHeightBottomPadding = 13;
            usedHeight += usedHeightBottomPadding;
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5f), new PdfPoint(0.05f * PdfPage.Width, usedHeight), new PdfPoint(0.95f * PdfPage.Width, usedHeight));
            return usedHeight;
        }

        /// <summary>
        /// Draws the note in page-sized chunks, then the issued block and stamp. The company
        /// register text and the signature line with its two captions are anchored to the page
        /// bottom rather than to usedHeight.
        /// </summary>
        protected override void DrawFooter(float usedHeight, PdfImage stamp)
        {
            int qrCodeSectionHeight = 100;
            int companyRegistrationSectionHeight = 59;
            int companyRegistrationSectionPadding = 5;
            int signInfoSectionHeight = 75;

            // Page height minus this value is BottomPadding + 239 points, reserved for the footer;
            // with BottomPadding 30 that is 269.
            double spaceUntilQrCodePosition = PdfPage.Height - BottomPadding - signInfoSectionHeight - companyRegistrationSectionHeight - companyRegistrationSectionPadding - qrCodeSectionHeight;
            if (!string.IsNullOrWhiteSpace(Poznamka))
            {
                // Each chunk carries its lines and its height. A chunk that would pass the page
                // bottom moves whole to a new page.
                var splitNote = SplitNoteByPageHeight();
                foreach (var textRow in splitNote)
                {
                    if (usedHeight + textRow.Item2 > PdfPage.Height)
                    {
                        AddPage();
                        usedHeight = (float)(0.033f * PdfPage.Height);
                    }
                    // Advances by FontRegular's current size before the chunk's first line; the
                    // table step leaves this size at 10.
                    usedHeight += (float)((PdfFont)FontRegular).Size;

                    // vypis poznamku
                    ((PdfFont)FontRegular).Size = 10.0;

                    StringAppearance.Brush = PdfRendererConstants.BlueBrush;
                    StringAppearance.Font = FontRegular;
                    StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                    StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
                    StringLayout.X = VerticalPagePadding;
                    StringLayout.Y = usedHeight;
                    StringLayout.Width = PageWidthWithoutSidePaddings;
                    StringLayout.Height = textRow.Item2;

                    var fontCharacterSize = (float)((PdfFont)FontRegular).Size;
                    // Each line moves down by the font size in points, and usedHeight follows the
                    // drawn text.
                    foreach (var lineText in textRow.Item1)
                    {
                        PdfPage.Graphics.DrawString(lineText.Text, StringAppearance, StringLayout);
                        usedHeight += fontCharacterSize;
                        StringLayout.Y += fontCharacterSize;
                    }
                }
            }

            // Pokud se FQR kop ani podpis nevejde na stranku, udelej novou
            if (!CanFitOnPage(usedHeight + (PdfPage.Height - spaceUntilQrCodePosition)))
            {
                AddPage();
                usedHeight = (float)(0.033f * PdfPage.Height);
            }

            usedHeight += (float)((PdfFont)FontRegular).Size;

            // DrawIssued returns the height it used, and the stamp is placed directly below it.
            var issuedHeight = DrawIssued(usedHeight);

            usedHeight += (float)issuedHeight;

            DrawStamp(usedHeight, stamp);

            // print company registracni_cislo
            if (!CompanyRegister.IsNullOrWhiteSpace())
            {
                StringAppearance.Brush = PdfRendererConstants.BlackBrush;

                ((PdfFont)FontRegular).Size = 7.0;

                StringAppearance.Font = FontRegular;
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
                StringLayout.X = VerticalPagePadding;
                // A 59-high box, bottom-aligned, ending 5 points above the signature line, so long
                // register text grows upward.
                StringLayout.Y = PdfPage.Height - BottomPadding - signInfoSectionHeight - companyRegistrationSectionHeight - companyRegistrationSectionPadding;
                StringLayout.Height = companyRegistrationSectionHeight;
                StringLayout.Width = PageWidthWithoutSidePaddings;

                PdfPage.Graphics.DrawString(CompanyRegister, StringAppearance, StringLayout);
            }

            // draw line
            var consYofLine = PdfPage.Height - BottomPadding - signInfoSectionHeight;
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5f), new PdfPoint(0.05f * PdfPage.Width, consYofLine), new PdfPoint(0.95f * PdfPage.Width, consYofLine));

            // uvitacka
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            ((PdfFont)FontRegular).Size = 8.0;

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            var uvitackaSize = PdfTextEngine.MeasureString(GetLocalizedString("PrevzalPopisek"), FontRegular);

            StringLayout.X = VerticalPagePadding;
            // Both captions start one 8-point font size below the line; the second starts at 55%
            // of the width on the same row.
            StringLayout.Y = consYofLine + ((PdfFont)FontRegular).Size;
            StringLayout.Height = uvitackaSize.Height;
            StringLayout.Width = uvitackaSize.Width;

            PdfPage.Graphics.DrawString(GetLocalizedString("PrevzalPopisek"), StringAppearance, StringLayout);

            // print cisto razitko
            uvitackaSize = PdfTextEngine.MeasureString(GetLocalizedString("RazitkoPopisek"), FontRegular);

            StringLayout.X = 0.55f * PdfPage.Width;

            StringLayout.Height = uvitackaSize.Height;
            StringLayout.Width = uvitackaSize.Width;

            PdfPage.Graphics.DrawString(GetLocalizedString("RazitkoPopisek"), StringAppearance, StringLayout);
        }

        public override string GetFileName()
        {
            // Characters invalid in paths, including any inside the document number, become "_".
            return (GetLocalizedString("ExportBillOfDeliveryName") + "_" + CisloDokladu).ReplaceInvalidPathCharacters("_");
        }

        /// <summary>
        /// Equality counts as fitting: a block ending exactly at the page height stays on the
        /// current page.
        /// </summary>
        private bool CanFitOnPage(double requiredHeight)
        {
            return requiredHeight <= PdfPage.Height;
        }
    }
}
