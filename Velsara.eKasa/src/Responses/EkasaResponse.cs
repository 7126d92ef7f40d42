using System.Collections.Generic;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Resources;

namespace Velsara.eKasa.Responses
{
    /// <summary>
    /// Base of every print response. The constructor presets an unknown-error state, so a response
    /// that no handler fills in never looks like a success.
    /// </summary>
    public class EkasaResponse
    {
        public EkasaResponse()
        {
            // Until it is overwritten, the error message holds the initialization text rather than
            // an empty string.
            this.ErrorMessageForUser = Strings.PrinterResponseInitializationError;
            this.WarningMessageForUser = string.Empty;
            this.PrintErrorType = EkasaPrintErrorTypeEnum.Unknown;
            // Defaults to true, so an info message is sent unless a handler clears the flag.
            this.IsNeedSendInfoMessage = true;
            this.MpohodaMessage = "EkasaResponse - inicialization of response. Not used.";
            this.AdditionalInfo = new Dictionary<string, string>();
            // DeviceSerialNumber and CommandList are not set here and stay null until assigned.
            this.DeviceType = EkasaDeviceTypeEnum.Unknown;
        }

        /// <summary>
        /// Gets or sets the message to the user.
        /// </summary>
        public string ErrorMessageForUser { get; set; }
        
        /// <summary>
        /// Gets or sets the warning message to the user.
        /// </summary>
        public string WarningMessageForUser { get; set; }

        /// <summary>
        /// Gets or sets the print error type.
        /// </summary>
        public EkasaPrintErrorTypeEnum PrintErrorType { get; set; }
        
        /// <summary>
        /// Gets or sets whether an info message needs to be sent.
        /// </summary>
        public bool IsNeedSendInfoMessage { get; set; }

        /// <summary>
        /// Gets or sets the message for mPOHODA.
        /// </summary>
        public string MpohodaMessage { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        public Dictionary<string, string> AdditionalInfo { get; set; }
        
        /// <summary>
        /// Gets or sets the device type to which the command was sent.
        /// </summary>
        public EkasaDeviceTypeEnum DeviceType { get; set; }
        
        /// <summary>
        /// Gets or sets the serial number of the printer to which the command was sent (if available).
        /// </summary>
        public string DeviceSerialNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the command list.
        /// </summary>
        public List<string> CommandList { get; set; }
    }
}
