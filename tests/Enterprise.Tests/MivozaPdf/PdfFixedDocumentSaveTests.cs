/*
 * Builds PDFs in memory with Mivoza.Pdf and checks the results, either by loading them back with
 * the same library or by opening them with PdfPig as an outside reader. BuildInvoice produces a
 * two-page document that the first three tests share. It draws a PNG made by Png, which writes the
 * signature and uses Chunk and BigEndian to frame each chunk with its length and CRC-32. The
 * remaining tests each build a small document or field of their own, save it where saving is the
 * point, and read back the one dictionary entry or property they check.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Spatial;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfFixedDocumentSaveTests
    {
        /// <summary>
        /// CallerFilePath fills in the path of this source file at compile time, so the font is
        /// looked for in a Data folder beside the test sources rather than beside the built
        /// binaries; moving this file means moving the font with it.
        /// </summary>
        private static readonly string FontPath = Path.Combine(Path.GetDirectoryName(SourceFile()), "Data", "DejaVuSans.ttf");

        /// <summary>
        /// Called with no argument so that the compiler supplies the path; passing an argument
        /// would replace it.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        // Builds a document the way Velsara.Pdf draws its invoices: a Unicode TrueType font
        // from a stream, text, lines and rectangles, a PNG image and a link with a URI action.
        private static byte[] BuildInvoice()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfUnicodeTrueTypeFont font;
            using (FileStream fontStream = File.OpenRead(FontPath))
            {
                font = new PdfUnicodeTrueTypeFont(fontStream, 12, true);
            }
            PdfBrush brush = new PdfBrush(new PdfRgbColor(0, 0, 0));

            PdfPage page = document.Pages.Add();
            // The non-ASCII letters exercise the Unicode TrueType font, and the first test expects
            // this exact text back from the reader.
            page.Graphics.DrawString("Faktura číslo 2026001", font, brush, 50, 50);
            page.Graphics.DrawLine(new PdfPen(new PdfRgbColor(255, 0, 0), 1), 50, 80, 300, 80);
            page.Graphics.DrawRectangle(new PdfPen(PdfRgbColor.Black, 2), 50, 100, 200, 50);
            // The image is 40 by 30 pixels but is drawn into an 80 by 60 box. The reader test
            // checks 40 and 30 because WidthInSamples and HeightInSamples report the image's own
            // samples, not its size on the page.
            page.Graphics.DrawImage(new PdfPngImage(new MemoryStream(Png(40, 30))), 50, 200, 80, 60);

            PdfLinkAnnotation link = new PdfLinkAnnotation();
            page.Annotations.Add(link);
            link.VisualRectangle = new PdfVisualRectangle(50, 300, 150, 20);
            link.Action = new PdfUriAction("https://example.invalid/");

            document.Pages.Add().Graphics.DrawString("Strana 2", font, brush, 50, 50);

            MemoryStream output = new MemoryStream();
            document.Save(output);
            return output.ToArray();
        }

        [Fact]
        public void SavedDocumentOpensInAReaderWithPagesTextImageAndLink()
        {
            byte[] pdf = BuildInvoice();

            using (PigDocument reader = PigDocument.Open(pdf))
            {
                Assert.Equal(2, reader.NumberOfPages);

                var first = reader.GetPage(1);
                Assert.Contains("Faktura číslo 2026001", first.Text);
                var image = Assert.Single(first.GetImages());
                Assert.Equal(40, image.WidthInSamples);
                Assert.Equal(30, image.HeightInSamples);
                var annotation = Assert.Single(first.GetAnnotations());
                Assert.Equal(UglyToad.PdfPig.Annotations.AnnotationType.Link, annotation.Type);
                // The URI is looked for in the text of the annotation's raw dictionary rather than
                // through a typed action.
                Assert.Contains("https://example.invalid/", annotation.AnnotationDictionary.ToString());

                Assert.Contains("Strana 2", reader.GetPage(2).Text);
            }
        }

        [Fact]
        public void CrossReferenceOffsetsPointAtTheObjectsWritten()
        {
            byte[] pdf = BuildInvoice();
            // Latin1 maps each byte to exactly one char, so string indexes here equal the byte
            // offsets that startxref and the xref entries count in.
            string file = Encoding.Latin1.GetString(pdf);

            // The anchored pattern takes the number after the final startxref before the closing
            // %%EOF, allowing trailing whitespace.
            Match startxref = Regex.Match(file, @"startxref\s+(\d+)\s+%%EOF\s*$");
            Assert.True(startxref.Success);
            int xref = int.Parse(startxref.Groups[1].Value, CultureInfo.InvariantCulture);
            // The table must start exactly at that offset with a single subsection beginning at
            // object 0 and with CRLF line ends; the count includes free entry 0.
            Match header = Regex.Match(file.Substring(xref), @"^xref\r\n0 (\d+)\r\n");
            Assert.True(header.Success);
            int count = int.Parse(header.Groups[1].Value, CultureInfo.InvariantCulture);
            // Example: an xref at 5000 with the 12-char header "xref\r\n0 12\r\n" puts the entries
            // at 5012, so object 3's entry is read at 5012 + 60.
            int entries = xref + header.Length;

            // Each entry is exactly 20 bytes: ten offset digits, a space, five generation digits,
            // a space, the type letter and CRLF. Entry 0 is the free-list head with generation
            // 65535.
            Assert.Equal("0000000000 65535 f\r\n", file.Substring(entries, 20));
            for (int number = 1; number < count; number++)
            {
                string entry = file.Substring(entries + 20 * number, 20);
                Assert.EndsWith(" 00000 n\r\n", entry);
                int offset = int.Parse(entry.Substring(0, 10), CultureInfo.InvariantCulture);
                // Each in-use object must begin at its recorded offset with its own number,
                // generation 0 and "obj" plus LF. This also requires objects to be numbered 1 to
                // count minus 1 with no gaps.
                Assert.StartsWith(number + " 0 obj\n", file.Substring(offset));
            }

            // The trailer must follow the last entry directly, and its /Size must equal the entry
            // count from the header.
            Match size = Regex.Match(file.Substring(entries + 20 * count), @"^trailer\r\n<</Size (\d+)");
            Assert.True(size.Success);
            Assert.Equal(count, int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SavedDocumentLoadsBackAndSavesAgain()
        {
            // Loading the writer's output with the library's own parser and saving it again must
            // keep the page count, the text and the image.
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(BuildInvoice()));
            Assert.Equal(2, loaded.Pages.Count);

            MemoryStream again = new MemoryStream();
            loaded.Save(again);
            using (PigDocument reader = PigDocument.Open(again.ToArray()))
            {
                Assert.Equal(2, reader.NumberOfPages);
                Assert.Contains("Faktura", reader.GetPage(1).Text);
                Assert.Single(reader.GetPage(1).GetImages());
            }
        }

        [Fact]
        public void SixteenBitPngAlphaKeepsItsHighByteInTheSoftMask()
        {
            // One RGBA pixel at 16 bits a sample, alpha 0x8000: half transparent.
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            // The IHDR data declares a 1 by 1 image with 16-bit samples and colour type 6, which
            // PNG defines as RGBA; the compression, filter and interlace bytes are 0.
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 16, 6, 0, 0, 0 });
            MemoryStream compressed = new MemoryStream();
            // leaveOpen true keeps compressed usable after the ZLibStream is disposed. Disposing
            // is what writes the final deflate block, so ToArray must come after the using block.
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                // The single scanline is filter byte 0 followed by four big-endian 16-bit samples:
                // three zero colour samples, then 0x80 0x00 for alpha.
                zlib.Write(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0x80, 0x00 }, 0, 9);
            }
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            // Rewound so that PdfPngImage reads the PNG from its signature.
            png.Position = 0;

            PdfPngImage image = new PdfPngImage(png);

            Mivoza.Pdf.Core.Cos.PdfCosStream softMask = Assert.IsType<Mivoza.Pdf.Core.Cos.PdfCosStream>(image.CosDictionary["/SMask"]);
            // The first mask byte must be 0x80, the high byte of the alpha; the low byte would
            // give 0.
            Assert.Equal(0x80, softMask.DecodedStream.ReadByte());
        }

        [Fact]
        public void ReplacingAPageOfALoadedNestedPageTreeKeepsTheOtherPages()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            // The widths 200, 300 and 400 let each page be told apart after the round trip.
            for (int width = 200; width <= 400; width += 100)
            {
                document.Pages.Add().Width = width;
            }
            // The first two pages go under an intermediate node, as larger files store them.
            PdfCosDictionary root = (PdfCosDictionary)document.CosDictionary["/Pages"];
            PdfCosArray rootKids = (PdfCosArray)root["/Kids"];
            PdfCosArray kids = new PdfCosArray();
            // The first two page dictionaries become the kids of the new intermediate node.
            kids.Add(rootKids[0]);
            kids.Add(rootKids[1]);
            PdfCosDictionaryContainer node = new PdfCosDictionaryContainer();
            node["/Type"] = new PdfCosName("/Pages");
            node["/Kids"] = kids;
            node["/Count"] = new PdfCosNumber(2);
            node["/Parent"] = root;
            // The root's /Kids ends as [node, 400-wide page], while the root keeps its own /Count.
            rootKids.RemoveAt(1);
            rootKids[0] = node;
            MemoryStream nested = new MemoryStream();
            document.Save(nested);

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(nested.ToArray()));
            // Index 1 is the 300-wide page, which now sits inside the intermediate node, so the
            // replacement has to reach into the nested tree.
            loaded.Pages[1] = new PdfPage();
            MemoryStream output = new MemoryStream();
            loaded.Save(output);
            using (PigDocument reader = PigDocument.Open(output.ToArray()))
            {
                // The expected 612 is the width the fresh PdfPage saves with; 200 and 400 show
                // that the pages on either side survive.
                Assert.Equal(new double[] { 200, 612, 400 }, reader.GetPages().Select(page => page.Width));
            }
        }

        [Fact]
        public void ADefault3DViewBackgroundIsSavedWhite()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            Pdf3DAnnotation annotation = new Pdf3DAnnotation();
            document.Pages.Add().Annotations.Add(annotation);
            // A one-byte content gives the 3D stream something to save.
            annotation.Stream = new Pdf3DStream { Content = new byte[] { 1 } };
            // The background gets no colour, and after the round trip its colour must read 255,
            // 255, 255.
            annotation.Stream.Views.Add(new Pdf3DView { Background = new Pdf3DBackground() });
            MemoryStream output = new MemoryStream();
            document.Save(output);

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(output.ToArray()));
            PdfRgbColor color = ((Pdf3DAnnotation)loaded.Pages[0].Annotations[0]).Stream.Views[0].Background.Color;
            Assert.Equal(new byte[] { 255, 255, 255 }, new[] { color.R, color.G, color.B });
        }

        [Fact]
        public void ARectilinearViewportMeasureLoadsBackWithItsFormats()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfRectilinearMeasure measure = new PdfRectilinearMeasure { ScaleRatio = "1 in = 1 ft" };
            // One X number format in feet with conversion factor 12, alongside the "1 in = 1 ft"
            // scale ratio.
            measure.X = new PdfNumberFormatCollection { new PdfNumberFormat { MeasureUnit = "ft", ConversionFactor = 12 } };
            document.Pages.Add().Viewports = new PdfViewportCollection { new PdfViewport { Measure = measure } };
            MemoryStream output = new MemoryStream();
            document.Save(output);

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(output.ToArray()));
            // IsType checks the exact type, so the measure must load back as a rectilinear measure
            // and not as any other measure type.
            PdfRectilinearMeasure loadedMeasure = Assert.IsType<PdfRectilinearMeasure>(loaded.Pages[0].Viewports[0].Measure);
            Assert.Equal("ft", Assert.Single(loadedMeasure.X).MeasureUnit);
        }

        [Fact]
        public void ARedactionOverlaySetLastIsSavedInTheRolloverAppearance()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfRedactionAnnotation redaction = new PdfRedactionAnnotation();
            document.Pages.Add().Annotations.Add(redaction);
            redaction.VisualRectangle = new PdfVisualRectangle(50, 50, 100, 40);
            // The overlay is the last thing set before saving, after the annotation is on the page
            // and has its rectangle.
            redaction.OverlayAppearance = new PdfFormXObject(100, 40);
            MemoryStream output = new MemoryStream();
            document.Save(output);

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(output.ToArray()));
            // The saved overlay is looked up under /R, the rollover entry of the appearance
            // dictionary.
            PdfCosDictionary appearance = (PdfCosDictionary)loaded.Pages[0].Annotations[0].CosDictionary["/AP"];
            Mivoza.Pdf.Core.Cos.PdfCosStream rollover = (Mivoza.Pdf.Core.Cos.PdfCosStream)appearance["/R"];
            // The rollover content must invoke the overlay form by the resource name
            // /OverlayAppearance.
            Assert.Contains("/OverlayAppearance Do", new StreamReader(rollover.DecodedStream).ReadToEnd());
        }

        [Fact]
        public void ARichMediaFileNameSetBeforeAnyPayloadIsKept()
        {
            PdfRichMediaAnnotation annotation = new PdfRichMediaAnnotation();

            // No media payload has been set, so the name has to be stored on its own and read back
            // unchanged.
            annotation.FlashFile = "movie.swf";

            Assert.Equal("movie.swf", annotation.FlashFile);
        }

        [Fact]
        public void AWidgetClearedFromItsFieldLeavesItsKidsAndJoinsAnotherField()
        {
            PdfTextBoxField first = new PdfTextBoxField("first");
            PdfTextBoxWidget widget = new PdfTextBoxWidget();
            first.Widgets.Add(widget);
            // Once added, the widget's /Parent is the first field's dictionary; it is kept here so
            // that its /Kids can be checked after the widget leaves.
            PdfCosDictionary firstDictionary = (PdfCosDictionary)widget.CosDictionary["/Parent"];

            first.Widgets.Clear();
            PdfTextBoxField second = new PdfTextBoxField("second");
            second.Widgets.Add(widget);

            // Clearing must remove the widget from the old /Kids, and adding it to the second
            // field must repoint widget.Field.
            Assert.Equal(0, ((PdfCosArray)firstDictionary["/Kids"]).Length);
            Assert.Same(second, widget.Field);
        }

        [Fact]
        public void AWidgetReplacedByIndexLeavesTheKidsForTheNewWidget()
        {
            PdfTextBoxField field = new PdfTextBoxField("field");
            PdfTextBoxWidget old = new PdfTextBoxWidget();
            field.Widgets.Add(old);
            PdfCosDictionary fieldDictionary = (PdfCosDictionary)old.CosDictionary["/Parent"];
            PdfTextBoxWidget replacement = new PdfTextBoxWidget();

            // Assigning by index swaps the widgets: old leaves /Kids and loses its Field, and the
            // replacement enters /Kids with the field's dictionary as /Parent.
            field.Widgets[1] = replacement;

            PdfCosArray kids = (PdfCosArray)fieldDictionary["/Kids"];
            Assert.Equal(-1, kids.IndexOf(old.CosDictionary));
            Assert.NotEqual(-1, kids.IndexOf(replacement.CosDictionary));
            Assert.Same(fieldDictionary, replacement.CosDictionary["/Parent"]);
            Assert.Null(old.Field);
            // The replacement still belongs to field here. Assert.Throws matches the exact type,
            // so a derived exception such as ArgumentOutOfRangeException would fail it.
            Assert.Throws<ArgumentException>(() => new PdfTextBoxField("other").Widgets[0] = replacement);
        }

        [Fact]
        public void ImportedFormDataWithTheNoExportBitSetExcludesTheFieldAndWithItClearedIncludesIt()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = document.Pages.Add();
            PdfTextBoxField excluded = new PdfTextBoxField("excluded");
            PdfTextBoxField included = new PdfTextBoxField("included");
            page.Fields.Add(excluded);
            page.Fields.Add(included);
            // Export starts false on included, so only the import can turn it back on.
            included.Export = false;
            // excluded gets /Ff 4 and included gets /ClrFf 4; by the test's name, 4 is the
            // no-export bit.
            string fdf = "%FDF-1.2\n1 0 obj\n<< /FDF << /Fields [ << /T (excluded) /V (a) /Ff 4 >> << /T (included) /V (b) /ClrFf 4 >> ] >> >>\nendobj\n"
                + "trailer\n<< /Root 1 0 R >>\n%%EOF\n";

            document.Form.ImportData(new MemoryStream(Encoding.ASCII.GetBytes(fdf)), PdfFormDataFormat.FDF);

            Assert.False(excluded.Export);
            Assert.True(included.Export);
        }

        // An RGB PNG with a gradient, written with zlib and CRC-32 as the PNG format asks.
        private static byte[] Png(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            // Bytes 8 and 9 of IHDR are the bit depth and the colour type; the compression, filter
            // and interlace bytes stay 0.
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream rows = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                // Each row starts with filter byte 0, so its samples follow unfiltered.
                rows.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    // Red rises with x and green with y, and the integer division keeps both below
                    // 255 (width 40 at x 39 gives 248); blue is fixed at 128.
                    rows.Write(new[] { (byte)(x * 255 / width), (byte)(y * 255 / height), (byte)128 }, 0, 3);
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                rows.WriteTo(zlib);
            }
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            // A chunk is a 4-byte length, a 4-byte type, the data and a 4-byte CRC, hence 12 bytes
            // beyond the data.
            byte[] bytes = new byte[12 + data.Length];
            BigEndian(bytes, 0, data.Length);
            // Exactly four characters of type are copied, so a chunk type must be four ASCII
            // letters.
            Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
            Buffer.BlockCopy(data, 0, bytes, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            // The CRC covers the type and the data but not the length, which is why it starts at
            // byte 4.
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= bytes[i];
                for (int k = 0; k < 8; k++)
                {
                    // Bitwise CRC-32 with the reflected polynomial, an all-ones start and a final
                    // inversion, as PNG and zlib define it.
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(bytes, 8 + data.Length, (int)(crc ^ 0xFFFFFFFF));
            png.Write(bytes, 0, bytes.Length);
        }

        private static void BigEndian(byte[] buffer, int offset, int value)
        {
            // Most significant byte first, as PNG stores its integers; each cast keeps only the
            // low 8 bits of the shifted value.
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
