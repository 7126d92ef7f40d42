using Newtonsoft.Json;
using Velsara.Terminals.Models.Log;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    /// <summary>
    /// Base for MPAS requests: subclasses supply the payload, and this class serializes it and
    /// keeps a copy for the request log.
    /// </summary>
    internal abstract class MpasTerminalRequestBase : IMpasTerminalRequest
    {

        public abstract string OperationName { get; }

        protected abstract object GetDataForRequest();

        #region Data transfer objects

        public string TransactionId { get; set; }

        #endregion

        #region RequestLogs

        /// <summary>
        /// Zpráva obsahuje pouze data odeslaná v Host reqestu. (Nikoliv Headder)
        /// </summary>
        public string MessageDataInAscii { get => " OperationName:"+ OperationName + " | " + RequestMessageData?.Replace("\n", " ") ?? string.Empty; }

        public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Sent;

        /// <summary>
        /// Stays null until GetDataForSend has run once.
        /// </summary>
        protected string RequestMessageData { get; set; }

        /// <summary>
        /// Získá data pro odeslátní (json serializovaný);
        /// A současně je zaloguje do logu requestu;
        /// </summary>
        public string GetDataForSend()
        {
            var data = JsonConvert.SerializeObject(GetDataForRequest());
            RequestMessageData = data;
            return data;
        }

        #endregion

        public List<string> LogMessage { get; set; } = new List<string>();
    }
}
