using Newtonsoft.Json;
using Velsara.Terminals.Models.Datas.MpasProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;

namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Модель ответа терминала о текущем состоянии(или готовности к работе) терминала.
    /// </summary>
    internal class MpasTerminalStatusTerminalResponse : MpasTerminalResponseBase
    {
        /// <summary>
        /// Обработать ответ и сделать вывод об успешности операции.
        /// </summary>
        /// <param name="responseAsText">Полученный ответ от терминала.</param>
        /// <param name="operationName"></param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, System.DateTimeOffset.Now, operationName);

                MpasTerminalStatusTerminalResponseData mpasInfoSetterResponse =
                    JsonConvert.DeserializeObject<MpasTerminalStatusTerminalResponseData>(responseAsText);
                if (mpasInfoSetterResponse == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MpasTerminalStatusTerminalResponse)}.{nameof(ProcessesResponse)}() {nameof(responseAsText)}={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
                    return;
                }

                // Needs both a successful result and a non-blank serial number, as in the
                // management response.
                Success = mpasInfoSetterResponse.IsResultSuccess && !mpasInfoSetterResponse.SerialNumber.IsNullOrWhiteSpace();
            }
            catch (System.Exception e)
            {
                // Success is not set here and keeps its earlier value.
                LogMessage.Add($"{nameof(MpasTerminalStatusTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
            }
        }
    }
}
