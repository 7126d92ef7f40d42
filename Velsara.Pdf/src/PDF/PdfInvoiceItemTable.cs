/*
 * Lays out one page's share of a document's item table on a PDF page and reports where drawing
 * stopped, so the caller can continue on a following page. The constructor fixes the target page,
 * the vertical band for rows and a space budget. Init then picks column positions from whether
 * items carry included VAT and whether any item has a discount, and DrawTable draws title, header,
 * rows and totals in that order. Vertical positions mix page-height fractions (itemListStartY,
 * HeaderHeight) with absolute offsets (ItemListCurrentAbsoluteHeight, _spaceLeft), and each
 * drawing step advances them. Cash-sale document types draw a table of received payments instead
 * of items, and subclasses supply items, totals, VAT texts and sum data.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Linq;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model;
using Velsara.Pdf.Resources;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract partial class PdfInvoiceItemTable
    {
        #region Pdf constants

        /// <summary>
        /// Page taken as the last page of the document at construction time; every draw call of
        /// this table goes to it.
        /// </summary>
        protected readonly PdfPage PdfPage;

        /// <summary>
        /// Fonts come from the document; their Size is set again by each drawing method before it
        /// draws, because several methods change it (DrawTitle sets 10, DrawHeader 8 and 9, the sum
        /// sections 9 or 10).
        /// </summary>
        protected readonly PdfUnicodeTrueTypeFont FontNarrow;
        protected readonly PdfUnicodeTrueTypeFont FontItalic;
        protected readonly PdfUnicodeTrueTypeFont FontRegular;
        /// <summary>
        /// Height of the header caption band as a fraction of page height; DrawTable raises it by
        /// 0.003 for the with-VAT layout before DrawHeader reads it for its rule and caption box.
        /// </summary>
        protected float HeaderHeight = 0.017f;

        protected readonly PdfUnicodeTrueTypeFont FontBold;
        /// <summary>
        /// Fraction of page height taken by the drawn title; only DrawTitle sets it.
        /// </summary>
        protected float TitleHeight;

        /// <summary>
        /// Vertical layout constants below are fractions of page height, horizontal ones fractions
        /// of page width; they are multiplied by PdfPage.Height or PdfPage.Width at each use.
        /// </summary>
        protected const float FooterHeight = 0.0344f;
        protected const float SumSectionHeight = 0.05f;
        /// <summary>
        /// Absolute gap placed above the title and the detail text.
        /// </summary>
        protected float RowSpacingHeight = 5f;

        /// <summary>
        /// Subtracted from the header rule position; at 0 the rule sits exactly at the bottom of
        /// the header band.
        /// </summary>
        protected const float TopPaddingMove = 0.0f;

        /// <summary>
        /// Top of this table as a fraction of page height (0 is the top edge), as passed to the
        /// constructor.
        /// </summary>
        protected readonly float _positionY;
        protected readonly double verticalPagePadding;
        protected const float SidePadding = 0.05f;

        protected const float BottomPadding = 0.06f;
        /// <summary>
        /// Remaining absolute height for rows; each drawn row, description, title and detail text
        /// subtracts what it used, and a row that needs more than this is left for the next table.
        /// </summary>
        protected float _spaceLeft;
        protected const float ItemFontSize = 9f;
        /// <summary>
        /// Top of the row area as a fraction of page height; rows are placed at this value times
        /// page height plus ItemListCurrentAbsoluteHeight, and drawn titles and descriptions push
        /// it down.
        /// </summary>
        protected float itemListStartY;

        /// <summary>
        /// Absolute height of the row area, reduced by title and detail text; the two sum sections
        /// compare it with ItemListCurrentAbsoluteHeight to decide whether they fit.
        /// </summary>
        protected float _itemListAbsoluteHeight;
        private float? _itemAbsoluteSpacing;

        private const float ConsTnazevColumnX = 0.07f;
        protected float NazevColumnX = ConsTnazevColumnX;
        protected float NazevColumnWidth = 0.23f;
        private const float ConsTnazevColumnWidth = 0.23f;
        private const float ConsTnazevColumnWidthSdph = 0.14f;

        protected float CountColumn1X = ConsTcountColumn1X;
        private const float ConsTcountColumn1X = 0.32000002f;
        private const float ConsTcountColumn1Xsdph = 0.23f;

        protected float CountColumn1Width = 0.076f;
        private const float ConsTcountColumn1Width = 0.076f;

        protected float CountColumn2X = 0.4f;
        private const float ConsTcountColumn2X = 0.4f;
        private const float ConsTcountColumn2Xsdph = 0.31f;

        protected float JCenaColumn1X = 0.41f;
        private const float ConsTjCenaColumn1X = 0.41f;
        private const float ConsTjCenaColumn1Xsdph = 0.32f;

        protected float JCenaColumn1Width = 0.09f;
        private const float ConsTjCenaColumn1Width = 0.09f;

        protected float JCenaBezDphColumn1X = 0.42f;
        protected float JCenaBezDphColumn1Width = 0.09f;
        private const float ConsTjCenaBezDPHColumn1X = 0.42f;
        private const float ConsTjCenaBezDPHColumn1Width = 0.09f;

        protected float SlevaColumnX = 0.52f;
        protected float SlevaColumnWidth = 0.06f;
        private const float ConsTslevaColumnX = 0.52f;
        private const float ConsTslevaColumnWidth = 0.06f;

        /// <summary>
        /// The right-hand columns are contiguous: 0.58 + 0.085 = 0.665, + 0.05 = 0.715, + 0.11 =
        /// 0.825, + 0.105 = 0.93, so the table ends 0.07 from the right edge, matching the 0.07
        /// left inset of NazevColumnX.
        /// </summary>
        protected float CenaColumnX = 0.58f;
        protected float CenaColumnWidth = 0.085f;
        private const float ConsTcenaColumnX = 0.58f;
        private const float ConsTcenaColumnWidth = 0.085f;

        protected float DphPercColumnX = 0.66499996f;
        protected float DphPercColumnWidth = 0.05f;
        private const float ConsTdphPercColumnX = 0.66499996f;
        private const float ConsTdphPercColumnWidth = 0.05f;

        protected float DphColumnX = 0.715f;
        protected float DphColumnWidth = 0.11f;
        private const float ConsTdphColumnX = 0.715f;
        private const float ConsTdphColumnWidth = 0.110f;

        protected float CelkemColumnX = 0.825f;
        protected float CelkemColumnWidth = 0.10500002f;
        private const float ConsTcelkemColumnX = 0.825f;

        // Pro v8
        // FirstColumnCoordinatesX;
        private const float FirstColumnCoordinatesX = ConsTnazevColumnX;
        /// <summary>
        /// Payment table columns, used only for cash-sale documents, are contiguous: 0.07 + 0.22 =
        /// 0.29, and each following column is 0.16 wide, giving 0.45, 0.61, 0.77 and an end at
        /// 0.93.
        /// </summary>
        private const float FirstColumnWidth = 0.22f;

        // SecondColumnStartX,
        private const float SecondColumnCoordinatesX = 0.29f;
        private const float SecondColumnWidth = 0.16f;
        // ThirdColumnStartX,
        private const float ThirdColumnCoordinatesX = 0.45f;
        private const float ThirdColumnWidth = 0.16f;
        // FourthColumnStartX,
        private const float FourthColumnCoordinatesX = 0.61f;
        private const float FourthColumnWidth = 0.16f;
        // FifthColumnStartX;
        private const float FifthColumnCoordinatesX = 0.77f;
        private const float FifthColumnWidth = 0.16f;
        #endregion

        /// <summary>
        /// Set by Init when any item has VAT included and the issuer is not a non-VAT payer; it
        /// selects the narrower layout with the extra unit-price-without-VAT column.
        /// </summary>
        private bool bIsPolozkySDPH;
        #region Properties
        /// <summary>
        /// Absolute offset below itemListStartY where the next row starts; rows, the header and the
        /// sum sections add to it.
        /// </summary>
        public float ItemListCurrentAbsoluteHeight { get; set; }

        /// <summary>
        /// Added below each row and description; 1 when never set.
        /// </summary>
        public float ItemAbsoluteSpacing
        {
            get => _itemAbsoluteSpacing ?? 1f;
            set => _itemAbsoluteSpacing = value;
        }

        /// <summary>
        /// Set by Init from HasAnyDocItemDiscount; DrawHeader prints the discount caption only when
        /// it is true.
        /// </summary>
        private bool _bIsSleva;

        /// <summary>
        /// Selects the drawing path in DrawTable: cash-sale types draw payments,
        /// ReceivedStandardInvoice may add detail text, everything else draws item rows.
        /// </summary>
        public abstract DocumentTypeEnum DocumentTypeParsed { get; }

        protected abstract string InvoiceText { get; }
        protected abstract string DetailText { get; }
        protected abstract string DetailTextInEnglish { get; }

        /// <summary>
        /// Culture for resource lookups; falls back to the current culture until DrawTable assigns
        /// the culture it is given.
        /// </summary>
        protected CultureInfo PdfCultureInfo
        {
            get => pdfCultureInfo ?? (pdfCultureInfo = CultureInfo.CurrentCulture);
            set
            {
                if (pdfCultureInfo == value)
                {
                    return;
                }
                pdfCultureInfo = value;
            }
        }

        /// <summary>
        /// True only when the document's printing culture has the same CompareInfo as en-GB; it
        /// then selects the English descriptions, payment names and detail text.
        /// </summary>
        protected bool IsPrintingInEnglish
        {
            get
            {
                return Document.PdfAdditionalData?.PdfPrintingCultureInfo != null &&
                       Document.PdfAdditionalData.PdfPrintingCultureInfo.CompareInfo.Equals(
                           CultureInfo.GetCultureInfo("en-GB").CompareInfo);
            }
        }

        /// <summary>
        /// Created on first use from PdfStrings and reused afterwards, also by the registration
        /// number sections.
        /// </summary>
        private ResourceManager PdfResourceManager => pdfResourceManager ?? (pdfResourceManager = PdfStrings.ResourceManager);
        protected bool IsStockItemChildPrintingAllowed { get; set; }

        protected bool IsItemTemplateCodePrinted { get; set; }

        protected PdfInvoice Document { get; set; }

        protected bool IsDocumentItemNotePrinted { get; set; }

        protected bool IsItemTemplateDescriptionPrinted { get; set; }

        /// <summary>
        /// Abstract members below are read during drawing: item count and items by DrawTable and
        /// DrawItem, the total by the payment sum section.
        /// </summary>
        protected abstract decimal InvoiceTotalPriceWithVat { get; }
        protected abstract int InvoiceItemsCount { get; }

        //Items that have not been included VAT in price (if this property is true document items without additional vat will be printed with vat columns)
        protected abstract bool HasAnyDocItemIncludedVat { get; }

        protected abstract bool HasAnyDocItemDiscount { get; }

        /// <summary>
        /// Nine visibility flags, indexed as in the constructor's column comment; built lazily with
        /// all columns visible unless the constructor already set them for cash transactions with
        /// liquidation.
        /// </summary>
        protected virtual bool[] VisibleCol
        {
            get
            {
                if (_columns != null) return _columns;
                _columns = new bool[9];
                for (var i = 0; i < ColumnCount; i++)
                    _columns[i] = true;
                return _columns;
            }
        }

        private bool IsDocumentWithRounding { get; }
        /// <summary>
        /// Length of the array VisibleCol builds.
        /// </summary>
        public const int ColumnCount = 9;
        private bool[] _columns;
        /// <summary>
        /// Slovak triggers an extra step that fills sum data after the regular one.
        /// </summary>
        protected readonly LanguageTypeEnum _language;
        #endregion

        #region PdfGeneratingMethods

        /// <summary>
        /// </summary>
        /// <param name="relativePositionY">value from 0-1</param>
        /// <param name="document">IPDFByConfiguration</param>
        /// <param name="offset">
        ///     If document doesn't fit in page offset says at which position new printing starts in new
        ///     page
        /// </param>
        /// <param name="firstTable"></param>
        /// <param name="isCashTransactionWithLiquidation"></param>
        protected PdfInvoiceItemTable(float relativePositionY, PdfInvoice document, int offset, bool firstTable, LanguageTypeEnum language,
            bool isCashTransactionWithLiquidation = false)
        {
            // The order here matters: PdfPage must be set before verticalPagePadding and the space
            // budget, which multiply by its size.
            _positionY = relativePositionY;
            _language = language;
            _offset = offset;
            _firstTable = firstTable;
            // A continuation table lands on a new page only if that page was added before this
            // constructor runs.
            PdfPage = document.PdfFixedDocument.Pages[document.PdfFixedDocument.Pages.Count - 1];
            // Left inset of the table text, taken from NazevColumnX before any column shift. The
            // same inset is mirrored on the right for full-width text (width = page width - 2 *
            // X).
            verticalPagePadding =
                NazevColumnX * PdfPage.Width; //Padding of left and right line of table + starts text **3
            FontRegular = document.FontRegular;
            FontRegular.Size = 9;
            FontBold = document.FontBold;
            FontBold.Size = ItemFontSize;
            FontNarrow = document.FontNarrow;
            FontItalic = document.FontItalic;
            Document = document;
            IsItemTemplateDescriptionPrinted = document.IsItemTemplateDescriptionPrinted;
            IsStockItemChildPrintingAllowed = document.IsStockItemChildPrintingAllowed;
            IsItemTemplateCodePrinted = document.IsItemTemplateCodePrinted;
            IsDocumentItemNotePrinted = document.IsDocumentItemNotePrinted;

            // Items start below the header band. For the first table they also start below the
            // title, but TitleHeight is still 0 at this point; DrawTitle adds the measured title
            // height to itemListStartY later.
            itemListStartY = relativePositionY + HeaderHeight;
            // Row area height: for relativePositionY 0.3 the free fraction is 1 - 0.3 - 0.06 -
            // 0.0344 - 0.017 = 0.5886 of the page.
            float itemListAbsoluteFreeSpace = 1 - relativePositionY - BottomPadding;
            itemListAbsoluteFreeSpace -= FooterHeight;

            itemListAbsoluteFreeSpace -= HeaderHeight;
            if (firstTable)
            {
                // TitleHeight is 0 during construction, so this subtracts nothing; DrawTitle takes
                // the measured title height off the remaining space.
                itemListAbsoluteFreeSpace -= TitleHeight;
                itemListStartY += TitleHeight;
            }

            // On a page 842 high, 0.5886 gives 495.6 absolute; 495.6 / 9 truncates to 55 whole
            // rows of ItemFontSize, so _spaceLeft starts at 55 * 9 = 495.
            _itemListAbsoluteHeight = itemListAbsoluteFreeSpace * (float)PdfPage.Height;
            int count = (int)(_itemListAbsoluteHeight / ItemFontSize);
            _spaceLeft = count * ItemFontSize;

            // Columns 4, 5 and 6 are hidden; the quantity and unit-price columns move right by
            // 0.255, from 0.32 to 0.575 and from 0.41 to 0.665, into the space they leave.
            if (isCashTransactionWithLiquidation)
            {
                _columns = new[]
                {
                    //#_columns[0]: Radek nakupu		#_columns[1]: Mn.	#_columns[2]: J.Cena	#_sloupce[3]: Sleva  #_columns[4]: Cena									#_columns[5]: DPH(%)		#_columns[6]: DPH		#_sloupce[7]: Celkem			#_sloupce[8]: Celkem (zl)
                    true, true, true, true, false, false, false, true, true
                };
                CountColumn1X += 0.255f;
                JCenaColumn1X += 0.255f;
            }

            IsDocumentWithRounding = document.IsDocumentWithRounding;
        }

        /// <summary>
        /// Reads the abstract HasAnyDocItemIncludedVat and HasAnyDocItemDiscount, so subclass data
        /// must be ready; DrawTable, DrawHeader and DrawItem then read the columns it sets, so it
        /// runs before DrawTable.
        /// </summary>
        protected void Init(bool isNonVatPayer)
        {
            bIsPolozkySDPH = HasAnyDocItemIncludedVat && !isNonVatPayer;
            if (bIsPolozkySDPH)
            {
                // With-VAT layout: the name column shrinks from 0.23 to 0.14 and quantity, unit
                // and unit-price columns move left to 0.23, 0.31 and 0.32, making room for the
                // unit price without VAT at 0.42.
                NazevColumnWidth = ConsTnazevColumnWidthSdph;
                CountColumn1X = ConsTcountColumn1Xsdph;
                CountColumn2X = ConsTcountColumn2Xsdph;
                JCenaColumn1X = ConsTjCenaColumn1Xsdph;
            }

            _bIsSleva = HasAnyDocItemDiscount;
            if (!_bIsSleva) // sleva se vypisuje jen v pripade, ze tam je, ne jako nezaskrtla V POLOZCE
            {
                // Without discounts the columns left of the discount column widen or shift by its
                // width 0.06; in the with-VAT layout that gives a name width of 0.20 and
                // unit-price-without-VAT at 0.48, ending at 0.57 next to the discount column at
                // 0.52 to 0.58.
                NazevColumnWidth += SlevaColumnWidth;
                CountColumn1X += SlevaColumnWidth;
                CountColumn2X += SlevaColumnWidth;
                JCenaColumn1X += SlevaColumnWidth;
                JCenaBezDphColumn1X += SlevaColumnWidth;
            }
        }

        /// <summary>
        /// Looks the key up in PdfStrings for PdfCultureInfo, so the result depends on the culture
        /// DrawTable set.
        /// </summary>
        protected string GetLocalizedString(string resource)
        {
            return PdfResourceManager.GetString(resource, PdfCultureInfo);
        }

        /// <summary>
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cultureInfo"></param>
        /// <returns>
        ///     null - jinak offset kde skoncilo kresleni
        /// </returns>
        public int? DrawTable(CultureInfo cultureInfo, ref PdfInvoiceSumData data)
        {
            // Set first so every caption drawn below uses the requested culture.
            PdfCultureInfo = cultureInfo;
            bool bSuccess = false;
            if (bIsPolozkySDPH)
            {
                // Applied on every call to DrawTable, so the header band grows by 0.003 each time
                // the method runs on the same instance.
                HeaderHeight += 0.003f;
            }

            // Title and detail text appear only in the first table; both push itemListStartY down
            // and shrink the space budget.
            if (_firstTable)
            {
                DrawTitle();
                if (DocumentTypeParsed.In(DocumentTypeEnum.ReceivedStandardInvoice) && IsItemTemplateDescriptionPrinted)
                    DrawDetailText();
            }

            // Cash-sale documents list the received payments. When the payments run out of space,
            // the first payment that did not fit is returned; otherwise the method returns right
            // after the payment sum section.
            if (DocumentTypeParsed.In(DocumentTypeEnum.IssuedCashBillOfSale, DocumentTypeEnum.IssuedCashBillReturn))
            {
                DrawPaymentTypeHeader();
                // Moves the first payment row below the header band by one font height.
                ItemListCurrentAbsoluteHeight += ItemFontSize;
                var offsetPayment = DrawPaymentTypeItems();
                if (offsetPayment == null)
                {
                    return DrawPaymentTypeSumSection();
                }
                return offsetPayment;
            }

            // Header first, then one font height of offset and one unit off the budget before the
            // first row.
            DrawHeader();
            ItemListCurrentAbsoluteHeight += ItemFontSize;
            _spaceLeft--;

            int i;
            // Starts at the index handed over by the previous page; stops at the first item that
            // does not fit, leaving i at that index.
            for (i = _offset; i < InvoiceItemsCount; i++)
            {
                if (!DrawItem(i))
                    break;
            }
            // Sum data is filled on every call, also when rows ran out of space and no sum section
            // is drawn.
            SetPdfInvoiceSumData(data);
            if (_language == LanguageTypeEnum.Slovak)
            {
                SetPdfInvoiceSumDataForSk(data);
            }
            // The sum section is tried only after the last item was drawn.
            if (i == InvoiceItemsCount)
            {
                bSuccess = DrawSumSection(data);
            }

            // Null ends the table; otherwise the caller starts the next table at i. When all items
            // fit but the totals did not, i equals InvoiceItemsCount, so the next table draws no
            // rows and goes straight to the sum section.
            if (bSuccess)
            {
                return null;
            }
            else
            {
                return i;
            }
        }

        /// <summary>
        /// Index of the first item, or first payment for cash-sale documents, this table draws.
        /// </summary>
        protected readonly int _offset;

        /// <summary>
        /// Draws received payments from _offset onward, one row each, and returns the index of the
        /// first payment that does not fit, or null when all were drawn.
        /// </summary>
        private int? DrawPaymentTypeItems()
        {
            // Absolute Y of the first payment row: the row area top plus the offset added after
            // the header.
            double itemStartPosition = itemListStartY * PdfPage.Height + ItemListCurrentAbsoluteHeight;
            FontBold.Size = ItemFontSize;
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions()
            {
                Brush = PdfRendererConstants.BlackBrush,
                Font = Document.FontRegular,
            };
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Middle;
            slo.Y = itemStartPosition;
            sao.Font = FontBold;

            for (int i = _offset; i < Document.SaleVoucherPaymentTypes.Count; i++)
            {
                var saleVoucherPaymentType = Document.SaleVoucherPaymentTypes[i];

                // Each payment row needs one font height plus spacing, 9 + 1 = 10 with the default
                // spacing.
                float requiredSpace = 1 * (ItemFontSize + ItemAbsoluteSpacing);
                if (requiredSpace > _spaceLeft)
                {
                    return i;
                }

                sao.Font = FontBold;
                string name = saleVoucherPaymentType.GetLocalizedSaleVoucherPaymentTypeName(IsPrintingInEnglish);
                // Five cells per row: the localized payment type name in bold on the left, then
                // the received amount, exchange rate, rate quantity and amount in home currency,
                // right-aligned in FontNarrow.
                slo.X = FirstColumnCoordinatesX * PdfPage.Width;
                slo.Width = FirstColumnWidth * PdfPage.Width;
                slo.Height = Document.FontRegular.Size;
                PdfPage.Graphics.DrawString(name, sao, slo);

                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                sao.Font = FontNarrow;
                name = $"{saleVoucherPaymentType.ReceivedAmount:N2}";
                slo.X = SecondColumnCoordinatesX * PdfPage.Width;
                slo.Width = SecondColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString(name, sao, slo);

                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                name = $"{saleVoucherPaymentType.ExchangeRate:N2}";
                slo.X = ThirdColumnCoordinatesX * PdfPage.Width;
                slo.Width = ThirdColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString(name, sao, slo);

                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                name = $"{saleVoucherPaymentType.ExchangeRateQuantity:N2}";
                slo.X = FourthColumnCoordinatesX * PdfPage.Width;
                slo.Width = FourthColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString(name, sao, slo);

                name = $"{saleVoucherPaymentType.ReceivedAmountInHomeCurrency:N2}";
                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                slo.X = FifthColumnCoordinatesX * PdfPage.Width;
                slo.Width = FifthColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString(name, sao, slo);

                // Alignment returns to left for the next row's name cell, which keeps the same X
                // values.
                slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
                // The drawn position and the tracked height both advance by the font size plus 2,
                // while the budget shrinks by requiredSpace.
                slo.Y += slo.Height + 2;

                ItemListCurrentAbsoluteHeight += (float)Document.FontRegular.Size + 2;
                _spaceLeft -= requiredSpace;
            }

            return null;
        }

        /// <summary>
        /// Draws the home-currency total between two rules when it fits; otherwise returns the
        /// payment count so the next table skips the payment loop (its start index equals the
        /// count) and tries this section again.
        /// </summary>
        private int? DrawPaymentTypeSumSection()
        {
            // On a page 842 high the section is 42.1 high; it fits only when it plus 9 is less
            // than the unused part of the row area.
            float sectionHeight = SumSectionHeight * (float)PdfPage.Height;
            if (sectionHeight + ItemFontSize < _itemListAbsoluteHeight - ItemListCurrentAbsoluteHeight)
            {
                PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
                PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
                PdfBrush textBrush = new PdfBrush(new PdfRgbColor(0, 0, 0));
                // Unlike the item rows, this position already includes one font height.
                float itemStartPosition = itemListStartY * (float)PdfPage.Height + ItemFontSize;

                sao.Brush = textBrush;
                FontBold.Size = 10;
                sao.Font = FontNarrow;
                slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
                slo.VerticalAlign = PdfStringVerticalAlign.Top;
                slo.X = verticalPagePadding;
                // The label sits one font height below the top rule, with the total right-aligned
                // in the total column on the same line.
                slo.Y = itemStartPosition + ItemListCurrentAbsoluteHeight + ItemFontSize;
                slo.Width = 0.23f * PdfPage.Width;
                slo.Height = FontBold.Size;
                PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("TotalPricePassCurrencySymbol"), Document.HomeCurrencySymbol), sao, slo);
                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                slo.X = CelkemColumnX * PdfPage.Width;
                slo.Width = CelkemColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString(string.Format("{0:N2}", InvoiceTotalPriceWithVat), sao, slo);

                PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5), new PdfPoint(0.05f * PdfPage.Width, itemStartPosition + ItemListCurrentAbsoluteHeight), new PdfPoint((1f - 0.05f) * PdfPage.Width, itemStartPosition + ItemListCurrentAbsoluteHeight));
                PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5), new PdfPoint(0.05f * PdfPage.Width, itemStartPosition + ItemListCurrentAbsoluteHeight + sectionHeight), new PdfPoint((1f - 0.05f) * PdfPage.Width, itemStartPosition + ItemListCurrentAbsoluteHeight + sectionHeight));

                // Adds the absolute start position as well as the section height, as the item sum
                // section does.
                ItemListCurrentAbsoluteHeight += itemStartPosition + sectionHeight;
                return null;
            }

            // Count of payments, not an item index; see the summary above.
            return Document.SaleVoucherPaymentTypes.Count;
        }

        /// <summary>
        /// Draws the totals under the last item between two rules: the sum of the items, the paid
        /// advances when any were deducted, the rounding when it is not zero and the amount to pay.
        /// Returns false without drawing when the section does not fit in the item area, so the
        /// caller draws it on the next page.
        /// </summary>
        private bool DrawSumSection(PdfInvoiceSumData data)
        {
            // Paid advances show when either the price or the VAT part deducted from items is
            // non-zero.
            bool hasLiquidation = data.SumLiquidationPriceFromItems != 0 || data.SumLiquidationVatFromItems != 0;
            bool hasRounding = CanShowLineWithRounding(data.Rounding);
            float rowHeight = ItemFontSize + 3;
            // 0.05 of the page holds three rows; each further row adds its own height.
            float sectionHeight = SumSectionHeight * (float)PdfPage.Height + (hasLiquidation && hasRounding ? rowHeight : 0);
            // The space check is on the absolute row area, not on _spaceLeft.
            if (sectionHeight + ItemFontSize >= _itemListAbsoluteHeight - ItemListCurrentAbsoluteHeight)
            {
                return false;
            }

            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            float itemStartPosition = itemListStartY * (float)PdfPage.Height + ItemFontSize;
            // Absolute Y of the top rule, one font height below the bottom of the last row.
            float top = itemStartPosition + ItemListCurrentAbsoluteHeight;
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5), new PdfPoint(0.05f * PdfPage.Width, top), new PdfPoint((1f - 0.05f) * PdfPage.Width, top));

            sao.Brush = PdfRendererConstants.BlackBrush;
            FontNarrow.Size = ItemFontSize;
            FontBold.Size = ItemFontSize;
            slo.VerticalAlign = PdfStringVerticalAlign.Top;
            slo.Height = ItemFontSize;
            slo.Y = top + 3;

            DrawSumRow(sao, slo, GetLocalizedString("SumOfItems"), FontNarrow, data.SumOfItemsPrice, data.SumOfItemsVat);
            if (hasLiquidation)
            {
                slo.Y += rowHeight;
                DrawSumRow(sao, slo, GetLocalizedString("PaidAdvance"), FontNarrow, data.SumLiquidationPriceFromItems, data.SumLiquidationVatFromItems);
            }
            if (hasRounding)
            {
                slo.Y += rowHeight;
                // Rounding shows only its amount in the total column, since price and VAT are
                // passed as null.
                DrawSumRow(sao, slo, GetLocalizedString("Rounding"), FontNarrow, null, null, data.Rounding.Value);
            }
            slo.Y += rowHeight;
            // The amount to pay is labelled with the foreign currency symbol or code, or the home
            // symbol.
            DrawSumRow(sao, slo, $"{GetLocalizedString("TotalToPayUpperCase")} {GetCurrencySymbol()}", FontBold, null, null, data.TotalToPay);

            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5), new PdfPoint(0.05f * PdfPage.Width, top + sectionHeight), new PdfPoint((1f - 0.05f) * PdfPage.Width, top + sectionHeight));

            // As in the payment sum section, the tracked height becomes the absolute bottom of
            // the section, which the footer starts from.
            ItemListCurrentAbsoluteHeight += itemStartPosition + sectionHeight;
            return true;
        }

        /// <summary>
        /// One totals row: the label in the name column and the amounts in the price, VAT and
        /// total columns that are shown. The total is price plus VAT unless given.
        /// </summary>
        private void DrawSumRow(PdfStringAppearanceOptions sao, PdfStringLayoutOptions slo, string label, PdfFont font, decimal? price, decimal? vat, decimal? total = null)
        {
            // Reuses the caller's layout options, so slo.Y must already be on this row; X, width
            // and alignment are set here for each cell.
            sao.Font = font;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.X = verticalPagePadding;
            // The label spans from NazevColumnX to CenaColumnX, the whole width left of the price
            // column.
            slo.Width = (CenaColumnX - NazevColumnX) * PdfPage.Width;
            PdfPage.Graphics.DrawString(label, sao, slo);

            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            if (price.HasValue && VisibleCol[4])
            {
                slo.X = CenaColumnX * PdfPage.Width;
                slo.Width = CenaColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString($"{price.Value:N2}", sao, slo);
            }
            if (vat.HasValue && VisibleCol[6])
            {
                slo.X = DphColumnX * PdfPage.Width;
                slo.Width = DphColumnWidth * PdfPage.Width;
                PdfPage.Graphics.DrawString($"{vat.Value:N2}", sao, slo);
            }
            // The total column is drawn for every row regardless of VisibleCol[7]: 100 price and
            // 21 VAT give 121.00; with both null and no total it shows 0.00.
            slo.X = CelkemColumnX * PdfPage.Width;
            slo.Width = CelkemColumnWidth * PdfPage.Width;
            PdfPage.Graphics.DrawString($"{total ?? (price ?? 0) + (vat ?? 0):N2}", sao, slo);
        }

        private string GetCurrencySymbol()
        {
            // Foreign documents use the foreign symbol, or the currency code when the symbol is
            // blank or whitespace.
            return Document.IsInForeignCurrency ? (Document.ForeignCurrencySymbol.IsNullOrWhiteSpace() ? Document.ForeignCurrencyCode : Document.ForeignCurrencySymbol) : Document.HomeCurrencySymbol;
        }

        /// <summary>
        /// Draws one item row and its descriptions; returns false without drawing when the row with
        /// its descriptions does not fit, and true for child rows that are skipped.
        /// </summary>
        private bool DrawItem(int index)
        {
            PdfDocumentItem item = GetDocumentItem(index);
            bool hasRegistrationNumber = RegistrationNumberSection.CanShowRegistrationNumberSection(item);
            // A note joins the title only when there is no registration number section; otherwise
            // it is passed to that section through hasNote.
            bool hasNote = IsDocumentItemNotePrinted && !string.IsNullOrEmpty(item.Note);
            bool hasOnlyNote = hasNote && !hasRegistrationNumber;

            // Reset fonts
            FontNarrow.Size = ItemFontSize;
            FontBold.Size = ItemFontSize;

            string code = string.Empty;
            if (IsItemTemplateCodePrinted && !string.IsNullOrEmpty(item.Code))
            {
                code = item.Code + ": ";
            }

            // Examples: code "A1" with no text and note "x" gives "A1: x" (no comma after ": ");
            // no code, text "Box" and note "red" gives "Box, red".
            string title = code;
            if (!string.IsNullOrEmpty(item.Text))
            {
                title += item.Text;
            }

            if (hasOnlyNote)
            {
                if (!string.IsNullOrEmpty(title) && !title.EndsWith(": "))
                {
                    title += ", ";
                }
                title += item.Note;
            }

            int lineCount;
            // The title wraps inside the name column width set by Init.
            float availableNameWidthAbsolute = NazevColumnWidth * (float)PdfPage.Width;
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            PdfBrush textBrush = new PdfBrush(new PdfRgbColor(0, 0, 0));

            sao.Brush = textBrush;
            sao.Font = FontBold;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Top;
            slo.X = verticalPagePadding;
            slo.Y = (itemListStartY * PdfPage.Height) + ItemListCurrentAbsoluteHeight;
            slo.Width = availableNameWidthAbsolute;
            // Child rows of a set are skipped without using space unless child printing is allowed
            // or the set mixes VAT rates; printed children use the narrow font and a left inset of
            // 0.08 instead of 0.07.
            if (item.RelationType == (int)DocumentItemRelationType.CompletRelation || item.RelationType == (int)DocumentItemRelationType.SuiteRelation)
            {
                if (IsStockItemChildPrintingAllowed || item.HasCompletOrSuiteRelationWithDifferentVatRate)
                {
                    sao.Font = FontNarrow;
                    slo.X = 0.08f * PdfPage.Width;
                }
                else
                {
                    return true;
                }
            }
            // Lines needed: wrapped title lines plus registration number rows, at least 1; a
            // two-line title with default spacing needs 2 * 9 + 1 = 19.
            var linesInTitle = PdfTextEngine.WrapString(title, sao.Font, slo.Width, true).Count;
            var registrationNumberSection = new RegistrationNumberSection(PdfResourceManager, FontItalic, PdfCultureInfo, hasNote, verticalPagePadding, PdfPage.Width);
            lineCount = linesInTitle;
            if (hasRegistrationNumber)
            {
                lineCount += registrationNumberSection.GetRegistrationNumberSectionRowCount(item);
            }
            if (lineCount == 0)
            {
                lineCount = 1;
            }
            float spaceNeeded = (lineCount * ItemFontSize) + ItemAbsoluteSpacing;
            // Descriptions are counted in the same check, so they normally fit once the row is
            // drawn.
            if (spaceNeeded + GetItemDescriptionSpace(item) > _spaceLeft)
                return false;
            if (VisibleCol[0])
            {
                PdfPage.Graphics.DrawContentAndWrapIfNeeded(slo, sao, title);
            }

            // Template types 4 and 6 with a zero unit price show only the title; their amounts are
            // left blank but the row still consumes its space.
            if ((item.ItemTemplateType == 4 || item.ItemTemplateType == 6)
                && (IsStockItemChildPrintingAllowed || item.IsCompletOrSuiteWithChildrenInDifferentVatRate)
                && item.UnitPrice == 0)
            {
                ItemListCurrentAbsoluteHeight += (ItemFontSize * lineCount) + ItemAbsoluteSpacing;
                _spaceLeft -= spaceNeeded;
                return true;
            }

            sao.Font = FontNarrow;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // Mnozstvi 

            slo.X = CountColumn1X * PdfPage.Width;            // Missing left padding
            slo.Width = CountColumn1Width * PdfPage.Width;

            if (VisibleCol[1])
                PdfPage.Graphics.DrawString($"{item.Quantity:### ### ##0.####}", sao, slo);

            // Mnozstvi JM
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.X = CountColumn2X * PdfPage.Width;
            // A null unit prints as empty; longer units are cut to their first four characters,
            // and the box width is the measured text width.
            string properUnit = item.Unit ?? string.Empty;
            if (properUnit.Length > 4)
            {
                properUnit = properUnit.Substring(0, 4);
            }

            slo.Width = PdfTextEngine.MeasureString(properUnit, FontNarrow).Width;
            if (VisibleCol[1])
                PdfPage.Graphics.DrawString(properUnit, sao, slo);

            // Jedotkova cena
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = JCenaColumn1X * PdfPage.Width;                     // +10px col spacing
            slo.Width = JCenaColumn1Width * PdfPage.Width;

            if (VisibleCol[2])
                PdfPage.Graphics.DrawString($"{item.UnitPrice:### ### ##0.00##}", sao, slo);

            if (bIsPolozkySDPH)
            {
                // For template types 4 and 6 the set-level flag, when present, overrides the
                // item's own included-VAT flag.
                bool isVatIncluded = item.IsVatIncluded;
                // castovi polozky musi mit jednotne nastaveno priznak slucovani
                if (item.ItemTemplateType.In(4, 6))
                {
                    if (item.CompletOrSuiteItemsIsVatIncluded.HasValue)
                    {
                        isVatIncluded = item.CompletOrSuiteItemsIsVatIncluded.Value;
                    }
                }

                // Items without included VAT already hold the price without VAT; a null unit price
                // counts as 0.
                decimal unitPriceWithoutVat = isVatIncluded ? CalculatePriceWithoutVatFromPriceWithVat(item.UnitPrice ?? 0, item.VatRate) : item.UnitPrice ?? 0;
                slo.X = JCenaBezDphColumn1X * PdfPage.Width;
                slo.Width = JCenaBezDphColumn1Width * PdfPage.Width;
                PdfPage.Graphics.DrawString($"{unitPriceWithoutVat:### ### ##0.00##}", sao, slo);
            }

            // Sleva
            if (item.DiscountPercentage != 0)
            {
                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                slo.X = SlevaColumnX * PdfPage.Width;
                slo.Width = SlevaColumnWidth * PdfPage.Width;
                if (VisibleCol[3])
                    PdfPage.Graphics.DrawString($"{item.DiscountPercentage:#0.00}%", sao, slo);
            }

            // Cena bez DPH
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = CenaColumnX * PdfPage.Width;
            slo.Width = CenaColumnWidth * PdfPage.Width;
            if (VisibleCol[4])
                PdfPage.Graphics.DrawString($"{item.Price:N2}", sao, slo);

            // DPH (%)
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = DphPercColumnX * PdfPage.Width;
            slo.Width = DphPercColumnWidth * PdfPage.Width;

            if (VisibleCol[5])
                PdfPage.Graphics.DrawString($"{GetVatRateValueByDocItemVatRate(item.VatRate)}", sao, slo);

            // DPH (kc)
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = DphColumnX * PdfPage.Width;
            slo.Width = DphColumnWidth * PdfPage.Width;
            if (VisibleCol[6])
                PdfPage.Graphics.DrawString($"{item.PriceVat:N2}", sao, slo);

            // Celkem
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = CelkemColumnX * PdfPage.Width;
            slo.Width = CelkemColumnWidth * PdfPage.Width;
            // The row total is Price plus PriceVat.
            if (VisibleCol[7])
                PdfPage.Graphics.DrawString($"{item.Price + item.PriceVat:N2}", sao, slo);
            if (hasRegistrationNumber)
            {
                // The registration number block starts below the title, offset by its wrapped line
                // count times the font size.
                registrationNumberSection.DrawSection(slo, sao, item, ItemFontSize * linesInTitle, PdfPage);
            }

            // Rows advance by the full line count, including registration number rows, plus
            // spacing.
            ItemListCurrentAbsoluteHeight += (ItemFontSize * lineCount) + ItemAbsoluteSpacing;
            _spaceLeft -= spaceNeeded;
            // Print of brief description on next line
            if (IsItemTemplateDescriptionPrinted)
            {
                // sao.Font is FontNarrow at this point, matching the font GetItemDescriptionSpace
                // measured with.
                var briefDescription = IsPrintingInEnglish ? item.BriefDescriptionInEnglish : item.BriefDescription;
                if (!string.IsNullOrWhiteSpace(briefDescription))
                {
                    // The row is already committed at this point. Space for the descriptions was
                    // checked together with the row before it was drawn.
                    bool canBePrinted = DrawItemDescription(slo, sao, briefDescription);
                    if (!canBePrinted)
                    {
                        return false;
                    }
                }

                briefDescription = IsPrintingInEnglish ? item.DetailedDescriptionInEnglish : item.DetailedDescription;
                if (!string.IsNullOrWhiteSpace(briefDescription))
                {
                    bool canBePrinted = DrawItemDescription(slo, sao, briefDescription);
                    if (!canBePrinted)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Draws a description across the full table width below the current row, after removing
        /// HTML tags; returns false without drawing when it exceeds _spaceLeft.
        /// </summary>
        private bool DrawItemDescription(PdfStringLayoutOptions slo, PdfStringAppearanceOptions sao, string briefDescription)
        {
            briefDescription = briefDescription.RemoveHtmlTags();

            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Top;
            slo.X = verticalPagePadding;
            slo.Y = (itemListStartY * PdfPage.Height) + ItemListCurrentAbsoluteHeight;
            slo.Width = PdfPage.Width - (2 * slo.X);

            // Needed space: wrapped lines times 9 plus spacing, as in GetItemDescriptionSpace.
            float descriptionLength = (PdfTextEngine.WrapString(briefDescription, sao.Font, slo.Width, true).Count * ItemFontSize) + ItemAbsoluteSpacing;
            if (descriptionLength > _spaceLeft)
            {
                return false;
            }

            // The drawing call's returned value is taken as the drawn height and converted to a
            // page fraction.
            float descriptionHeight = (float)(Convert.ToSingle(PdfPage.Graphics.DrawContentAndWrapIfNeeded(slo, sao, briefDescription)) / PdfPage.Height);
            // The drawn height moves itemListStartY down, so every later row on this page starts
            // below the description.
            itemListStartY = itemListStartY + descriptionHeight;
            _spaceLeft -= descriptionLength;
            return true;
        }

        /// <summary>
        /// Space the item's brief and detailed descriptions will take, measured in FontNarrow at
        /// full table width after removing HTML tags; 0 when descriptions are not printed. Blank
        /// descriptions add nothing.
        /// </summary>
        private float GetItemDescriptionSpace(PdfDocumentItem item)
        {
            if (!IsItemTemplateDescriptionPrinted)
            {
                return 0;
            }

            double width = PdfPage.Width - (2 * verticalPagePadding);
            float space = 0;
            foreach (var description in new[]
                     {
                         IsPrintingInEnglish ? item.BriefDescriptionInEnglish : item.BriefDescription,
                         IsPrintingInEnglish ? item.DetailedDescriptionInEnglish : item.DetailedDescription
                     })
            {
                if (!string.IsNullOrWhiteSpace(description))
                {
                    space += (PdfTextEngine.WrapString(description.RemoveHtmlTags(), FontNarrow, width, true).Count * ItemFontSize) + ItemAbsoluteSpacing;
                }
            }

            return space;
        }

        protected abstract string GetVatRateValueByDocItemVatRate(int vatRate);

        protected abstract void SetPdfInvoiceSumData(PdfInvoiceSumData data);

        /// <summary>
        /// Draws the rule at the bottom of the header band and the column captions inside it,
        /// honouring the same column flags and positions as DrawItem.
        /// </summary>
        protected void DrawHeader()
        {
            double headerTopLineVerPos = (_positionY + HeaderHeight - TopPaddingMove) * PdfPage.Height;
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5), new PdfPoint(0.05f * PdfPage.Width, headerTopLineVerPos), new PdfPoint((1f - 0.05f) * PdfPage.Width, headerTopLineVerPos));

            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            PdfBrush textBrush = new PdfBrush(new PdfRgbColor(0, 0, 0));
            FontNarrow.Size = ItemFontSize;

            sao.Brush = textBrush;
            // The first caption uses size 9; the size is set to 8 for the remaining captions.
            FontRegular.Size = ItemFontSize;
            sao.Font = FontRegular;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Middle;
            slo.X = verticalPagePadding;
            slo.Y = _positionY * PdfPage.Height;
            slo.Width = NazevColumnWidth * PdfPage.Width;
            slo.Height = HeaderHeight * PdfPage.Height;
            if (VisibleCol[0])
            {
                PdfPage.Graphics.DrawString(GetLocalizedString("SupplyLabelling"), sao, slo);
            }

            // QUANTITY:
            FontRegular.Size = 8;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = CountColumn1X * PdfPage.Width;            // Missing left padding
            slo.Width = CountColumn1Width * PdfPage.Width;
            if (VisibleCol[1])
                PdfPage.Graphics.DrawString(GetLocalizedString("Quantity"), sao, slo);

            // UNIT PRICE:
            slo.X = JCenaColumn1X * PdfPage.Width;            // +10px col spacing
            slo.Width = JCenaColumn1Width * PdfPage.Width;
            if (VisibleCol[2])
                PdfPage.Graphics.DrawString(GetLocalizedString("UnitPrice"), sao, slo);

            // SDPH UNIT PRICE: if current item HasAnyDocItemIncludedVat
            if (bIsPolozkySDPH)
            {
                slo.X = JCenaBezDphColumn1X * PdfPage.Width;
                slo.Width = JCenaBezDphColumn1Width * PdfPage.Width;
                slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
                PdfPage.Graphics.DrawString(GetLocalizedString("UnitPriceWithoutVat"), sao, slo);
            }

            // DISCOUNT:
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = SlevaColumnX * PdfPage.Width;
            slo.Width = SlevaColumnWidth * PdfPage.Width;
            if (VisibleCol[3] && _bIsSleva)
                PdfPage.Graphics.DrawString(GetLocalizedString("Discount"), sao, slo);

            // PRICE :
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = CenaColumnX * PdfPage.Width;
            slo.Width = CenaColumnWidth * PdfPage.Width;
            if (VisibleCol[4])
                PdfPage.Graphics.DrawString(GetLocalizedString("Price"), sao, slo);

            // VAT PERCENTAGE:
            slo.X = DphPercColumnX * PdfPage.Width;
            slo.Width = DphPercColumnWidth * PdfPage.Width;
            if (VisibleCol[5])
                PdfPage.Graphics.DrawString(GetLocalizedString("VatPercentage"), sao, slo);

            // VAT:
            slo.X = DphColumnX * PdfPage.Width;
            slo.Width = DphColumnWidth * PdfPage.Width;
            if (VisibleCol[6])
                PdfPage.Graphics.DrawString(GetLocalizedString("Vat"), sao, slo);

            // TOTAL PRICE
            slo.X = CelkemColumnX * PdfPage.Width;
            slo.Width = CelkemColumnWidth * PdfPage.Width;
            if (VisibleCol[7])
            {
                // Foreign-currency documents use a caption without the currency.
                var caption = Document.IsInForeignCurrency ? GetLocalizedString("TotalPriceWithoutCurrency") : GetLocalizedString("TotalPrice");
                PdfPage.Graphics.DrawString(caption, sao, slo);
            }
        }

        /// <summary>
        /// Draws InvoiceText across the full table width just below the header band, then moves the
        /// row area down by its measured height and takes the same height off both space measures.
        /// </summary>
        private void DrawTitle()
        {
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            PdfBrush textBrush = new PdfBrush(new PdfRgbColor(0x00, 0x00, 0x7F));
            FontRegular.Size = ItemFontSize;

            FontRegular.Size = 10;
            sao.Brush = textBrush;
            sao.Font = FontRegular;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Top;
            slo.X = verticalPagePadding;
            // Placed under the header band plus RowSpacingHeight; DrawHeader later draws the
            // captions above it.
            slo.Y = (_positionY + HeaderHeight) * PdfPage.Height + RowSpacingHeight;
            slo.Width = PdfPage.Width - (2 * slo.X);
            float titleStartPageAbs =
                Convert.ToSingle(PdfPage.Graphics.DrawContentAndWrapIfNeeded(slo, sao, InvoiceText));
            TitleHeight = (float)(titleStartPageAbs / PdfPage.Height);
            itemListStartY += TitleHeight;
            _spaceLeft -= titleStartPageAbs;
            _itemListAbsoluteHeight -= titleStartPageAbs;
        }

        /// <summary>
        /// Draws the detail text, English when printing in English, below the title and shrinks the
        /// row area by its drawn height the same way DrawTitle does.
        /// </summary>
        private void DrawDetailText()
        {
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            FontRegular.Size = ItemFontSize;

            FontRegular.Size = 10;
            sao.Font = FontRegular;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Top;
            slo.X = verticalPagePadding;
            // itemListStartY already includes the title height here, because DrawTitle runs first.
            slo.Y = itemListStartY * PdfPage.Height + RowSpacingHeight;
            slo.Width = PdfPage.Width - (2 * slo.X);
            var text = IsPrintingInEnglish ? DetailTextInEnglish : DetailText;
            float titleStartPageAbs =
                Convert.ToSingle(PdfPage.Graphics.DrawContentAndWrapIfNeeded(slo, sao, text));
            float detailText = (float)(titleStartPageAbs / PdfPage.Height);
            itemListStartY += detailText;
            _spaceLeft -= titleStartPageAbs;
            _itemListAbsoluteHeight -= titleStartPageAbs;
        }

        /// <summary>
        /// False for null and for zero, so the rounding row and its extra height appear only for a
        /// non-zero rounding.
        /// </summary>
        private bool CanShowLineWithRounding(decimal? roundingValue)
        {
            return roundingValue != null ? roundingValue.Value != 0 : false;
        }

        #region Squared section of Payment

        /// <summary>
        /// Draws the header band of the payment table: the same rule as DrawHeader and five
        /// captions in the payment column layout at size 8.
        /// </summary>
        private void DrawPaymentTypeHeader()
        {
            PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5),
                new PdfPoint(0.05f * PdfPage.Width, (_positionY + HeaderHeight - TopPaddingMove) * PdfPage.Height),
                new PdfPoint((1f - 0.05f) * PdfPage.Width, (_positionY + HeaderHeight - TopPaddingMove) * PdfPage.Height));
            PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            PdfBrush textBrush = new PdfBrush(new PdfRgbColor(0, 0, 0));
            FontNarrow.Size = ItemFontSize;

            sao.Brush = textBrush;
            FontRegular.Size = 8;
            sao.Font = FontRegular;
            slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
            slo.VerticalAlign = PdfStringVerticalAlign.Middle;
            slo.X = FirstColumnCoordinatesX * PdfPage.Width;
            slo.Y = _positionY * PdfPage.Height;
            slo.Width = FirstColumnWidth * PdfPage.Width;
            slo.Height = HeaderHeight * PdfPage.Height;
            PdfPage.Graphics.DrawString(GetLocalizedString("PaymentTypeForm"), sao, slo);

            // Received
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = SecondColumnCoordinatesX * PdfPage.Width;
            slo.Width = SecondColumnWidth * PdfPage.Width;
            PdfPage.Graphics.DrawString(GetLocalizedString("Received"), sao, slo);

            // Received rate
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = ThirdColumnCoordinatesX * PdfPage.Width;
            slo.Width = ThirdColumnWidth * PdfPage.Width;
            PdfPage.Graphics.DrawString(GetLocalizedString("ExchangeRate"), sao, slo);

            // Received rate quantity
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = FourthColumnCoordinatesX * PdfPage.Width;
            slo.Width = FourthColumnWidth * PdfPage.Width;
            PdfPage.Graphics.DrawString(GetLocalizedString("Quantity"), sao, slo);

            // Received in home currency
            slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
            slo.X = FifthColumnCoordinatesX * PdfPage.Width;
            slo.Width = FifthColumnWidth * PdfPage.Width;
            PdfPage.Graphics.DrawString(string.Format(GetLocalizedString("TotalPricePassCurrencySymbol"), Document.HomeCurrencySymbol), sao, slo);
        }

        #endregion
        #endregion

        #region Abstracts

        /// <summary>
        /// Returns the item at an index from _offset up to InvoiceItemsCount - 1.
        /// </summary>
        protected abstract Velsara.Pdf.Model.PdfDocumentItem GetDocumentItem(int index);

        private ResourceManager pdfResourceManager;
        private CultureInfo pdfCultureInfo;

        #endregion

        /// <summary>
        /// Called after SetPdfInvoiceSumData, only for Slovak.
        /// </summary>
        protected abstract void SetPdfInvoiceSumDataForSk(PdfInvoiceSumData data);

        /// <summary>
        /// Used by DrawItem to derive the unit price without VAT for items whose price includes
        /// VAT.
        /// </summary>
        protected abstract decimal CalculatePriceWithoutVatFromPriceWithVat(decimal documentItemUnitPrice,
            int documentItemVatRate);

        /// <summary>
        /// True for the table that draws the title and optional detail text.
        /// </summary>
        protected readonly bool _firstTable;
    }
}
