/*
 * String error codes for failed QR code validation: invalid structure, invalid length and an empty
 * required property.
 */
namespace Velsara.Pdf.QrCode
{
    public static class QrCodeValidationErrorConst
    {
        public const string ErrorInvalidStructure = "ERROR_INVALID_STRUCTURE";
        public const string ErrorInvalidLength = "ERROR_INVALID_LENGTH";
        public const string ErrorRequiredPropertyIsEmpty = "ERROR_REQUIRED_PROPERTY_IS_EMPTY";
    }
}
