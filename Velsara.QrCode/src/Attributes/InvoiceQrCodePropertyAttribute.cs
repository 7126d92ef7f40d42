/*
 * Extends the QR code property attribute with a flag for integration-mode requirement.
 */
using Velsara.QrCode.DataModels;

namespace Velsara.QrCode.Attributes
{
    public class InvoiceQrCodePropertyAttribute : QrCodePropertyAttribute
    {
        public bool IsRequiredInIntegration { get; set; }
    }
}
