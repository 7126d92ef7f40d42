using System.Collections.Generic;
using QRCoder;
using Velsara.Common.Drawing;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Interfaces;

namespace Velsara.QrCode.Services
{
    public abstract partial class StwQrCodeServiceBase : IStwQrCodeService
    {
        protected bool IsQrCodeGeneratingEnabledForPdf { get; set; }
        
        protected bool IsSupportedDocumentType { get; set; }
        
        protected bool IsQrCodePaymentGeneratingEnabled { get; private set; }
        
        protected IDrawingService DrawingService { get; }
        
        protected const int WidthAndHeight = 400;

        protected StwQrCodeServiceBase(IDrawingService drawingService)
        {
            DrawingService = drawingService;
        }
        
        /// <summary>
        /// The order of steps is: enabled check, data key, QR matrix at ECC level Q, PNG, resize to
        /// 400x400, then the subclass's decoration. A disabled service returns an empty array
        /// rather than null.
        /// </summary>
        public byte[] GenerateStandaloneQrCodeToPng(int pixelsPerModule)
        {
            if (!IsQrCodeGeneratingEnabled())
            {
                return new byte[0];
            }
            
            string dataKey = GenerateDataKey();

            // Error-correction level Q leaves room for the logo that the Sk variant draws over the
            // code.
            var qr = new QRCodeGenerator().CreateQrCode(dataKey, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default);
            
            byte[] qrCode = new PngByteQRCode(qr).GetGraphic(pixelsPerModule, true);

            byte[] resizedQrCode = DrawingService.Resize(qrCode, WidthAndHeight, WidthAndHeight);
            
            return DecorateQrCodeAndConvertToPng(resizedQrCode);
        }

        public void InitializeQrCodeService(QrCodeInitData qrCodeInitData)
        {
            // A null input is ignored, so the service stays uninitialized and its flags keep their
            // previous values.
            if (qrCodeInitData == null)
            {
                return;
            }
            
            Initialize(qrCodeInitData);
        }

        protected abstract byte[] DecorateQrCodeAndConvertToPng(byte[] qrCode);

        protected abstract string GenerateDataKey();

        public abstract List<QrCodeValidationError> ValidateQrCode();

        /// <summary>
        /// Both the document type and the PDF setting must allow generation. Subclasses may add
        /// further conditions.
        /// </summary>
        protected virtual bool IsQrCodeGeneratingEnabled()
        {
            return IsSupportedDocumentType && IsQrCodeGeneratingEnabledForPdf;
        }
    }
}
