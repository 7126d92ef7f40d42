/*
 * Carries a code and a description for one QR code validation failure.
 */
namespace Velsara.Pdf.QrCode {
    public class QrCodeValidationError {
        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
    }
}
