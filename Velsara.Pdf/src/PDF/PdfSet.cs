/*
 * Holds the shared state for building one PDF with the Mivoza library: a fixed document, the
 * current page, four embedded Roboto fonts, reusable string layout and appearance objects, and a
 * context dictionary from the caller. The constructor fills defaults into the context, loads the
 * fonts and creates the document. A derived class then calls InitPage before reading any padding
 * property, because each one scales the current page size. Localized text comes from the
 * PdfStrings resources in PdfCultureInfo. TrySaveAsFile or ExportAsPdf draws the watermark and
 * writes the finished document out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Watermark;
using Velsara.Pdf.Resources;

namespace Velsara.Pdf.PDF
{
    public class PdfSet
    {
        protected const string FontPath = "Velsara.Pdf.Fonts.";
        public const string TitleKey = "Title";

        /// <summary>
        /// This is the caller's dictionary itself, so keys the constructor adds are visible to the
        /// caller too.
        /// </summary>
        protected readonly Dictionary<string, object> Context;
        private readonly WatermarkOptions watermarkOptions;

        public PdfUnicodeTrueTypeFont FontRegular;
        public PdfUnicodeTrueTypeFont FontBold;
        public PdfUnicodeTrueTypeFont FontNarrow;
        public PdfUnicodeTrueTypeFont FontItalic;

        public readonly PdfFixedDocument PdfFixedDocument;
        public PdfPage PdfPage;

        public PdfStringAppearanceOptions StringAppearance;
        public readonly PdfStringLayoutOptions StringLayout;

        /// <summary>
        /// Globalization and localization in a PDF.
        /// </summary>
        private CultureInfo pdfCultureInfo;

        protected internal readonly LanguageTypeEnum Language;

        private string homeCurrencySymbol;

        private string homeCurrencyCode;

        private ResourceManager pdfResourceManager;

        /// <summary>
        /// On the A4 page set by InitPage, 594.72 × 0.05 gives about 29.74 points. These padding
        /// properties throw while PdfPage is still null.
        /// </summary>
        protected virtual double AbsoluteSidePadding
        {
            get { return PdfPage.Width * 0.05f; }
        }

        protected double AbsoluteTopPadding
        {
            get { return PdfPage.Height * 0.033f; }
        }

        protected double VerticalPagePadding
        {
            get { return 0.07f * PdfPage.Width; }
        }

        /// <summary>
        /// Keeps 86% of the width, removing 7% per side (the VerticalPagePadding amount). On A4
        /// this is about 511.46 points.
        /// </summary>
        protected double PageWidthWithoutSidePaddings
        {
            get { return PdfPage.Width - 0.14f * PdfPage.Width; }
        }

        protected double BottomPadding
        {
            get { return 0.03f * PdfPage.Height; }
        }

        public BasicPdfRenderer BasicPdfRenderer
        {
            // Each read constructs a new renderer, so keep the result when you need it more than
            // once.
            get { return new BasicPdfRenderer(); }
        }

        internal string HomeCurrencySymbol
        {
            // The result is cached on first read, so later changes to the thread's UI culture are
            // ignored. The test compares collation rules with cs-CZ, but the resource is fetched
            // in PdfCultureInfo, which may be a different culture.
            get
            {
                return homeCurrencySymbol ?? (homeCurrencySymbol = Thread.CurrentThread.CurrentUICulture.CompareInfo.Equals(CultureInfo.GetCultureInfo("cs-CZ").CompareInfo)
                    ? GetLocalizedString("CzechCurrencySymbol")
                    : GetLocalizedString("EuCurrencyCode"));
            }
        }

        internal string HomeCurrencyCode
        {
            get
            {
                return homeCurrencyCode ?? (homeCurrencyCode = Thread.CurrentThread.CurrentUICulture.CompareInfo.Equals(CultureInfo.GetCultureInfo("cs-CZ").CompareInfo)
                    ? GetLocalizedString("CzechCurrencyCode")
                    : GetLocalizedString("EuCurrencyCode"));
            }
        }

        public CultureInfo PdfCultureInfo
        {
            // Falls back to the thread's current culture on first read and keeps it. Assigning
            // null makes the next read take the current culture again.
            get { return pdfCultureInfo ?? (pdfCultureInfo = CultureInfo.CurrentCulture); }
            set
            {
                if (pdfCultureInfo == value)
                {
                    return;
                }

                pdfCultureInfo = value;
            }
        }

        protected ResourceManager PdfResourceManager
        {
            get { return pdfResourceManager ?? (pdfResourceManager = PdfStrings.ResourceManager); }
        }

        /// <summary>
        /// Order matters. Context is assigned before LoadFonts, so an override can pass it to
        /// LoadFont. Language is assigned last, so it still holds its default value during
        /// LoadFonts. A null context throws at the first ContainsKey.
        /// </summary>
        public PdfSet(Dictionary<string, object> context, LanguageTypeEnum language)
        {
            // Missing partner country keys are stored as empty strings, which changes the caller's
            // dictionary.
            if (!context.ContainsKey("BusinessPartnerCountry"))
            {
                context.Add("BusinessPartnerCountry", string.Empty);
            }

            if (!context.ContainsKey("BusinessPartnerDeliveryCountry"))
            {
                context.Add("BusinessPartnerDeliveryCountry", string.Empty);
            }

            object watermarkOptionsObject;
            // A value of another type throws InvalidCastException here. Without the key,
            // watermarkOptions stays null.
            if (context.TryGetValue("WatermarkOptions", out watermarkOptionsObject))
            {
                watermarkOptions = (WatermarkOptions)watermarkOptionsObject;
            }

            Context = context;

            LoadFonts();

            object titleObject;
            // A missing or null title becomes an empty string. A non-string value makes the cast
            // below throw.
            if (!context.TryGetValue(TitleKey, out titleObject) || titleObject == null)
            {
                titleObject = string.Empty;
            }

            PdfFixedDocument = new PdfFixedDocument
            {
                DocumentInformation = new PdfDocumentInformation
                {
                    Title = (string)titleObject
                }
            };

            StringAppearance = new PdfStringAppearanceOptions();
            StringLayout = new PdfStringLayoutOptions();

            Language = language;
        }

        /// <summary>
        /// This is virtual and called from the base constructor, so an override runs before the
        /// derived constructor body.
        /// </summary>
        protected virtual void LoadFonts()
        {
            FontRegular = LoadFontRegular();
            FontBold = LoadFontBold();
            FontNarrow = LoadFontNarrow();
            FontItalic = LoadFontItalic();
        }

        /// <summary>
        /// Builds the font from a Stream stored under fontKey, and the using block disposes that
        /// stream once the font exists. A null context, a missing key or a non-Stream value all end
        /// in the exception below.
        /// </summary>
        protected PdfUnicodeTrueTypeFont LoadFont(Dictionary<string, object> context, string fontKey, double size)
        {
            if (context != null && context.ContainsKey(fontKey))
            {
                using (var stream = context[fontKey] as Stream)
                {
                    if (stream != null)
                        return new PdfUnicodeTrueTypeFont(stream, size, true);
                }
            }

            throw new Exception("Unable to load PDF font: " + fontKey + "!");
        }

        private PdfUnicodeTrueTypeFont LoadFontRegular()
        {
            // Regular and bold start at 12 points, narrow and italic at 9.
            var fontTableStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FontPath + "Roboto-Regular.ttf");
            return new PdfUnicodeTrueTypeFont(fontTableStream, 12, true);
        }

        private PdfUnicodeTrueTypeFont LoadFontBold()
        {
            var fontTableStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FontPath + "Roboto-Bold.ttf");
            return new PdfUnicodeTrueTypeFont(fontTableStream, 12, true);
        }

        private PdfUnicodeTrueTypeFont LoadFontNarrow()
        {
            var fontTableStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FontPath + "RobotoCondensed-Regular.ttf");
            return new PdfUnicodeTrueTypeFont(fontTableStream, 9, true);
        }

        private PdfUnicodeTrueTypeFont LoadFontItalic()
        {
            var fontTableStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FontPath + "Roboto-Italic.ttf");
            return new PdfUnicodeTrueTypeFont(fontTableStream, 9, true);
        }

        protected void InitPage()
        {
            // Each call appends a new page and makes it the current PdfPage.
            PdfPage = PdfFixedDocument.Pages.Add();
            // 594.72 × 841.68 points is A4. The culture hook runs after this, so an override can
            // rely on the page size.
            SetPageSize(594.72, 841.68); //A4 
            SetPropertiesDependingOnCulture();
        }

        protected void SetPageSize(double width, double height)
        {
            PdfPage.Width = width;
            PdfPage.Height = height;
        }

        /// <summary>
        /// Saves generated PDF document to defined stream.
        /// </summary>
        /// <param name="stream">The stream to save the file.</param>
        public bool TrySaveAsFile(Stream stream)
        {
            // Returns true whenever Save completes; failures surface as exceptions, not false.
            // Each call runs AddWatermark before saving.
            AddWatermark();
            PdfFixedDocument.Save(stream);
            return true;
        }

        /// <summary>
        /// Gets a generated pdf document in byte stream.
        /// </summary>
        /// <returns></returns>
        public System.IO.Stream ExportAsPdf()
        {
            AddWatermark();

            // The caller owns the returned MemoryStream and must dispose it.
            var fileStream = new MemoryStream();

            // The stream position is set back to zero after saving, so the reader can read it
            // from the start.
            PdfFixedDocument.Save(fileStream);
            fileStream.Position = 0;

            return fileStream;
        }

        private void AddWatermark()
        {
            // The options come from the context and may be null. The page settings are based on
            // FontBold.
            PdfFixedDocument.DrawWatermark(watermarkOptions, WatermarkPageSettings.Create(FontBold));
        }

        /// <summary>
        ///     Gets localized string for PDF
        /// </summary>
        /// <param name="resource">Key to resource dictionary</param>
        /// <returns>Localized string</returns>
        public string GetLocalizedString(string resource)
        {
            // ResourceManager.GetString returns null when no resource matches the key.
            return PdfResourceManager.GetString(resource, PdfCultureInfo);
        }

        protected virtual void SetPropertiesDependingOnCulture()
        {
        }
    }
}
