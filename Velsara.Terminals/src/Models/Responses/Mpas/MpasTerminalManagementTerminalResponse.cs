/*
 * Reads an M-pas terminal-management reply from JSON text, with no HTTP status involved, and
 * decides success from the body itself. The raw text is recorded first for logging. Empty or
 * null-parsing text and any exception both end with the connection-check failure message.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Models.Datas.MpasProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;
namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Модель ответа терминала на запрос сведений о терминале.
    /// </summary>
    internal class MpasTerminalManagementTerminalResponse : MpasTerminalResponseBase
    {
        /// <summary>
        /// Обработать ответ и сделать вывод об успешности операции.
        /// </summary>
        /// <param name="responseAsText">Полученный ответ от терминала.</param>
        /// <param name="operationName"></param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            // If responseAsText is null, the Replace call inside SetProcessesResponseResult throws
            // and lands in the catch.
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, System.DateTimeOffset.Now, operationName);

                MpasTerminalManagementTerminalResponseData mpasInfoSetterResponse =
                    JsonConvert.DeserializeObject<MpasTerminalManagementTerminalResponseData>(responseAsText);
                // A null parse, for example from empty text, ends with Success false, a log line
                // and the connection-check failure text.
                if (mpasInfoSetterResponse == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MpasTerminalManagementTerminalResponse)}.{nameof(ProcessesResponse)}() {nameof(responseAsText)}={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
                    return;
                }

                // Both the body's result flag and a non-blank SerialNumber are needed; if either
                // fails, Success stays false and no user message is set.
                Success = mpasInfoSetterResponse.IsResultSuccess && !mpasInfoSetterResponse.SerialNumber.IsNullOrWhiteSpace();
            }
            catch (System.Exception e)
            {
                LogMessage.Add($"{nameof(MpasTerminalManagementTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
            }
        }
    }
}
