using System;
using System.Collections.Generic;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;

namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Базовый класс для M-pas Protocol.
    /// </summary>
    internal abstract class MpasTerminalResponseBase : IMpasTerminalResponse, ILoggableResponse
    {
        /// <summary>
        /// Starts as an empty list, so subclasses can append without a null check.
        /// </summary>
        public List<string> LogMessage { get; set; } = new List<string>();

        /// <summary>
        /// Результат, для вывода ошибки пользователю.
        /// </summary>
        public string ResponseMessageForUser { get; set; }

        /// <summary>
        /// Идентификатор транзакции.
        /// </summary>
        public string TransactionId { get; set; }

        #region public properties ILoggableResponse region
        /// <summary>
        /// Set only through SetProcessesResponseResult, which every subclass calls.
        /// </summary>
        public string MessageDataInAscii { get; private set; }
        public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Received;
        public DateTimeOffset? TerminalTimestamp { get; private set; }
        public bool Success { get; set; }
        /// <summary>
        /// Установка результата обработки ответа.
        /// </summary>
        /// <param name="messageData">Полученные данные.</param>
        /// <param name="terminalTimestamp">Временная отметка терминала. null = Используется текущая дата и время.</param>
        /// <param name="operationName">Наименование операции.</param>
        public void SetProcessesResponseResult(string messageData, DateTimeOffset? terminalTimestamp, string operationName)
        {
            // Newlines become spaces to keep the log record on one line. messageData must not be
            // null.
            MessageDataInAscii = $" OperationName:{operationName} | {messageData.Replace("\n", " ")}";
            TerminalTimestamp = terminalTimestamp;
        }
        #endregion
        /// <summary>
        /// Обработать ответ и сделать вывод об успешности операции.
        /// </summary>
        /// <param name="responseAsText">Полученный ответ от терминала.</param>
        /// <param name="operationName"></param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public abstract void ProcessesResponse(string responseAsText, string operationName);
    }
}
