using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Velsara.Terminals.Models.Results
{
    public class TerminalResult
    {
        public bool Timeouted { get; internal set; }
        public bool Success { get; internal set; }
        public string PaymentAuthorizationData { get; set; }
        internal string ResponseCode { set; get; }
        internal string ResponseMessage { set; get; }

        /// <summary>
        /// Response code and message. Building from ResponseCode and ResponseMessage.
        /// </summary>
        public string ResponseCodeAndMessage => GetResponseCodeAndMessage();

        public string FullResponseMessageForUser { get; set; }
        public List<string> LogMessage { get; set; } = new List<string>();

        /// <summary>
        /// If ResponseCode exists set response code message for user e.g. 22 - failed to connect to Internet.
        /// If ResponseCode doesn't exists set ResponseMessage e.g. no internet connection.
        /// </summary>
        public void SetResponseMessageForUserIfMessageFromTerminalExists()
        {
            // Keeps any message already set for the user when the terminal sent neither code nor
            // message.
            if (ResponseCodeAndMessage.IsNullOrWhiteSpace())
                return;
            FullResponseMessageForUser = ResponseCodeAndMessage;
        }

        /// <summary>
        /// Code "22" with message "no internet" gives "22 - no internet."; code alone gives "22";
        /// message alone is returned as is; neither gives an empty string.
        /// </summary>
        private string GetResponseCodeAndMessage()
        {
            if (ResponseCode.IsNullOrWhiteSpace())
                return ResponseMessage.IsNullOrWhiteSpace() ? string.Empty : ResponseMessage;
            return ResponseMessage.IsNullOrWhiteSpace() ? $"{ResponseCode}" : $"{ResponseCode} - {ResponseMessage}.";
        }
    }
}
