/*
 * Base for GSA HTTP requests. Each subclass names its endpoint, which is appended to a fixed path
 * prefix, and supplies a body object. GetStringContent serializes that object to JSON, keeps the
 * text for the log, and wraps it as UTF-8 application/json content.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Models.Log;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    public abstract class GsaTerminalRequestBase : IGsaTerminalRequest
    {
        public const string ApiPathPrefix = "api/switchio/pay/v2";

        public readonly int CurrencyCode = 203;

        public List<string> LogMessage { get; set; } = new List<string>();

        public abstract string ApiFunctionName { get; }

        /// <summary>
        /// For example, ApiFunctionName "info" gives "api/switchio/pay/v2/info".
        /// </summary>
        public string ApiPath => $"{ApiPathPrefix}/{ApiFunctionName}";

        protected abstract object GetDataForRequest();

        protected string RequestMessageData { get; set; }

        protected string SecureString { get; }

        protected GsaTerminalRequestBase(string secureString)
        {
            SecureString = secureString;
        }

        #region RequestLogs

        /// <summary>
        /// The body shows only after GetStringContent has stored it, and its newlines become spaces
        /// so the entry stays on one line.
        /// </summary>
        public string MessageDataInAscii => $" FunctionName:{ApiFunctionName} | " + RequestMessageData?.Replace("\n", " ") ?? string.Empty;

        public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Sent;

        #endregion

        /// <summary>
        /// Získá data pro odeslátní (json serializovaný);
        /// A současně je zaloguje do logu requestu;
        /// </summary>
        public StringContent GetStringContent()
        {
            var dataForRequest = GetDataForRequest();
            var strData = JsonConvert.SerializeObject(dataForRequest);
            // Stored here so the log shows exactly the text that is sent.
            RequestMessageData = strData;
            return new StringContent(strData, Encoding.UTF8, "application/json");
        }

    }
}
