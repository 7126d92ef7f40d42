/*
 * Holds a validation error code together with its description text.
 */
namespace Velsara.QrCode.DataModels
{
    public class QrCodeValidationError
    {
        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
    }
}
