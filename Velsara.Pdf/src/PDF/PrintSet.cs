/*
 * Lays out the shared head, frame and footer pieces of a business document on a PDF page;
 * subclasses supply every data value through the abstract properties and draw the item table and
 * footer themselves. InitAndCreatePdf loads the localized labels, tries to load the logo and stamp
 * images, and calls InitDocument. InitDocument adds a framed page, draws the head sections, lets
 * the subclass draw items, and passes the items' height as a fraction of page height to
 * DrawFooter. All drawing goes through one shared StringLayout, StringAppearance and the
 * FontRegular and FontBold objects, so each step sets the size, font, brush, alignment and box it
 * needs rather than trusting what the previous step left. Positions are mostly fractions of
 * PdfPage.Width and PdfPage.Height, so the layout scales with the page size.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Model;
using Velsara.Pdf.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract partial class PrintSet : PdfSet
    {
        /// <summary>
        /// Becomes true only as the last step of InitAndCreatePdf. If any earlier step throws, it
        /// stays false.
        /// </summary>
        public bool IsPrintSetInited = false;
        /// <summary>
        /// These label fields stay null until PopiskyInitialize runs. The head sections format them
        /// with string.Format, so they must not be drawn before that call.
        /// </summary>
        private string _dodavatelPopisek;
        private string _odberatelPopisek;
        private string _dodavatelModrePopisek1;
        private string _dodavatelModrePopisek2;
        private string _dodavatelModrePopisek3;
        private string _dodavatelTelefonPopisek;
        private string _dodavatelMobilPopisek;
        private string _dodavatelEmailPopisek;
        private string _varObjednavkaPopisek;
        private string _varObjednavkaPopisek2;
        private string _odberatelIcPopisek;
        private string _odberatelDicPopisek;
        private string _odberatelIcDphPopisek;
        private string _provozovnaPopisek;
        protected const float Epsilon = 1f;
        /// <summary>
        /// This may be null. The constructor and SetPropertiesDependingOnCulture reach it only
        /// through null-conditional checks.
        /// </summary>
        public readonly PdfAdditionalData PdfAdditionalData;

        #region Abstract properties & methods

        public abstract string NazevFirmy { get; }
        public abstract string Ulice { get; }
        public abstract string Number { get; }
        public abstract string PSC { get; }
        public abstract string Mesto { get; }
        public abstract string IC { get; }
        public abstract string DIC { get; }
        public abstract string ICDPH { get; }
        public abstract string Telefon { get; }
        public abstract string Mobil { get; }
        public abstract string Email { get; }
        public abstract string WWW { get; }
        protected abstract ImageSupport Logo { get; }
        protected abstract ImageSupport Stamp { get; }
        protected abstract string CompanyRegister { get; }
        public abstract string CisloDokladu { get; }
        public abstract DateTime DatVystav { get; }
        public abstract string CisloObjednavky { get; }
        public abstract DateTime? DateTo { get; }
        public abstract string DenObjednavky { get; }
        public abstract string IcOdberatel { get; }
        public abstract string DicOdberatel { get; }
        public abstract string IcDphOdberatel { get; }
        public abstract string SpolecnostOdberatel { get; }
        public abstract string UtvarOdberatel { get; }
        public abstract string JmenoOdberatel { get; }
        public abstract string UliceOdberatel { get; }
        public abstract string PscOdberatel { get; }
        public abstract string MestoOdberatel { get; }
        public abstract string ZemeOdberatel { get; }
        public abstract string TelefonOdberatel { get; }
        public abstract string MobilOdberatel { get; }
        public abstract string JmenoVystavil { get; }
        public abstract string EmailVystavil { get; }
        public abstract string Poznamka { get; }
        protected abstract string FooterCreatedInLabel { get; }
        protected abstract bool CreateLinkToWeb { get; }
        protected abstract string WebAddress { get; }
        protected abstract string WebAddressWithHttp { get; }
        public abstract bool IsStockItemChildPrintingAllowed { get; }
        public abstract bool IsEmailOnInvoicePrinted { get; }
        public abstract bool IsItemTemplateCodePrinted { get; }
        public abstract bool IsDocumentItemNotePrinted { get; }
        public abstract bool IsItemTemplateDescriptionPrinted { get; }
        protected abstract bool AddRowToCustomerSection { get; set; }
        public abstract DocumentTypeEnum DocumentTypeParsed { get; }
        protected abstract float DrawDocumentItems();
        protected abstract void DrawFooter(float relativePositionY, PdfImage stamp);
        public abstract string GetFileName();

        #endregion Abstract properties & methods

        /// <summary>
        /// AddHeadline draws this text as the blue right-hand headline. It has no initializer, so
        /// it is null unless a subclass overrides it.
        /// </summary>
        protected virtual string InvoiceDokladPopisek { get; }
        protected virtual bool IsNonVatPayer => false;
        protected virtual string CompanyInvoiceWarning => null;
        protected virtual float FooterMinHeight => 0.23f;

        protected float ItemHeadPositionY = 0.305f;

        /// <summary>
        /// Set once in the constructor. Later culture checks in this class test PdfCultureInfo or
        /// PdfAdditionalData directly rather than this flag.
        /// </summary>
        protected bool IsPrintingInEnglish { get; set; }

        #region Constructor

        protected PrintSet(PdfAdditionalData pdfAdditionalData, Dictionary<string, object> context,
            LanguageTypeEnum language)
            : base(context, language)
        {
            PdfAdditionalData = pdfAdditionalData;

            PdfCultureInfo = pdfAdditionalData?.PdfPrintingCultureInfo;
            // This is true only when a printing culture is supplied and its CompareInfo equals the
            // one for en-GB. A null pdfAdditionalData gives false and a null PdfCultureInfo.
            IsPrintingInEnglish = pdfAdditionalData?.PdfPrintingCultureInfo
                                      != null && pdfAdditionalData.PdfPrintingCultureInfo.CompareInfo.Equals(
                                          CultureInfo.GetCultureInfo("en-GB").CompareInfo);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The order is required: the labels must exist before DrawHead formats them, and the
        /// images must be resolved before InitDocument draws them.
        /// </summary>
        protected virtual void InitAndCreatePdf()
        {
            PopiskyInitialize();
            // The boolean results are not checked. AddSupplierSection and DrawStamp test the
            // images for null instead.
            BasicPdfRenderer.TryGetImage(Logo, out PdfImage logo);
            BasicPdfRenderer.TryGetImage(Stamp, out PdfImage stamp);
            InitDocument(logo, stamp);
            IsPrintSetInited = true;
        }

        /// <summary>
        /// Checks only whether the renderer can turn the image into a PdfImage. The converted image
        /// is thrown away.
        /// </summary>
        public static bool IsImageValid(ImageSupport imageSupport)
        {
            return BasicPdfRenderer.TryGetImage(imageSupport, out PdfImage _);
        }

        /// <summary>
        /// Looks up each label once by resource key. Formatted labels such as the IC and phone ones
        /// are used as string.Format patterns in AddSupplierSection.
        /// </summary>
        private void PopiskyInitialize()
        {
            _dodavatelPopisek = GetLocalizedString("DodavatelPopisek");
            _odberatelPopisek = GetLocalizedString("OdberatelPopisek");
            _dodavatelModrePopisek1 = GetLocalizedString("DodavatelModrePopisek1");
            _dodavatelModrePopisek2 = GetLocalizedString("DodavatelModrePopisek2");
            _dodavatelModrePopisek3 = GetLocalizedString("DodavatelModrePopisek3");
            _dodavatelTelefonPopisek = GetLocalizedString("DodavatelTelefonPopisek");
            _dodavatelMobilPopisek = GetLocalizedString("DodavatelMobilPopisek");
            _dodavatelEmailPopisek = GetLocalizedString("DodavatelEmailPopisek");
            _varObjednavkaPopisek = GetLocalizedString("ObjednavkaPopisek");
            _varObjednavkaPopisek2 = GetLocalizedString("ObjednavkaPopisek2");
            _odberatelIcPopisek = GetLocalizedString("OdberatelIcPopisek");
            _odberatelDicPopisek = GetLocalizedString("OdberatelDicPopisek");
            _odberatelIcDphPopisek = GetLocalizedString("OdberatelIcDphPopisek");
            _provozovnaPopisek = GetLocalizedString("ProvozovnaPopisek");
        }

        protected virtual void InitDocument(PdfImage logo, PdfImage stamp)
        {
            AddPage();
            DrawHead(logo);
            // DrawDocumentItems returns a height in points. Dividing by page height gives the
            // fraction DrawFooter expects. For example, 421 pt on an 842 pt page gives 0.5.
            float docItemsHeightInPt = DrawDocumentItems();
            float relativeHeight = docItemsHeightInPt / (float)PdfPage.Height;
            DrawFooter(relativeHeight, stamp);
        }

        /// <summary>
        /// Each section sets its own positions. AddDocumentOrderSection is an empty hook by
        /// default, so a subclass can add content without reordering the others.
        /// </summary>
        protected virtual void DrawHead(PdfImage logo)
        {
            AddHeadline();
            AddSupplierSection(logo);
            AddDocumentNumbersSection();
            AddDocumentOrderSection();
            AddCustomerSection();
        }

        /// <summary>
        /// Both strings are bottom-aligned in a band from the page top down to 3.3% of page height,
        /// minus 2 pt. That band ends just above the frame line AddPage draws at 0.033 of the
        /// height.
        /// </summary>
        protected void AddHeadline()
        {
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
            StringLayout.Height = ((PdfPage.Height * 0.033f) - 2);
            StringLayout.Width = PdfPage.Width * 0.37f;
            StringLayout.X = PdfPage.Width * 0.05f;
            StringLayout.Y = 0;
            // The wrap width is three times the layout width minus 40. On a 595 pt wide page the
            // box is 220.15 pt, so the wrap width is 620.45 pt.
            PdfPage.Graphics.DrawString(BasicPdfRenderer.WrapString(NazevFirmy, FontBold, StringLayout.Width * 3 - 40),
                StringAppearance, StringLayout);
            // The second string keeps the first one's font, height, Y and bottom alignment. Its
            // right-aligned box spans 0.37 to 0.95 of the width, so it ends on the frame's right
            // edge.
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            StringLayout.Width = PdfPage.Width * 0.58f;
            StringLayout.X = PdfPage.Width * 0.37f;
            PdfPage.Graphics.DrawString(InvoiceDokladPopisek, StringAppearance, StringLayout);
        }

        protected void AddSupplierSection(PdfImage logo)
        {
            // For an issued delivery note or a received invoice, the left box carries the customer
            // label. AddCustomerSection swaps the labels the same way.
            string title = DocumentTypeParsed.In(DocumentTypeEnum.IssuedStandardDeliveryNote,
                DocumentTypeEnum.ReceivedStandardInvoice)
                    ? _odberatelPopisek
                    : _dodavatelPopisek;
            // The font objects are shared, so this size change stays in effect for later sections
            // until another step resets it.
            FontRegular.Size = 8;
            PdfSize pdfTextSize =
                 PdfTextEngine.MeasureString(title, FontRegular);
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = pdfTextSize.Height;
            StringLayout.Width = pdfTextSize.Width;
            StringLayout.X = PdfPage.Width * 0.07f;
            StringLayout.Y = 0.04f * PdfPage.Height;
            PdfPage.Graphics.DrawString(title, StringAppearance, StringLayout);
            if (logo != null)
            {
                // The logo is scaled so its longer side is 18% of the page width, keeping its
                // aspect ratio. For example, a 300×150 logo on a 595 pt page gets scale 107.1/300
                // = 0.357 and is drawn at about 107×54 pt.
                const double maxWidthPercent = 0.18d;
                double scale = maxWidthPercent * PdfPage.Width
                          / Math.Max(logo.Width, logo.Height);
                PdfPage.Graphics.DrawImage(logo,
                    PdfPage.Width * 0.07f,
                    0.04f * PdfPage.Height + FontBold.Size + 4,
                    logo.Width * scale,
                    logo.Height * scale);
            }

            FontBold.Size = 10;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontBold;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.Y = PdfPage.Height * 0.04f;
            // Number is appended only when Ulice is not blank. An empty Number leaves a trailing
            // space.
            string street = string.IsNullOrWhiteSpace(Ulice) ? string.Empty : $"{Ulice} {Number}";
            if (logo == null)
            {
                // Without a logo, the address starts where the logo would be and spans 0.45 of the
                // page width (0.52W − 0.07W). It also starts slightly lower, at 0.048 of the
                // height.
                StringLayout.X = PdfPage.Width * 0.07f;
                const double maxWidthPercent = 0.52d;
                StringLayout.Width = maxWidthPercent * PdfPage.Width - StringLayout.X;
                StringLayout.Y = PdfPage.Height * 0.048f;
            }
            else
            {
                // With a logo, the address moves to 0.28 of the width with a fixed 145 pt box. The
                // street is shortened to fit that box.
                StringLayout.X = PdfPage.Width * 0.28f;
                const double maxWidth = 145;
                street = BasicPdfRenderer.ShortenText(street, maxWidth, FontBold, out _);
                StringLayout.Width = maxWidth;
            }

            // The box is eight bold lines tall for Czech and seven otherwise, for example 8 × 10 =
            // 80 pt. The blue lines below are positioned from this height.
            int lineCount = Language == LanguageTypeEnum.Czech ? 8 : 7;
            StringLayout.Height = lineCount * FontBold.Size;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            string nazevFirmy = NazevFirmy;
            // The shortened name is what gets drawn, but the blank check tests the original
            // NazevFirmy.
            nazevFirmy = BasicPdfRenderer.ShortenText(nazevFirmy,
                StringLayout.Width, FontBold, out PdfSize _);
            if (!string.IsNullOrWhiteSpace(NazevFirmy))
            {
                sb.AppendLine(nazevFirmy);
            }
            if (!string.IsNullOrWhiteSpace(Ulice)) sb.AppendLine(street);
            string cityLine = string.Empty;
            if (!string.IsNullOrWhiteSpace(PSC))
            {
                cityLine = PSC + " ";
            }
            if (!string.IsNullOrWhiteSpace(Mesto))
            {
                cityLine += Mesto;
            }
            // The city line is appended even when both PSC and Mesto are blank, which leaves an
            // empty line. The country line below is always present.
            sb.AppendLine(cityLine);
            string country = PdfStrings.HomeCountry;
            if (PdfCultureInfo == CultureInfo.GetCultureInfo("en-GB"))
            {
                country = PdfStrings.HomeCountryInEnglish;
            }
            sb.AppendLine(country);
            PdfPage.Graphics.DrawString(sb.ToString(), StringAppearance, StringLayout);

            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            // The first blue line sits one regular line (9 + 1 pt) above the bottom of the address
            // box. Without a logo it moves 5 pt further up, so it overlaps the box's last reserved
            // line.
            StringLayout.Y += StringLayout.Height - (FontRegular.Size + 1);
            if (logo == null)
            {
                StringLayout.Y -= 5;
            }
            StringLayout.Height = FontRegular.Size;
            // IC is always drawn, even when empty. DIC is drawn only when not null or empty, and
            // ICDPH only for Slovak output, so the number of rows varies from one to three.
            PdfPage.Graphics.DrawString(string.Format(_dodavatelModrePopisek1, IC),
                StringAppearance, StringLayout);
            if (!string.IsNullOrEmpty(DIC))
            {
                StringLayout.Y += StringLayout.Height + 1;
                PdfPage.Graphics.DrawString(string.Format(_dodavatelModrePopisek2, DIC), StringAppearance, StringLayout);
            }
            if (Language == LanguageTypeEnum.Slovak)
            {
                StringLayout.Y += StringLayout.Height + 1;
                PdfPage.Graphics.DrawString(string.Format(_dodavatelModrePopisek3,
                    ICDPH), StringAppearance, StringLayout);
            }
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.Height = FontRegular.Size;
            StringLayout.Y += StringLayout.Height + 1;
            // Phone and mobile rows are always drawn, so an empty value still shows its formatted
            // label. Each row advances by the 9 pt height plus 1.
            PdfPage.Graphics.DrawString(string.Format(_dodavatelTelefonPopisek, Telefon),
                StringAppearance, StringLayout);
            StringLayout.Y += StringLayout.Height + 1;
            PdfPage.Graphics.DrawString(string.Format(_dodavatelMobilPopisek, Mobil),
                StringAppearance, StringLayout);
            StringLayout.Y += StringLayout.Height + 1;
            string emailLine = string.Format(_dodavatelEmailPopisek, Email);
            PdfSize emailLineSize =
                PdfTextEngine.MeasureString(emailLine, FontRegular);
            float heightOfNewlineShown = (float)StringLayout.Height + 1;
            // If the formatted email line is at least as wide as the box, the box grows to 9 + 9 +
            // 1 = 19 pt so the text can wrap onto a second line. The WWW row is then pushed down
            // by 19 pt instead of 10.
            if (emailLineSize.Width >= StringLayout.Width)
            {
                StringLayout.Height += StringLayout.Height + 1;
                heightOfNewlineShown = (float)StringLayout.Height;
            }
            PdfPage.Graphics.DrawString(emailLine, StringAppearance, StringLayout);
            // The height is reset after the email row so the WWW row is a single 9 pt line.
            StringLayout.Height = FontRegular.Size;
            StringLayout.Y += heightOfNewlineShown;
            PdfPage.Graphics.DrawString(WWW, StringAppearance, StringLayout);
        }

        /// <summary>
        /// Draws the order number and order date on the row below the symbol row, right of the
        /// head divider. Documents without an order number leave the row empty.
        /// </summary>
        protected virtual void AddDocumentNumbersSection()
        {
            if (string.IsNullOrWhiteSpace(CisloObjednavky))
                return;

            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            // These rows sit in the right column at 0.54 of the width, 12 pt below the supplier
            // title's Y. The customer box, at 0.082 of the height for most document types, starts
            // below them.
            StringLayout.X = 0.54 * PdfPage.Width;
            StringLayout.Y = 0.04f * PdfPage.Height + FontRegular.Size + 3;
            StringLayout.Width = 0.39 * PdfPage.Width;
            StringLayout.Height = FontRegular.Size;
            PdfPage.Graphics.DrawString(string.Format(_varObjednavkaPopisek, CisloObjednavky), StringAppearance, StringLayout);

            // The date row is drawn only when DenObjednavky is not blank. Its label is joined with
            // a space, not used as a format pattern like the order-number label.
            if (!string.IsNullOrWhiteSpace(DenObjednavky))
            {
                StringLayout.Y += StringLayout.Height + 3;
                PdfPage.Graphics.DrawString($"{_varObjednavkaPopisek2} {DenObjednavky}", StringAppearance, StringLayout);
            }
        }

        /// <summary>
        /// Empty hook in the head order, called between the number rows and the customer box;
        /// subclasses override it to add order details.
        /// </summary>
        protected virtual void AddDocumentOrderSection()
        {
            // No order to add
        }

        protected void AddCustomerSection()
        {
            // Cash bills of sale and cash bill returns have no customer box at all. Nothing is
            // drawn and no layout state is changed for them.
            if (DocumentTypeParsed.In(
                DocumentTypeEnum.IssuedCashBillOfSale,
                DocumentTypeEnum.IssuedCashBillReturn))
                return; // No customer in of these documents

            float relativePositionX = 0.54f;
            // For an issued delivery note the box starts at the frame top (0.033 of the height);
            // otherwise it starts at 0.082, below the order-number rows.
            float relativePositionY = DocumentTypeParsed == DocumentTypeEnum.IssuedStandardDeliveryNote
                    ? 0.033f
                    : 0.082f;
            // When a subclass sets AddRowToCustomerSection, the box grows from 0.146 to 0.196 of
            // the page height to make room for an extra row.
            float rowForOrderNumberCorrection = AddRowToCustomerSection ? 0.05f : 0f;
            string title = DocumentTypeParsed.In(
                            DocumentTypeEnum.IssuedStandardDeliveryNote,
                            DocumentTypeEnum.ReceivedStandardInvoice)
                        ? _dodavatelPopisek
                        : _odberatelPopisek;
            FontRegular.Size = 8;
            const float rectanglePositionCorrection = 0;
            float relX = relativePositionX;
            float relY = relativePositionY + 0.01f - rectanglePositionCorrection;

            // Height and vertical alignment are not set before the title is drawn, so they carry
            // over from the previous section.
            PdfSize pdfTextSize =
                      PdfTextEngine.MeasureString(title,
                      FontRegular);
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringAppearance.Font = FontRegular;
            StringLayout.Width = pdfTextSize.Width;
            StringLayout.X = relX * PdfPage.Width;
            StringLayout.Y = relY * PdfPage.Height;
            PdfPage.Graphics.DrawString(title,
                StringAppearance, StringLayout);
            float relYRectangle = relativePositionY - rectanglePositionCorrection;
            float relHeightRectangle = (0.146f + rowForOrderNumberCorrection);
            // The 2 pt black rectangle spans 0.52 to 0.95 of the width, so its right side lines up
            // with the page frame.
            PdfPen pdfpenLine = new PdfPen(new PdfRgbColor(0, 0, 0), 2);
            PdfPage.Graphics.DrawRectangle(pdfpenLine,
                0.52f * PdfPage.Width,
                relYRectangle * PdfPage.Height,
                0.43f * PdfPage.Width,
                relHeightRectangle * PdfPage.Height);
            // The labels start at 0.61 of the width in a 0.14 W column. Each row advances by 9 + 3
            // pt.
            float relativePositionX2 = relativePositionX + 0.07f;
            float relativePositionY2 = relativePositionY + 0.01f - rectanglePositionCorrection;
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = relativePositionX2 * PdfPage.Width;
            StringLayout.Y = relativePositionY2 * PdfPage.Height;
            StringLayout.Width = 0.14f * PdfPage.Width;
            StringLayout.Height = FontRegular.Size;
            PdfPage.Graphics.DrawString(_odberatelIcPopisek,
                StringAppearance, StringLayout);
            StringLayout.Y += StringLayout.Height + 3;
            PdfPage.Graphics.DrawString(_odberatelDicPopisek, StringAppearance, StringLayout);
            if (Language == LanguageTypeEnum.Slovak)
            {
                StringLayout.Y += StringLayout.Height + 3;
                // The Slovak third label gets a wider 0.15 W box.
                StringLayout.Width = 0.15f * PdfPage.Width;
                PdfPage.Graphics.DrawString(_odberatelIcDphPopisek, StringAppearance, StringLayout);
            }
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            // The values are right-aligned in a 0.18 W box running from 0.75 to 0.93 of the width.
            // Y is reset so each value lines up with its label row.
            StringLayout.X += 0.14f * PdfPage.Width;
            StringLayout.Y = relativePositionY2 * PdfPage.Height;
            StringLayout.Width = 0.18f * PdfPage.Width;
            PdfPage.Graphics.DrawString(IcOdberatel, StringAppearance, StringLayout);
            StringLayout.Y += StringLayout.Height + 3;
            PdfPage.Graphics.DrawString(DicOdberatel, StringAppearance, StringLayout);
            if (Language == LanguageTypeEnum.Slovak)
            {
                StringLayout.Y += StringLayout.Height + 3;
                PdfPage.Graphics.DrawString(IcDphOdberatel, StringAppearance, StringLayout);
            }
            float relativePositionX3 = relativePositionX + 0.03f;
            // The address starts 5% of the page height below the box top, or 6% for Slovak, to
            // clear the two or three ID rows.
            float relYProjectNote = relativePositionY + 0.05f - rectanglePositionCorrection;
            if (Language == LanguageTypeEnum.Slovak)
            {
                relYProjectNote = relativePositionY + 0.06f - rectanglePositionCorrection;
            }
            FontBold.Size = 10;
            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.X = relativePositionX3 * PdfPage.Width;
            StringLayout.Y = relYProjectNote * PdfPage.Height;
            StringLayout.Width = 0.35f * PdfPage.Width;
            // Six bold lines (60 pt) are reserved for the address text returned by GetAddress.
            StringLayout.Height = FontBold.Size * 6;
            PdfPage.Graphics.DrawString(BasicPdfRenderer.GetAddress(SpolecnostOdberatel, UtvarOdberatel, JmenoOdberatel,
                UliceOdberatel, PscOdberatel, MestoOdberatel, ZemeOdberatel), StringAppearance, StringLayout);

            // The phone row starts 2 pt below the reserved address height. The numbers start 25 pt
            // right of the "Tel.:" label.
            if (!string.IsNullOrWhiteSpace(TelefonOdberatel) || !string.IsNullOrWhiteSpace(MobilOdberatel))
            {
                StringLayout.Y = StringLayout.Y + FontBold.Size * 6 + 2;
                StringAppearance.Font = FontRegular;
                StringLayout.Height = FontRegular.Size * 2;
                PdfPage.Graphics.DrawString("Tel.:", StringAppearance, StringLayout);
                StringLayout.X = StringLayout.X + 25;
                if (!string.IsNullOrWhiteSpace(TelefonOdberatel))
                {
                    PdfPage.Graphics.DrawString(TelefonOdberatel, StringAppearance, StringLayout);
                    // When both numbers exist, the mobile number goes one bold line (10 pt) below
                    // the telephone. Otherwise it takes the telephone's row.
                    StringLayout.Y = StringLayout.Y + 1 * FontBold.Size;
                }
                if (!string.IsNullOrWhiteSpace(MobilOdberatel))
                {
                    PdfPage.Graphics.DrawString(MobilOdberatel, StringAppearance, StringLayout);
                }
            }
        }

        /// <summary>
        /// Works out footer Y positions in points from relativePositionY, a fraction of page
        /// height. When bDanOdvedeZakaznik is true, that line goes one regular-font line below the
        /// current position and the fraction advances by 0.02. For example, with 0.5, an 842 pt
        /// page and a 10 pt font: fDanOdvedeZakaznikPositionY = 431, relativePositionY = 0.52,
        /// fVystavilPositionY ≈ 437.8. That last value becomes ≈ 440.8 when Poznamka is blank.
        /// </summary>
        protected void SetPositions(bool bDanOdvedeZakaznik,
            ref float relativePositionY,
            ref float fDanOdvedeZakaznikPositionY,
            ref float fVystavilPositionY)
        {
            if (bDanOdvedeZakaznik)
            {
                fDanOdvedeZakaznikPositionY = relativePositionY * (float)PdfPage.Height + (float)FontRegular.Size;
                relativePositionY += 0.02f;
            }
            fVystavilPositionY = relativePositionY * (float)PdfPage.Height;
            if (string.IsNullOrWhiteSpace(Poznamka))
            {
                fVystavilPositionY += 3f;
            }
        }

        protected List<Tuple<List<PdfTextLine>, double>> SplitNoteByPageHeight()
        {
            // The font size must be set before measuring, because the wrap below uses
            // StringAppearance.Font and the line-height math assumes 10 pt.
            FontRegular.Size = 10;
            double lineHeight = FontRegular.Size;
            // The usable lines are the space between the bottom line at 0.97 H minus three lines
            // and the header band (0.033 H plus one line), minus one more line, divided by the
            // line height. On an 842 pt page: (816.74 − 30 − 37.786 − 10) / 10 = 73.9, which is
            // floored to 73.
            int maximumCanDrawNoteLines = (int)Math.Floor((0.97f * PdfPage.Height
                                                - 3 * FontRegular.Size
                                                - (0.033f * PdfPage.Height + FontRegular.Size)
                                                - FontRegular.Size)
                                                / lineHeight);
            // The note is wrapped to the page width without side paddings and split by the line
            // limit. Each batch is paired with its height in points, line count × 10, for the
            // footer to place page by page.
            List<Tuple<List<PdfTextLine>, double>> result = PdfTextEngine.WrapString(Poznamka,
                StringAppearance.Font, PageWidthWithoutSidePaddings, true)
                .Split(maximumCanDrawNoteLines)
                .Select(lineBatch => lineBatch.ToList()).Select(lineBatch =>
                new Tuple<List<PdfTextLine>, double>(lineBatch, lineBatch.Count * lineHeight))
                .ToList();
            return result;
        }

        /// <summary>
        /// Every page gets the same frame, from 0.05 to 0.95 of the width and 0.033 to 0.97 of the
        /// height. The footer line is drawn 14 pt above the frame bottom using the 7 pt font.
        /// </summary>
        protected void AddPage()
        {
            InitPage();
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine,
                0.05f * PdfPage.Width,
                (PdfFixedDocument.Pages.Count == 1 ? 0.033f : 0.033f) * PdfPage.Height,
                0.9f * PdfPage.Width,
                (PdfFixedDocument.Pages.Count == 1 ? 0.937f : 0.937f) * PdfPage.Height);
            FontRegular.Size = 7;
            var pdfTextSize = PdfTextEngine.MeasureString(FooterCreatedInLabel, FontRegular);
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.Height = pdfTextSize.Height;
            StringLayout.Width = pdfTextSize.Width;
            StringLayout.X = 0.07f * PdfPage.Width;
            StringLayout.Y = 0.97f * PdfPage.Height - FontRegular.Size * 2;
            PdfPage.Graphics.DrawString(FooterCreatedInLabel, StringAppearance, StringLayout);
            if (CreateLinkToWeb)
            {
                // The web address is placed right after the label text, with a small extra gap for
                // Slovak. It is underlined at the bottom of its box.
                StringLayout.X += pdfTextSize.Width;
                if (Language == LanguageTypeEnum.Slovak)
                    StringLayout.X += 0.0025f * PdfPage.Width;
                pdfTextSize =
                    PdfTextEngine.MeasureString(WebAddress, FontRegular);
                StringLayout.Width = pdfTextSize.Width;
                PdfPage.Graphics.DrawString(WebAddress,
                    StringAppearance, StringLayout);
                PdfPage.Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 0.5),
                    new PdfPoint(StringLayout.X, StringLayout.Y + StringLayout.Height),
                    new PdfPoint(StringLayout.X + StringLayout.Width, StringLayout.Y + StringLayout.Height));
                // A link annotation covering the same box as the drawn address opens
                // WebAddressWithHttp. The visible text comes from WebAddress, so the two can
                // differ.
                PdfLinkAnnotation pdfLinkAnnotation = new PdfLinkAnnotation();
                PdfPage.Annotations.Add(pdfLinkAnnotation);
                pdfLinkAnnotation.VisualRectangle = new PdfVisualRectangle(
                    StringLayout.X,
                    StringLayout.Y,
                    StringLayout.Width,
                    StringLayout.Height);
                PdfUriAction pdfUriAction = new PdfUriAction
                {
                    URI = WebAddressWithHttp
                };
                pdfLinkAnnotation.Action = pdfUriAction;
            }
            // The second footer label is right-aligned in a box from 0.69 to 0.93 of the width, on
            // the same line as the creation label.
            StringLayout.X = 0.69 * PdfPage.Width;
            pdfTextSize = PdfTextEngine.MeasureString(GetLocalizedString("FooterPHLabel"), FontRegular);
            StringLayout.Height = pdfTextSize.Height;
            StringLayout.Width = 0.24f * PdfPage.Width;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            PdfPage.Graphics.DrawString(GetLocalizedString("FooterPHLabel"), StringAppearance, StringLayout);
            // Pages.Count is printed as the page number. The line appears only once the document
            // has more than one page, 30 pt above the frame bottom, right-aligned to 0.93 of the
            // width.
            if (PdfFixedDocument.Pages.Count > 1)
            {
                FontRegular.Size = 10;
                StringAppearance.Font = FontRegular;
                StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
                StringLayout.X = 0.07f * PdfPage.Width;
                StringLayout.Y = 0.97f * PdfPage.Height - FontRegular.Size * 3;
                StringLayout.Height = FontRegular.Size;
                StringLayout.Width = 0.93f * PdfPage.Width - StringLayout.X;
                PdfPage.Graphics.DrawString(string.Format("Strana {0} dokladu {1}",
                    PdfFixedDocument.Pages.Count, CisloDokladu),
                    StringAppearance, StringLayout);
            }
        }

        #endregion Methods

        #region Marked methods

        /// <summary>
        /// Sets additional properties depending on the culture, e.g. the payment type name
        /// </summary>
        protected override void SetPropertiesDependingOnCulture()
        {
            // Only an en-GB printing culture replaces PaymentTypeName, by looking up the payment
            // type code. Every other culture leaves the shared PdfAdditionalData unchanged.
            if (PdfAdditionalData?.PdfPrintingCultureInfo != null
                && PdfAdditionalData.PdfPrintingCultureInfo.CompareInfo.Equals(
                    CultureInfo.GetCultureInfo("en-GB").CompareInfo))
            {
                PdfAdditionalData.PaymentTypeName =
                    PaymentTypePdfExtensions.GetLocalizedPaymentTypeName(PdfAdditionalData.PaymentTypeCode);
            }
        }

        /// <summary>
        /// The title goes at usedHeight; the name goes to its right on the same line; the email,
        /// when enabled, goes directly below the name. The return value is the name height plus the
        /// email height, so the title's own height is not counted.
        /// </summary>
        protected double DrawIssued(double usedHeight)
        {
            double widthUsedByIssuedTitle = DrawIssuedTitle(usedHeight);
            double heightUsedByIssuedName = DrawIssuedName(usedHeight, widthUsedByIssuedTitle);
            double heightUsedByEmail = DrawIssuedEmail(usedHeight + heightUsedByIssuedName, widthUsedByIssuedTitle);
            return (heightUsedByIssuedName + heightUsedByEmail);
        }

        /// <summary>
        /// Returns the title's measured width so the values can start just to its right.
        /// </summary>
        private double DrawIssuedTitle(double usedHeight)
        {
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            FontRegular.Size = 10;
            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            var pdfTextSize = PdfTextEngine.MeasureString(GetLocalizedString("VystavilPopisek"), FontRegular);
            double issuedTextWidth = pdfTextSize.Width;
            StringLayout.X = 0.07f * PdfPage.Width;
            StringLayout.Y = usedHeight;
            StringLayout.Height = pdfTextSize.Height;
            StringLayout.Width = issuedTextWidth;
            PdfPage.Graphics.DrawString(GetLocalizedString("VystavilPopisek"), StringAppearance, StringLayout);
            return issuedTextWidth;
        }

        private double DrawIssuedName(double usedHeight, double widthUsedByIssuedTitle)
        {
            return DrawIssuedValue(JmenoVystavil, usedHeight, widthUsedByIssuedTitle);
        }

        private double DrawIssuedEmail(double usedHeight, double widthUsedByIssuedTitle)
        {
            // With email printing disabled, nothing is drawn and 0 is returned, so DrawIssued's
            // total is just the name height.
            return IsEmailOnInvoicePrinted ? DrawIssuedValue(EmailVystavil, usedHeight, widthUsedByIssuedTitle) : 0;
        }

        private double DrawIssuedValue(string issuedValue, double usedHeight, double widthUsedByIssuedTitle)
        {
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            // The value starts one 9 pt font size to the right of the title. It may extend to 3 pt
            // short of the page's middle, so it stays in the left half of the page.
            StringLayout.X = 0.07f * PdfPage.Width + widthUsedByIssuedTitle + FontRegular.Size;
            StringLayout.Y = usedHeight;
            StringLayout.Height = 2 * FontRegular.Size;
            StringLayout.Width = 0.5 * PdfPage.Width - StringLayout.X - 3;
            // The value returned by DrawContentAndWrapIfNeeded is what DrawIssued adds up as the
            // height used, and it also places the email row.
            return PdfPage.Graphics.DrawContentAndWrapIfNeeded(StringLayout, StringAppearance, issuedValue);
        }

        /// <summary>
        /// The stamp is drawn at 0.07 of the width, one regular-font size below usedHeight, using
        /// whatever size FontRegular last had. Its dimensions come from GetStampSize.
        /// </summary>
        protected void DrawStamp(float usedHeight, PdfImage stamp)
        {
            if (stamp == null)
            {
                return; // No picture to reserve heigh in the UI page
            }
            var logoSize = this.BasicPdfRenderer.GetStampSize(stamp);
            PdfPage.Graphics.DrawImage(stamp,
                0.07f * PdfPage.Width,
                usedHeight + FontRegular.Size,
                logoSize.Width,
                logoSize.Height);
        }

        #endregion Marked methods
    }
}
