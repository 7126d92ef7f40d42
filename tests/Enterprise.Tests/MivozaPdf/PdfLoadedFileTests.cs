/*
 * Builds small PDF files by hand, loads them with Mivoza.Pdf, applies one operation, and checks
 * the outcome on the library's objects or by reading text and letter positions with PdfPig. File
 * writes the header, the numbered objects, an xref table of offsets recorded while writing, and a
 * trailer. Each test therefore supplies only the page content, extra catalog entries and any extra
 * objects.
 */
using System.IO;
using System.Linq;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Redaction;
using Mivoza.Pdf.Transforms;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfLoadedFileTests
    {
        // A one-page 600x800 file with Helvetica as /F1 and layer "L1" as /P1; objects 1-6 are
        // fixed, further objects are appended as 7, 8, …
        private static byte[] File(string content, string catalogExtra, params string[] extraObjects)
        {
            // objects[i] becomes object i + 1. Object 4's /Length is the content's char count,
            // which equals its byte count because the output is ASCII.
            string[] objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R " + catalogExtra + " >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 600 800] /Resources << /Font << /F1 5 0 R >> /Properties << /P1 6 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Type /OCG /Name (L1) >>",
            }.Concat(extraObjects).ToArray();
            StringBuilder pdf = new StringBuilder("%PDF-1.5\n");
            int[] offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                // StringBuilder lengths equal byte offsets because Encoding.ASCII turns every char
                // into exactly one byte.
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // The " f \n" and " n \n" endings keep every entry at 20 bytes. The count includes
            // free entry 0, so a file with no extra objects declares 7 entries and /Size 7.
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private static UglyToad.PdfPig.Core.PdfPoint FirstLetter(byte[] pdf)
        {
            using (PigDocument reader = PigDocument.Open(pdf))
            {
                // StartBaseLine of the first letter is where the page's text begins.
                return reader.GetPage(1).Letters.First().StartBaseLine;
            }
        }

        [Fact]
        public void LayerBeginningInsideMovedTextKeepsTheTextWhereThePageHasIt()
        {
            // cm moves by 100,200 and Td by 10,20, so "Hi" starts at x 110. The layer's BDC comes
            // after both, inside the text object.
            byte[] source = File("1 0 0 1 100 200 cm q BT /F1 12 Tf 10 20 Td /OC /P1 BDC (Hi) Tj EMC ET Q", "");

            PdfPageOptionalContent layer = new PdfFile(new MemoryStream(source)).ExtractPageOptionalContentGroup(0, "L1");
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = document.Pages.Add();
            page.Width = 600;
            page.Height = 800;
            // The layer is drawn at the origin at the full 600 by 800 size, so the output
            // positions match the source only if the state set before BDC is carried into the
            // extracted layer.
            page.Graphics.DrawFormXObject(layer, 0, 0, 600, 800);
            MemoryStream output = new MemoryStream();
            document.Save(output);

            UglyToad.PdfPig.Core.PdfPoint expected = FirstLetter(source);
            UglyToad.PdfPig.Core.PdfPoint extracted = FirstLetter(output.ToArray());
            Assert.Equal(110, expected.X, 3);
            Assert.Equal(expected.X, extracted.X, 3);
            Assert.Equal(expected.Y, extracted.Y, 3);
        }

        [Fact]
        public void RedactingABlankAreaOfAHexEncodedPageLeavesItsTextReadable()
        {
            string content = "BT /F1 12 Tf 100 700 Td (Hello) Tj ET";
            // The trailing ">" ends the hex data as ASCIIHexDecode expects; the stream as written
            // has no /Filter until one is set below.
            byte[] source = File(System.Convert.ToHexString(Encoding.ASCII.GetBytes(content)) + ">", "");
            PdfFixedDocument document = new PdfFixedDocument(new MemoryStream(source), new PdfDocumentFeatures());
            // The page's content is stored hex-encoded, as its stream now declares.
            ((PdfCosStream)document.Pages[0].ContentStreamContainer["/Contents"])["/Filter"] = new PdfCosName("/ASCIIHexDecode");

            // The 50 by 50 area at 300,400 is away from the text at 100,700, so no text should go,
            // yet the content must still decode and be written back readable.
            new PdfContentRedactor(document.Pages[0]).RedactArea(new PdfVisualRectangle(300, 400, 50, 50));
            MemoryStream output = new MemoryStream();
            document.Save(output);

            // A document opened with features is saved as an update appended to its source.
            using (PigDocument reader = PigDocument.Open(source.Concat(output.ToArray()).ToArray()))
            {
                Assert.Equal("Hello", reader.GetPage(1).Text);
            }
        }

        [Fact]
        public void ACmykImageConvertedToRgbKeepsItsSoftMask()
        {
            // The content "/Im1 Do" draws an image that the test itself puts into the page's
            // resources below.
            PdfPage page = new PdfFixedDocument(new MemoryStream(File("/Im1 Do", ""))).Pages[0];
            PdfCosStream softMask = new PdfCosStream();
            PdfCosStream image = new PdfCosStream();
            image["/Subtype"] = new PdfCosName("/Image");
            image["/Width"] = new PdfCosNumber(1);
            image["/Height"] = new PdfCosNumber(1);
            image["/ColorSpace"] = new PdfCosName("/DeviceCMYK");
            image["/BitsPerComponent"] = new PdfCosNumber(8);
            image["/SMask"] = softMask;
            // One pixel with four 8-bit CMYK components.
            image.InternalStream.Write(new byte[] { 0, 0, 0, 0 }, 0, 4);
            PdfCosDictionary xobjects = new PdfCosDictionary();
            xobjects["/Im1"] = image;
            ((PdfCosDictionary)page.ContentStreamContainer["/Resources"])["/XObject"] = xobjects;

            new PdfPageTransformer(page).ApplyTransform(new PdfConvertToRgbTransform());

            // The image is read again by its resource name after the transform.
            PdfCosStream converted = page.GetXObjectResource(new PdfCosName("/Im1"));
            Assert.Equal("/DeviceRGB", converted["/ColorSpace"].ToString());
            // Same checks that the soft mask object itself is carried over, not a copy.
            Assert.Same(softMask, converted["/SMask"]);
        }

        [Fact]
        public void ChangedSourceOfAScriptLoadedFromAStringIsSaved()
        {
            // The catalog's /Names tree maps "init" to object 7. The C# "\\(" writes \( into the
            // file, which PDF string syntax reads as a plain parenthesis, giving app.alert(1);.
            byte[] source = File("", "/Names << /JavaScript << /Names [(init) 7 0 R] >> >>", "<< /S /JavaScript /JS (app.alert\\(1\\);) >>");

            PdfFixedDocument document = new PdfFixedDocument(new MemoryStream(source));
            Assert.Equal("app.alert(1);", document.JavaScriptBlocks["init"].SourceCode);
            document.JavaScriptBlocks["init"].SourceCode = "app.alert(2);";
            MemoryStream output = new MemoryStream();
            document.Save(output);

            // Reloading from the saved bytes shows that the new source was written out, not only
            // changed in memory.
            PdfFixedDocument saved = new PdfFixedDocument(new MemoryStream(output.ToArray()));
            Assert.Equal("app.alert(2);", saved.JavaScriptBlocks["init"].SourceCode);
        }
    }
}
