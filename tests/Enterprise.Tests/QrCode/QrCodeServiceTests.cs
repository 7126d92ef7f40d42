/*
 * Checks the two payment QR code services end to end. Each test fills one sample set of invoice
 * data and lets the service draw the code through a drawing service that returns the QR image
 * untouched. It then reads the PNG back with ZXing and compares the decoded text. The Czech tests
 * compare the text itself: how the payment part embeds the invoice part with escaped separators,
 * what payment type and document type change, and that an unsupported document type yields an
 * empty image. The Slovak test unwraps the payload layer by layer, from base32hex through a
 * four-byte prefix and raw LZMA to a CRC-checked list of tab-separated fields. Every test
 * initializes its service with the data before validating or generating.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SharpCompress.Compressors.LZMA;
using SkiaSharp;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Drawing;
using Velsara.QrCode.Algorithms;
using Velsara.QrCode.Constants;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Interfaces;
using Velsara.QrCode.Services;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Enterprise.Tests.QrCode
{
    /// <summary>
    /// Each test builds its own service and drawing stub, so no state is shared between tests.
    /// </summary>
    public class QrCodeServiceTests
    {
        /// <summary>
        /// Hands the QR image on unchanged, so the test reads the code that the service drew.
        /// </summary>
        private class UnchangedImageDrawingService : IDrawingService
        {
            public byte[] Resize(byte[] bitmap, int height, int width) => bitmap;

            public byte[] DrawWithBottomTextToPng(byte[] bitmap, string text, int textSize) => bitmap;

            /// <summary>
            /// Returns the inserted image and drops the base one, so the code is never placed
            /// inside another picture.
            /// </summary>
            public byte[] DrawIntoAnotherImageToPng(byte[] insertedBitmap, byte[] baseBitmap, float innerBitmapCoordinateCoefficient = 0f) => insertedBitmap;
        }

        /// <summary>
        /// Sample data shared by all tests; only PaymentTypeCode and, in some tests,
        /// DocumentTypeParsed change. The values are chosen so the expected strings show how they
        /// are normalized. The spaced IBAN comes out without spaces, 1234.5 as 1234.50 and the VAT
        /// strings "0" as 0.00. In the Czech code, the accented company name and text come out as
        /// upper-case letters without diacritics.
        /// </summary>
        private static QrCodeInitData CreateInitData(PaymentType paymentType) => new QrCodeInitData
        {
            IsQrCodeGeneratingEnabledForPdf = true,
            DocumentTypeParsed = DocumentTypeEnum.AdvanceInvoice,
            PaymentTypeCode = paymentType,
            IBAN = "CZ65 0800 0000 1920 0014 5399",
            AmountToPay = 1234.5m,
            ForeignCurrencyCode = "CZK",
            DateDue = new DateTime(2026, 12, 31),
            SymVar = "2026001",
            CompanyName = "Květina s.r.o.",
            DocumentNumber = "ZL2026001",
            Date = new DateTime(2026, 12, 1),
            Text = "Záloha",
            NumberOrder = "OBJ7",
            CompanyIC = "25596641",
            BasicVatRateTaxBase = "1020.25",
            BasicVatRateVat = "214.25",
            FirstReducedVatRateTaxBase = "0",
            FirstReducedVatRateVat = "0",
            SecondReducedVatRateTaxBase = "0",
            SecondReducedVatRateVat = "0",
            ZeroReducedVatRate = "0",
            DeliveryCompanyName = "Odberatel",
            DeliveryStreet = "Hlavna 1",
            DeliveryZIP = "81101",
            DeliveryCity = "Bratislava",
        };

        /// <summary>
        /// Returns null when no code is found, since Decode then gives null and ?.Text passes it
        /// on.
        /// </summary>
        private static string DecodeQrCode(byte[] png)
        {
            // The bitmap is copied into RGBA8888 because the luminance source is told its bytes
            // are in RGBA32 order, and the decoded PNG's own colour type need not match. Both
            // bitmaps are disposed once decoding ends.
            using (var bitmap = SKBitmap.Decode(png))
            using (var rgba = bitmap.Copy(SKColorType.Rgba8888))
            {
                var source = new RGBLuminanceSource(rgba.Bytes, rgba.Width, rgba.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
                // Only QR_CODE is allowed, so the reader does not try other barcode formats on the
                // image.
                var reader = new BarcodeReaderGeneric { Options = new DecodingOptions { PossibleFormats = new[] { BarcodeFormat.QR_CODE } } };
                return reader.Decode(source)?.Text;
            }
        }

        [Fact]
        public void CzechCode_CarriesThePaymentAndTheInvoice()
        {
            IAlredorQrCodeService service = new CzStwQrCodeService(new UnchangedImageDrawingService());
            service.InitializeQrCodeService(CreateInitData(PaymentType.Transfer));

            // An empty list means the sample data passed the service's own checks before any image
            // is drawn.
            Assert.Empty(service.ValidateQrCode());
            string text = DecodeQrCode(service.GenerateStandaloneQrCodeToPng(4));

            // The payment string separates its fields with '*', so the invoice string carried in
            // X-INV has each of its own '*' written as %2A. The value after X-SW is not checked.
            Assert.StartsWith(
                "SPD*1.0*RN:KVETINA S.R.O.*X-VS:2026001*ACC:CZ6508000000192000145399*AM:1234.50*CC:CZK*DT:20261231*" +
                "X-INV:SID%2A1.0%2AID:ZL2026001%2ADD:20261201%2ATP:0%2ATD:0%2ASA:0%2AMSG:ZALOHA%2AON:OBJ7%2AINI:25596641" +
                "%2ATB0:1020.25%2AT0:214.25%2ATB1:0.00%2AT1:0.00%2ATB2:0.00%2AT2:0.00%2ANTB:0.00%2AX-SW:", text);
            // The invoice part ends with its last field, not with an escaped separator.
            Assert.EndsWith("*", text);
            Assert.DoesNotContain("%2A*", text);
        }

        [Fact]
        public void CzechCode_WithoutTransfer_CarriesTheInvoiceAlone()
        {
            IAlredorQrCodeService service = new CzStwQrCodeService(new UnchangedImageDrawingService());
            // With cash payment the expected text starts with the invoice header SID. No payment
            // part wraps it, so its separators are plain '*'.
            service.InitializeQrCodeService(CreateInitData(PaymentType.Cash));

            Assert.StartsWith("SID*1.0*ID:ZL2026001*DD:20261201*", DecodeQrCode(service.GenerateStandaloneQrCodeToPng(4)));
        }

        [Fact]
        public void CzechCode_MarksACorrectiveTaxDocumentAsACorrection()
        {
            var initData = CreateInitData(PaymentType.Cash);
            // Only the document type changes. The transfer test expects TD:0 for an advance
            // invoice, while a corrective tax document is expected to give TD:1.
            initData.DocumentTypeParsed = DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
            IAlredorQrCodeService service = new CzStwQrCodeService(new UnchangedImageDrawingService());
            service.InitializeQrCodeService(initData);

            Assert.Contains("*TD:1*", DecodeQrCode(service.GenerateStandaloneQrCodeToPng(4)));
        }

        [Fact]
        public void UnsupportedDocumentType_GivesNoImage()
        {
            var initData = CreateInitData(PaymentType.Transfer);
            // A sale voucher is a type the service gives no code for: the expected result is an
            // empty byte array, not null and not an exception.
            initData.DocumentTypeParsed = DocumentTypeEnum.SaleVoucher;
            IAlredorQrCodeService service = new CzStwQrCodeService(new UnchangedImageDrawingService());
            service.InitializeQrCodeService(initData);

            Assert.Empty(service.GenerateStandaloneQrCodeToPng(4));
        }

        [Fact]
        public void SlovakCode_IsCrcPrefixedLzmaOfTheFieldsInBase32Hex()
        {
            // Built from a real CRC-32 algorithm and LZMA compression, so the test checks the
            // whole encoding chain.
            IAlredorQrCodeService service = new SkStwQrCodeService(new Crc32Algorithm(), new LzmaCompressionService(), new UnchangedImageDrawingService());
            service.InitializeQrCodeService(CreateInitData(PaymentType.Transfer));

            // The QR text is base32hex; turning it back into bytes gives the payload.
            byte[] payload = FromBase32Hex(DecodeQrCode(service.GenerateStandaloneQrCodeToPng(4)));

            // Payload layout read here: two zero bytes, a 16-bit unpacked length, then raw LZMA
            // data.
            Assert.Equal(new byte[] { 0, 0 }, payload.Take(2));
            // BitConverter reads the length in the machine's byte order, which on little-endian
            // hardware means low byte first.
            int length = BitConverter.ToInt16(payload, 2);
            byte[] unpacked = LzmaDecode(payload.Skip(4).ToArray(), length);
            // The unpacked data starts with a four-byte checksum followed by the field text. The
            // checksum must equal the CRC-32 of exactly those following bytes.
            byte[] fields = unpacked.Skip(4).ToArray();
            Assert.Equal(System.IO.Hashing.Crc32.Hash(fields), unpacked.Take(4));
            // Fields are joined by tabs, and empty ones leave adjacent tabs. The IBAN is
            // spaceless, the amount has two decimals and the due date is yyyyMMdd. Street, ZIP and
            // city form one address field separated by spaces.
            Assert.Equal(
                "ZL2026001\t1\t1\t1234.50\tCZK\t20261231\t2026001\t\t\t\t\t1\tCZ6508000000192000145399\t\t0\t0\tOdberatel\tHlavna 1 81101 Bratislava\t",
                Encoding.UTF8.GetString(fields));
        }

        /// <summary>
        /// Reads raw LZMA data as the LZMA SDK's encoder writes it by default (lc=3, lp=0, pb=2).
        /// </summary>
        private static byte[] LzmaDecode(byte[] data, int length)
        {
            var properties = new byte[] { 0x5D, 0, 0, 0x40, 0 };
            // Raw LZMA carries no size of its own, so the unpacked length taken from the payload
            // tells the stream where the output ends.
            using (var lzma = new LzmaStream(properties, new MemoryStream(data), data.Length, length))
            using (var output = new MemoryStream())
            {
                lzma.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// Turns each character into its five-bit index in the alphabet, concatenates the bits and
        /// cuts them into whole bytes; leftover bits under eight are dropped. Example: "G0" gives
        /// 10000 and 00000, ten bits, so one byte 10000000 = 0x80, with two bits discarded.
        /// </summary>
        private static byte[] FromBase32Hex(string text)
        {
            const string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUV";
            var bits = string.Concat(text.Select(c => Convert.ToString(alphabet.IndexOf(c), 2).PadLeft(5, '0')));
            return Enumerable.Range(0, bits.Length / 8).Select(i => Convert.ToByte(bits.Substring(i * 8, 8), 2)).ToArray();
        }
    }
}
