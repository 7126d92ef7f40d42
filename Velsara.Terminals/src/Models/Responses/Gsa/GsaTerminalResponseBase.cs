using System;
using System.Collections.Generic;
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Gsa
{
    /// <summary>
    /// Базовый класс всех ответов терминала для G-sa Protocol.
    /// </summary>
    internal abstract class GsaTerminalResponseBase : IGsaTerminalResponse, ILoggableResponse
    {
        /// <summary>
        /// Результат, для вывода ошибки пользователю.
        /// </summary>
        public string ResponseMessageForUser { get; set; }

        #region public properties ILoggableResponse region
        public string MessageDataInAscii { get; private set; }
        public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Received;
        public DateTimeOffset? TerminalTimestamp { get; private set; }
        public bool Success { get; set; }
        public List<string> LogMessage { get; set; } = new List<string>();
        public string ResponseCode { get; set; }
        /// <summary>
        /// Установка результата обработки ответа.
        /// </summary>
        /// <param name="messageData">Полученные данные.</param>
        /// <param name="terminalTimestamp">Временная отметка терминала. null = Используется текущая дата и время.</param>
        /// <param name="requestApiFunctionName">Имя вызываевой функции api.</param>
        public void SetProcessesResponseResult(string messageData, DateTimeOffset? terminalTimestamp, string requestApiFunctionName)
        {
            // Unlike the other protocols, there is no space after the separator. messageData must
            // not be null.
            MessageDataInAscii = $" FunctionName:{requestApiFunctionName} |{messageData.Replace("\n", " ")}";
            TerminalTimestamp = terminalTimestamp;
        }
        #endregion

        /// <summary>
        /// Never throws. It returns an empty string when the body is not the error model or carries
        /// no message.
        /// </summary>
        protected string TryGetGsaErrorMessageTerminalResponseData(string responseAsText)
        {
            try
            {
                return JsonConvert.DeserializeObject<GsaErrorMessageTerminalResponseData>(responseAsText)?.ResponseMessageForUser ?? string.Empty;
            }
            catch (Exception) {}
            return string.Empty;
        }

        /// <summary>
        /// Обработать ответ и сделать вывод об успешности операции.
        /// </summary>
        /// <param name="httpStatusCode">Код содержащийся в пришедшем http.</param>
        /// <param name="responseAsText">Полученный ответ от терминала.</param>
        /// <param name="requestApiFunctionName">Имя api вызываевой функции.</param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public abstract void ProcessesResponse(System.Net.HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName);
    }
}
