/*
 * Checks TIFF support in two ways. A hand-built uncompressed RGB TIFF is read, drawn on a PDF
 * page, saved and read back with PdfPig to confirm that its size and pixel bytes survive. The
 * TiffEncoder's output for an RGB image with alpha is parsed to confirm that its directory tags
 * ascend. The Tiff helper places the header, directory, sample sizes and pixels at fixed offsets,
 * so every byte a test checks can be predicted.
 */
using System;
using System.IO;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Imaging.Tiff;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfTiffImageTests
    {
        // An uncompressed little-endian RGB TIFF in one strip: red = 6x, green = 8y, blue = 128.
        private static byte[] Tiff(int width, int height)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // 'II' marks little-endian byte order, 42 is the TIFF magic number, and 8 is the
            // offset of the first directory, right after this header.
            writer.Write((byte)'I');
            writer.Write((byte)'I');
            writer.Write((short)42);
            writer.Write(8);
            const int entries = 9;
            // The directory holds a 2-byte count, nine 12-byte entries and a 4-byte next-directory
            // offset, so the three bits-per-sample shorts start at 8 + 2 + 108 + 4 = 122 and the
            // pixels at 122 + 6 = 128.
            int bitsOffset = 8 + 2 + entries * 12 + 4;
            int dataOffset = bitsOffset + 6;
            writer.Write((short)entries);
            Action<short, short, int, int> entry = (tag, type, count, value) =>
            {
                writer.Write(tag);
                writer.Write(type);
                writer.Write(count);
                // A single SHORT sits in the low two bytes of the 4-byte value field, padded with
                // zeros; anything else, including the three-short bits-per-sample array, writes a
                // 4-byte number that is either the value or an offset to it.
                if (type == 3 && count == 1)
                {
                    writer.Write((short)value);
                    writer.Write((short)0);
                }
                else
                {
                    writer.Write(value);
                }
            };
            // Entries go in ascending tag order: width, height, bits per sample, no compression,
            // RGB photometric, strip offset, three samples per pixel, every row in one strip, and
            // that strip's byte count.
            entry(256, 3, 1, width);
            entry(257, 3, 1, height);
            entry(258, 3, 3, bitsOffset);
            entry(259, 3, 1, 1);
            entry(262, 3, 1, 2);
            entry(273, 4, 1, dataOffset);
            entry(277, 3, 1, 3);
            entry(278, 3, 1, height);
            entry(279, 4, 1, width * height * 3);
            // A next-directory offset of zero ends the chain after this one directory.
            writer.Write(0);
            writer.Write((short)8);
            writer.Write((short)8);
            writer.Write((short)8);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    writer.Write((byte)(x * 6));
                    writer.Write((byte)(y * 8));
                    writer.Write((byte)128);
                }
            }
            return stream.ToArray();
        }

        [Fact]
        public void TiffImageIsSavedWithItsPixels()
        {
            PdfTiffImage image = new PdfTiffImage(new MemoryStream(Tiff(40, 30)));
            Assert.Equal(1, image.FrameCount);
            Assert.Equal(40, image.Width);
            Assert.Equal(30, image.Height);

            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add().Graphics.DrawImage(image, 50, 50, 80, 60);
            MemoryStream output = new MemoryStream();
            document.Save(output);

            using (PigDocument reader = PigDocument.Open(output.ToArray()))
            {
                var saved = Assert.Single(reader.GetPage(1).GetImages());
                Assert.Equal(40, saved.WidthInSamples);
                Assert.Equal(30, saved.HeightInSamples);
                Assert.True(saved.TryGetBytesAsMemory(out Memory<byte> pixels));
                byte[] bytes = pixels.ToArray();
                Assert.Equal(40 * 30 * 3, bytes.Length);
                // The last pixel, x = 39 and y = 29, starts at (29 * 40 + 39) * 3 = 3597 and was
                // written as 39 * 6 = 234, 29 * 8 = 232 and 128, so the samples come back at 40 by
                // 30 despite the 80 by 60 drawing.
                int last = (29 * 40 + 39) * 3;
                Assert.Equal(new byte[] { 234, 232, 128 }, new[] { bytes[last], bytes[last + 1], bytes[last + 2] });
            }
        }

        [Fact]
        public void RgbTiffWithAlphaListsItsTagsInAscendingOrder()
        {
            // Two RGBA pixels at 8 bits need 2 * 4 = 8 bytes, which the zeroed block supplies.
            TiffEncoder encoder = new TiffEncoder(2, 1, new PdfBlockStream(new byte[8]))
            {
                BitsPerComponent = 8,
                PhotometricInterpretation = 2,
                IncludeAlphaChannel = true
            };
            MemoryStream output = new MemoryStream();
            encoder.Encode(output);

            BinaryReader reader = new BinaryReader(new MemoryStream(output.ToArray()));
            // The count is read at offset 8, and each 12-byte entry after it begins with its tag;
            // starting from -1, each tag must exceed the one before it.
            reader.BaseStream.Position = 8;
            int entries = reader.ReadInt16();
            Assert.Equal(16, entries);
            int previous = -1;
            for (int i = 0; i < entries; i++)
            {
                reader.BaseStream.Position = 10 + i * 12;
                int tag = reader.ReadUInt16();
                Assert.True(tag > previous, "tag " + tag + " follows " + previous);
                previous = tag;
            }
        }
    }
}
