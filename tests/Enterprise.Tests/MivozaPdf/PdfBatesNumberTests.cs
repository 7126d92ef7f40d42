/*
 * Writes Bates numbers on a two-page PDF and checks them three ways. First it reads them as page
 * text through PdfPig, then through ReadBatesNumber after loading the saved bytes. Last it removes
 * the number from one page, saves again and reads the text once more. The helper saves a document
 * into memory and returns the whole buffer.
 */
using System.IO;
using System.Linq;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfBatesNumberTests
    {
        private static byte[] Save(PdfFixedDocument document)
        {
            MemoryStream output = new MemoryStream();
            document.Save(output);
            return output.ToArray();
        }

        [Fact]
        public void BatesNumbersAreDrawnReadBackAndRemovedPerPage()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            // The first page has content and the second is empty, so the numbering has to cover
            // both kinds of page.
            document.Pages.Add().Graphics.DrawLine(new PdfPen(PdfRgbColor.Black, 1), 10, 10, 100, 100);
            document.Pages.Add();
            PdfBatesNumberProvider provider = new PdfBatesNumberProvider();
            provider.Prefix = "INV";
            provider.StartNumber = 7;
            // Each number is the prefix plus the number padded to four digits: page one gets 7 as
            // INV0007, and page two gets INV0008.
            provider.NumberOfDigits = 4;
            PdfBatesNumber.WriteBatesNumber(document, provider, new PdfBatesNumberAppearance());
            byte[] pdf = Save(document);

            using (PigDocument pig = PigDocument.Open(pdf))
            {
                Assert.Contains("INV0007", pig.GetPage(1).Text);
                Assert.Contains("INV0008", pig.GetPage(2).Text);
            }

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(pdf));
            Assert.Equal("INV0007", PdfBatesNumber.ReadBatesNumber(loaded.Pages[0]));
            Assert.Equal("INV0008", PdfBatesNumber.ReadBatesNumber(loaded.Pages[1]));

            // Only the second page loses its number; the first keeps INV0007, and the page count
            // stays at two.
            PdfBatesNumber.RemoveBatesNumber(loaded.Pages[1]);
            Assert.Equal("", PdfBatesNumber.ReadBatesNumber(loaded.Pages[1]));
            using (PigDocument pig = PigDocument.Open(Save(loaded)))
            {
                Assert.Contains("INV0007", pig.GetPage(1).Text);
                Assert.DoesNotContain("INV0008", pig.GetPage(2).Text);
                Assert.Equal(2, pig.NumberOfPages);
            }
        }
    }
}
