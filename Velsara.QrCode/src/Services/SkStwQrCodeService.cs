/*
 * Produces the Slovak payment QR code with a logo drawn into it. A code is generated only when the
 * document type is supported, the PDF setting allows it and payment is by bank transfer.
 * Initialize then maps the document into an SkPaymentQrCode. GenerateDataKey serializes that code,
 * puts a CRC32 of the UTF-8 bytes in front, LZMA-compresses the result behind a four-byte header
 * and encodes it as base32hex text, which the base class renders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Velsara.Common.Drawing;
using Velsara.Common.Extensions;
using Velsara.DependencyInjection;
using Velsara.QrCode.Algorithms;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Generators;
using Velsara.QrCode.Interfaces;

namespace Velsara.QrCode.Services
{
    [StwDi.Transient(StwApplicationEnvironmentEnum.Slovak)]
    public class SkStwQrCodeService : StwQrCodeServiceBase
    {
        private readonly ICrc32Algorithm crc32Algorithm;
        private readonly ILzmaCompression lzmaCompression;
        
        private SkPaymentQrCode SkPaymentQrCodeCode { get; set; }
        private SkPaymentQrCodeGenerator<SkPaymentQrCode> SkPaymentQrCodeGenerator { get; }
        
        /// <summary>
        /// Name of the logo embedded as a manifest resource in this assembly.
        /// </summary>
        private string PayBySquareLogoFile => "Velsara.QrCode.Images.Logo_Pay-by-square.png";

        public SkStwQrCodeService(ICrc32Algorithm crc32Algorithm, ILzmaCompression lzmaCompression, IDrawingService drawingService) : base(drawingService)
        {
            this.crc32Algorithm = crc32Algorithm;
            this.lzmaCompression = lzmaCompression;
            SkPaymentQrCodeGenerator = new SkPaymentQrCodeGenerator<SkPaymentQrCode>();
        }

        protected override byte[] DecorateQrCodeAndConvertToPng(byte[] qrCode)
        {
            using (Stream stream = GetType().Assembly.GetManifestResourceStream(PayBySquareLogoFile))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // If the resource is not found, the stream is null, the copy is skipped and an
                    // empty array goes to Resize.
                    stream?.CopyTo(ms);
                    var logo = ms.ToArray();

                    var resizedLogo = DrawingService.Resize(logo, 500, 500);

                    return DrawingService.DrawIntoAnotherImageToPng(qrCode, resizedLogo, 0.023f);
                }
            }
        }
        
        protected override void Initialize(QrCodeInitData qrCodeInitData)
        {
            base.Initialize(qrCodeInitData);
            
            if (!IsQrCodeGeneratingEnabled())
            {
                return;
            }
            
            if (IsQrCodePaymentGeneratingEnabled)
            {
                SkPaymentQrCodeCode = new SkPaymentQrCode()
                {
                    InvoiceId = qrCodeInitData.DocumentNumber,
                    PaymentOptions = "1",
                    Amount = qrCodeInitData.AmountToPay.ToString(),
                    CurrencyCode = qrCodeInitData.ForeignCurrencyCode,
                    PaymentDueDate = qrCodeInitData.DateDue == null ? null : qrCodeInitData.DateDue.Value.ToString("yyyyMMdd"),
                    VariableSymbol = qrCodeInitData.SymVar,
                    SpecificSymbol = qrCodeInitData.SymSpec,
                    ConstantSymbol = qrCodeInitData.SymConst,
                    IBAN = qrCodeInitData.IBAN?.RemoveWhiteSpaces(),
                    BIC = qrCodeInitData.SWIFT?.RemoveWhiteSpaces(),
                    BeneficiaryName = qrCodeInitData.DeliveryCompanyName,
                    BeneficiaryAddressLine1 = qrCodeInitData.DeliveryStreet + ' ' + qrCodeInitData.DeliveryZIP + ' ' + qrCodeInitData.DeliveryCity
                };
            }
        }
        
        protected override string GenerateDataKey()
        {
            if (!IsQrCodeGeneratingEnabled())
            {
                return string.Empty;
            }
            
            string dataKey = SkPaymentQrCodeGenerator.GenerateDataKey(SkPaymentQrCodeCode);
            
            // The checksum and the payload both work on the UTF-8 bytes of the serialized key.
            var dataKeyBytes = Encoding.UTF8.GetBytes(dataKey);
            
            var crc32Hash = crc32Algorithm.ComputeHash(dataKeyBytes);
            
            // The CRC32 bytes come first, then the payload bytes.
            var fullKeyBytes = crc32Hash.Concat(dataKeyBytes).ToArray();

            // The header is two zero bytes followed by the uncompressed length as an Int16 in
            // machine byte order; a 100-byte input gives 00 00 64 00 on little-endian machines.
            // After the header comes the LZMA output. An input longer than 32767 bytes makes
            // Convert.ToInt16 throw OverflowException.
            var compressedFullKeyBytes = new byte[2]
                .Concat(BitConverter.GetBytes(Convert.ToInt16(fullKeyBytes.Length)))
                .Concat(lzmaCompression.Encode(fullKeyBytes)).ToArray();
            
            return ToBase32Hex(compressedFullKeyBytes);
        }
        
        /// <summary>
        /// Adds bank transfer to the base conditions, so for any other payment type no Slovak code
        /// is generated and the PNG method returns an empty array.
        /// </summary>
        protected override bool IsQrCodeGeneratingEnabled()
        {
            return IsSupportedDocumentType && IsQrCodeGeneratingEnabledForPdf && IsQrCodePaymentGeneratingEnabled;
        }
        
        public override List<QrCodeValidationError> ValidateQrCode()
        {
            var errors = new List<QrCodeValidationError>();
            
            if(!IsQrCodeGeneratingEnabled())
            {
                return errors;
            }
            
            // Only the payment code is validated, because this service builds no other code.
            SkPaymentQrCodeGenerator.ValidateQrCode(SkPaymentQrCodeCode, errors);
            
            return errors;
        }

        #region Private functions
      
        //base32hex according to RFC 4648
        private static string ToBase32Hex(byte[] buff)
        {
            // Reads the input 5 bits at a time, most significant bit first, and treats bits past
            // the end as zero. No '=' padding is added. Example: a single byte 0xFF gives 11111 ->
            // 'V', 111+00 -> 'S', so "VS".
            var stringBuilder = new StringBuilder();
            // The output has ceil(bits / 5) characters; for example, 4 bytes give 32 bits, which
            // give 7 characters.
            int numBits = buff.Length * 8;
            for (int offset = 0; offset < numBits; offset += 5)
            {
                int value = 0;
                for (int i = 0; i <= 4; ++i)
                {
                    int byteIndex = (offset + i) / 8;
                    int bitOffset = 7 - (offset + i) % 8;
                    // byteIndex can equal buff.Length only for padding bits in the last group, and
                    // those bits read as 0.
                    int tmp = byteIndex != buff.Length ? buff[byteIndex] : 0;
                    // Bit i of the group carries weight 2^(4 - i), so the group's first bit is
                    // worth 16.
                    if ((tmp & (1 << bitOffset)) != 0) value += 1 << 4 - i;
                }
                // The alphabet is the digits 0 to 9 followed by A to V, covering values 0 to 31.
                stringBuilder.Append("0123456789ABCDEFGHIJKLMNOPQRSTUV"[value]);
            }

            return stringBuilder.ToString();
        }

        #endregion
    }
}
