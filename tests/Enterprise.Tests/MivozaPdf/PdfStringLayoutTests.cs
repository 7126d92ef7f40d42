/*
 * Draws text in a box exactly one font size high for each vertical alignment, then checks with
 * PdfPig which lines reached the page. The font comes from the Data folder beside this source
 * file, which CallerFilePath locates at compile time.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfStringLayoutTests
    {
        private static string FontPath([CallerFilePath] string path = "")
        {
            return Path.Combine(Path.GetDirectoryName(path), "Data", "DejaVuSans.ttf");
        }

        // Velsara.Pdf draws single lines in boxes exactly one font size high; each alignment
        // keeps such a line. Top-aligned text cuts the lines below the box.
        [Theory]
        [InlineData(PdfStringVerticalAlign.Top, "Celkem k úhradě\nsecond line")]
        [InlineData(PdfStringVerticalAlign.Middle, "Celkem k úhradě")]
        [InlineData(PdfStringVerticalAlign.Bottom, "Celkem k úhradě")]
        public void ALineInABoxOneFontSizeHighIsDrawn(PdfStringVerticalAlign align, string lines)
        {
            PdfUnicodeTrueTypeFont font;
            using (FileStream stream = File.OpenRead(FontPath()))
            {
                font = new PdfUnicodeTrueTypeFont(stream, 8, true);
            }
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = document.Pages.Add();
            PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, new PdfBrush(PdfRgbColor.Black));
            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.X = 50;
            layout.Y = 100;
            layout.Width = 300;
            // The box is 8 points high with the font at size 8, so one line fits and a second
            // never does.
            layout.Height = font.Size;
            layout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            layout.VerticalAlign = align;
            // For Top, the input carries a second line that must be cut because it falls below the
            // box; Middle and Bottom get a single line.
            page.Graphics.DrawString(lines, appearance, layout);
            MemoryStream output = new MemoryStream();
            document.Save(output);

            using (PigDocument reader = PigDocument.Open(output.ToArray()))
            {
                string text = reader.GetPage(1).Text;
                // The Czech diacritics must come back intact, and the word "second" must be absent
                // in every case.
                Assert.Contains("Celkem k úhradě", text);
                Assert.DoesNotContain("second", text);
            }
        }
    }
}
