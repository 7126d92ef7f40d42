/*
 * Holds the flow shared by the country QR services. InitializeQrCodeService stores the switches
 * and lets the subclass build its codes. GenerateStandaloneQrCodeToPng then asks the subclass for
 * the data text, encodes it with QRCoder at error-correction level Q, renders a PNG, scales it to
 * 400×400 and passes it to the subclass for decoration. Subclasses can narrow
 * IsQrCodeGeneratingEnabled, and when it returns false the result is an empty byte array.
 */
using System.Collections.Generic;
using System.Linq;
using QRCoder;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Drawing;
using Velsara.QrCode.Constants;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Interfaces;

namespace Velsara.QrCode.Services
{
    public abstract partial class StwQrCodeServiceBase : IAlredorQrCodeService
    {
        protected bool IsQrCodeGeneratingEnabledForPdf { get; set; }
        
        protected bool IsSupportedDocumentType { get; set; }
        
        /// <summary>
        /// Only Initialize sets this, and it is true only for bank transfer.
        /// </summary>
        protected bool IsQrCodePaymentGeneratingEnabled { get; private set; }
        
        protected IDrawingService DrawingService { get; }
        
        /// <summary>
        /// Side length in pixels of the final square image; the Czech caption size is also derived
        /// from it.
        /// </summary>
        protected const int WidthAndHeight = 400;

        /// <summary>
        /// The document types that the invoice part of the code has a type code for.
        /// </summary>
        private static readonly DocumentTypeEnum[] SupportedDocumentTypes =
        {
            DocumentTypeEnum.ProformaInvoice, DocumentTypeEnum.AdvanceInvoice, DocumentTypeEnum.IssuedInvoice, DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument
        };

        protected StwQrCodeServiceBase(IDrawingService drawingService)
        {
            DrawingService = drawingService;
        }
        
        public byte[] GenerateStandaloneQrCodeToPng(int pixelsPerModule)
        {
            if (!IsQrCodeGeneratingEnabled())
            {
                return new byte[0];
            }
            
            string dataKey = GenerateDataKey();

            // UTF-8 is not forced, no BOM is written and the ECI mode is the default.
            var qr = new QRCodeGenerator().CreateQrCode(dataKey, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default);
            
            // The PNG includes the quiet zone around the code, and each module is pixelsPerModule
            // pixels wide before the resize.
            byte[] qrCode = new PngByteQRCode(qr).GetGraphic(pixelsPerModule, true);

            byte[] resizedQrCode = DrawingService.Resize(qrCode, WidthAndHeight, WidthAndHeight);
            
            return DecorateQrCodeAndConvertToPng(resizedQrCode);
        }

        public void InitializeQrCodeService(QrCodeInitData qrCodeInitData)
        {
            // A null argument leaves every flag and code as it was; on a new instance the flags
            // are false, so generation stays disabled.
            if (qrCodeInitData == null)
            {
                return;
            }
            
            Initialize(qrCodeInitData);
        }

        /// <summary>
        /// Reads the switches from the input: the PDF setting, whether the document type has a QR
        /// code, and whether a payment order goes in (only for payment by bank transfer).
        /// </summary>
        protected virtual void Initialize(QrCodeInitData initData)
        {
            IsQrCodeGeneratingEnabledForPdf = initData.IsQrCodeGeneratingEnabledForPdf;
            // The check compares the parsed document type against the four types the invoice code
            // supports.
            IsSupportedDocumentType = SupportedDocumentTypes.Contains(initData.DocumentTypeParsed);
            IsQrCodePaymentGeneratingEnabled = initData.PaymentTypeCode == PaymentType.Transfer;
        }

        protected abstract byte[] DecorateQrCodeAndConvertToPng(byte[] qrCode);

        protected abstract string GenerateDataKey();

        public abstract List<QrCodeValidationError> ValidateQrCode();

        protected virtual bool IsQrCodeGeneratingEnabled()
        {
            return IsSupportedDocumentType && IsQrCodeGeneratingEnabledForPdf;
        }
    }
}
