/*
 * Renders text with inline markup as a single PDF page whose size is fitted to the rendered
 * content. The text is split into lines, and each line into segments around the ##BoldOn##,
 * ##BoldOff##, ##SmallOn## and ##SmallOff## markers. Markers switch the current font or its size;
 * other segments are measured, drawn left to right, and extend the tracked width. Each line's
 * tallest segment moves the next line down. The constructor must render before sizing the page,
 * because the width and height are only known once every line has been measured.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Velsara.Pdf.Constants;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public class PdfParagon : PdfSet
    {
        public const string FontMonospacedFullName = "CourierPrime-Regular.ttf";
        public const string FontMonospacedBoldFullName = "CourierPrime-Bold.ttf";

        PdfUnicodeTrueTypeFont FontMonospaced { get; set; }
        PdfUnicodeTrueTypeFont FontMonospacedBold { get; set; }

        /// <summary>
        /// Running extents of the drawn content, both starting at zero; they become the final page
        /// size.
        /// </summary>
        double UsedHeight { get; set; }
        double UsedWidth { get; set; }

        protected override double AbsoluteSidePadding => 15;

        public PdfParagon(string paragonContent, Dictionary<string, object> context) 
            : base(context, LanguageTypeEnum.Czech)
        {
            // The page must exist before drawing, and SetPageSize runs last because it needs the
            // extents gathered during rendering.
            InitPage();
            RenderContent(paragonContent);
            SetPageSize(UsedWidth, UsedHeight);
        }

        protected override void LoadFonts()
        {
            FontMonospaced = LoadFontMonospaced();
            FontMonospacedBold = LoadFontMonospacedBold();
        }

        void RenderContent(string paragonContent)
        {
            // The current font is not reset at a line break, so bold or small text carries on into
            // the following lines until its Off marker.
            PdfFont actualFont = FontMonospaced;
            StringAppearance.Font = actualFont;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;

            var lines = paragonContent.Split('\n');
            foreach (var contentLine in lines)
            {
                StringLayout.Y = UsedHeight;
                StringLayout.X = AbsoluteSidePadding;

                double lineHeight = 0;
                // The capturing group makes Regex.Split return the markers as separate items, so
                // each marker can be matched by string equality below.
                foreach (var value in Regex.Split(contentLine, "(##BoldOn##|##BoldOff##|##SmallOn##|##SmallOff##)"))
                {
                    if (value == "##BoldOn##")
                    {
                        actualFont = FontMonospacedBold;
                        StringAppearance.Font = actualFont;
                    }
                    else if (value == "##BoldOff##")
                    {
                        actualFont = FontMonospaced;
                        StringAppearance.Font = actualFont;
                    }
                    else if (value == "##SmallOn##")
                    {
                        // Size is changed on the current font object itself, so switching fonts
                        // after this keeps the other font's own size.
                        actualFont.Size = 10;
                        StringAppearance.Font = actualFont;
                    }
                    else if (value == "##SmallOff##")
                    {
                        actualFont.Size = 12;
                        StringAppearance.Font = actualFont;
                    }
                    else
                    {
                        var lineSize = PdfTextEngine.MeasureString(value, actualFont);
                        // The line's height is its tallest segment; for segments 14 and 11 high,
                        // the next line starts 14 lower.
                        lineHeight = Math.Max(lineHeight, lineSize.Height);
                        StringLayout.Width = lineSize.Width;
                        StringLayout.Height = lineSize.Height;

                        PdfPage.Graphics.DrawString(value, StringAppearance, StringLayout);

                        StringLayout.X += lineSize.Width;
                        // Width includes the right padding: text ending at X = 200 gives a used
                        // width of 215.
                        UsedWidth = Math.Max(UsedWidth, StringLayout.X + AbsoluteSidePadding);
                    }
                }

                UsedHeight += lineHeight;
            }
        }

        PdfUnicodeTrueTypeFont LoadFontMonospaced()
        {
            // The font is read from an embedded resource named after the file constant, at size
            // 12.
            var fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Velsara.Pdf.Fonts." + FontMonospacedFullName);
            return new PdfUnicodeTrueTypeFont(fileStream, 12, true);
        }

        PdfUnicodeTrueTypeFont LoadFontMonospacedBold()
        {
            var fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Velsara.Pdf.Fonts." + FontMonospacedBoldFullName);
            return new PdfUnicodeTrueTypeFont(fileStream, 12, true);
        }
    }
}
