/*
 * Reads an M-pas payment reply from JSON text. On a positive result flag it records Success, the
 * transaction id and the terminal's transaction time. On a negative flag it maps the terminal's
 * response message to user text through a fixed table. The raw text and timestamp are recorded in
 * the finally block, after parsing, so the timestamp can come from the reply. When parsing fails,
 * the result is negative or the exception path runs, the current time is used instead.
 */
using System;
using Newtonsoft.Json;
using Velsara.Terminals.Models.Datas.MpasProtocol.Response;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Models.Responses.Mpas
{
    /// <summary>
    /// Модель ответа терминала во время попытки обработки платежа.
    /// </summary>
    internal class MpasTransactionPaymentTerminalResponse : MpasTerminalResponseBase
    {
        #region variable error message for user

        /// <summary>
        /// Exact texts compared with RespMessage in CheckStandardResponseCode. A C# string switch
        /// matches them ordinally and case-sensitively, so "timeout" would not match "Timeout".
        /// </summary>
        private const string ResponseCodePaymentCanceledByUser = "Canceled by user";
        private const string ResponseCodeTransactionFailed = "TXN failed";
        private const string ResponseCodeRejectedAfterAuthorisation = "REJECTED AFTER AUTHORISATION";
        private const string ResponseCodeNoCardTimeout = "Timeout";

        #endregion

        /// <summary>
        /// Set before the result check, so it can be non-null on a failed payment.
        /// </summary>
        public MpasTransactionPaymentTerminalResponseData MpasTransactionPaymentTerminalResponseData { get; private set; }

        /// <summary>
        /// Обработать ответ и сделать вывод об успешности оплаты.
        /// </summary>
        /// <param name="responseAsText">Полученный ответ на текущий запрос.</param>
        /// <param name="operationName"></param>
        /// <remarks>Метод переопределяется в унаследованных классах.</remarks>
        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            // TerminalTimestamp парсится из полученных данных.
            var terminalTimestamp = default(DateTime?);

            // terminalTimestamp stays null on every path except success, which makes the finally
            // block fall back to the current time.
            try
            {
                MpasTransactionPaymentTerminalResponseData = JsonConvert.DeserializeObject<MpasTransactionPaymentTerminalResponseData>(responseAsText);
                // A null parse, for example from empty text, gives Success false and the generic
                // payment-processing failure text.
                if (MpasTransactionPaymentTerminalResponseData == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MpasTransactionPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() {nameof(responseAsText)}={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessPaymentResponseFromTerminal;
                    return;
                }

                // A declined reply returns before TransactionId and the terminal time are read, so
                // both stay unset.
                if (!MpasTransactionPaymentTerminalResponseData.IsResultSuccess)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MpasTransactionPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() {nameof(responseAsText)}={responseAsText}.");
                    // Only the four known messages set user text; any other message, including
                    // null, leaves ResponseMessageForUser unchanged.
                    CheckStandardResponseCode(MpasTransactionPaymentTerminalResponseData.RespMessage);
                    return;
                }

                // The result flag is known to be true here, so Success becomes true.
                Success = MpasTransactionPaymentTerminalResponseData.IsResultSuccess;

                TransactionId = MpasTransactionPaymentTerminalResponseData.TransactionId;
                // If this is null, the finally block uses the current time instead.
                terminalTimestamp = MpasTransactionPaymentTerminalResponseData.TransactionTimeAsDateTime;
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(MpasTransactionPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessPaymentResponseFromTerminal;
            }
            finally
            {
                // The DateTime value converts to DateTimeOffset according to its Kind: UTC gets
                // offset zero, while Local or Unspecified gets the machine's local offset.
                SetProcessesResponseResult(responseAsText, terminalTimestamp ?? DateTimeOffset.Now, operationName);
            }
        }

        /// <summary>
        /// Maps a terminal response message to a user message from MpasErrors by exact match, and
        /// leaves the message untouched when nothing matches.
        /// </summary>
        private void CheckStandardResponseCode(string responseCode)
        {
            switch (responseCode)
            {
                // Отмена оплаты на стороне клиента.
                case ResponseCodePaymentCanceledByUser:
                    ResponseMessageForUser = MpasErrors.ResponseCodePaymentCanceledByUser;
                    break;
                // Не удалось провести транзакцию
                case ResponseCodeTransactionFailed:
                    ResponseMessageForUser = MpasErrors.ResponseCodeTransactionFailed;
                    break;
                // Отклонен после авторизации
                case ResponseCodeRejectedAfterAuthorisation:
                    ResponseMessageForUser = MpasErrors.ResponseCodeRejectedAfterAuthorisation;
                    break;
                // Время ожидания приложения карты истекло.
                case ResponseCodeNoCardTimeout:
                    ResponseMessageForUser = MpasErrors.ResponseCodeNoCardTimeout;
                    break;
            }
        }
    }
}
