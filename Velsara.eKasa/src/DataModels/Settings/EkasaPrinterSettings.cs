using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.DataModels.Settings
{
    /// <summary>
    /// EkasaPrinterSettings
    /// </summary>
    public class EkasaPrinterSettings
    {
        /// <summary>
        /// Local ip.
        /// </summary>
        public string PrinterIpAddress { get; set; }

        /// <summary>
        /// Port number for TCP 
        /// </summary>
        public int PrinterPort { get; set; }

        /// <summary>
        /// Type of a device.
        /// </summary>
        public EkasaPrinterTypeEnum PrinterType { get; set; }

        /// <summary>
        /// Indicates if open cash drawer during printing request.
        /// </summary>
        public bool IsNeedToOpenCashDrawer { get; set; }
    }
}
