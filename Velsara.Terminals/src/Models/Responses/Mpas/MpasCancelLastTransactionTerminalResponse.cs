using Newtonsoft.Json;
using Velsara.Terminals.Models.Datas.MpasProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;

namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Модель ответа терминала во время попытки отмены последней транзакции.
    /// </summary>
    internal class MpasCancelLastTransactionTerminalResponse : MpasTerminalResponseBase
    {
        /// <summary>
        /// Модель данных ответа терминала во время попытки отмены последней транзакции.
        /// </summary>
        public MpasCancelLastTransactionTerminalResponseData MpasCancelLastTransactionTerminalResponseData { get; set; }

        /// <summary>
        /// Обработать ответ и сделать вывод об успешности оплаты.
        /// </summary>
        /// <param name="responseAsText">Полученный ответ на текущий запрос.</param>
        /// <param name="operationName"></param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            // TerminalTimestamp парсится из полученных данных.
            var terminalTimestamp = default(System.DateTime?);

            // The timestamp is declared outside the try so finally can use whatever was parsed
            // before a failure.
            try
            {
                MpasCancelLastTransactionTerminalResponseData = JsonConvert.DeserializeObject<MpasCancelLastTransactionTerminalResponseData>(responseAsText);
                // Deserialization can give null, for example for an empty body, and this is
                // treated as a failure rather than an exception.
                if (MpasCancelLastTransactionTerminalResponseData == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MpasCancelLastTransactionTerminalResponse)}.{nameof(ProcessesResponse)}() {nameof(responseAsText)}={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessCancelLastTransaction;
                    return;
                }

                // Success comes straight from the terminal's result flag. The id and time are read
                // even when that flag is false.
                Success = MpasCancelLastTransactionTerminalResponseData.IsResultSuccess;

                TransactionId = MpasCancelLastTransactionTerminalResponseData.TransactionId;
                terminalTimestamp = MpasCancelLastTransactionTerminalResponseData.TransactionTimeAsDateTime;
            }
            catch (System.Exception e)
            {
                // Success is not touched here, so it keeps its earlier value, which is false on a
                // new instance.
                LogMessage.Add($"{nameof(MpasCancelLastTransactionTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessCancelLastTransaction;
            }
            finally
            {
                // Runs on every path, including the early return and a caught exception, so a log
                // record always exists. It falls back to the current time when no transaction time
                // was parsed.
                SetProcessesResponseResult(responseAsText, terminalTimestamp ?? System.DateTimeOffset.Now, operationName);
            }
        }
    }
}
