/*
 * Declares a QR code service that is initialized from QrCodeInitData, returns a list of validation
 * errors, and renders PNG bytes at a given module scale.
 */
using Velsara.QrCode.DataModels;
using System.Collections.Generic;

namespace Velsara.QrCode.Interfaces
{
    public interface IAlredorQrCodeService
    {
        void InitializeQrCodeService(QrCodeInitData initData);

        List<QrCodeValidationError> ValidateQrCode();

        byte[] GenerateStandaloneQrCodeToPng(int pixelsPerModule);
    }
}
