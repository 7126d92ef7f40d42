using System;
using System.Collections.Generic;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Models.Responses.Mplus
{
    /// <summary>
    /// Базовый класс для M-plus Protocol.
    /// </summary>
    internal abstract class MplusTerminalResponseBase : IMplusTerminalResponse, ILoggableResponse
    {
        #region variable error message for user

        /// <summary>
        /// Compared with the response message, not the code. It is checked before the code switch,
        /// so a connection failure overrides any code.
        /// </summary>
        private const string ErrorMessageConnectionFailed = "Connection failed.";

        /// <summary>
        /// The switch below matches these codes exactly and case-sensitively. Any other code leaves
        /// ResponseMessageForUser unchanged.
        /// </summary>
        private const string ResponseCodePaymentCanceledByUser = "EMV_USER_CANCEL";
        private const string ResponseCodePinEntryCanceled = "CANCELLED";
        private const string ResponseCodeWrongPinEntered = "ICC_CMD_ERR";
        private const string ResponseCodePleaseUseAnotherCard = "CLSS_TRY_ANOTHER_CARD";
        private const string ResponseCodeAuthorizationServerRefusedPayment = "DeclinedGeneral";
        private const string ResponseCodeNoCardTimeout = "NoCardTimeout";
        private const string ResponseCodeOfflineDeclined = "MONEMV_CLS_KERNEL_STATUS_OFFLINE_DECLINED";

        #endregion

        /// <summary>
        /// Starts as an empty list, so processing can append without a null check.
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
            // Newlines become spaces so each received message logs as one line. For example, data
            // "A\nB" with operation "Pay" gives " OperationName:Pay | A B". messageData must not
            // be null, or Replace throws.
            MessageDataInAscii = $" OperationName:{operationName} | {messageData.Replace("\n", " ")}";
            // Stored exactly as passed, including null. Callers pick the fallback time.
            TerminalTimestamp = terminalTimestamp;
        }
        #endregion
        public abstract void ProcessesResponse(string responseAsText, string operationName);

        /// <summary>
        /// Sets only ResponseMessageForUser and never Success, which the caller must set.
        /// responseMessage must not be null because Equals is called on it.
        /// </summary>
        protected void CheckStandardResponseCodeAndMessage(string responseCode, string responseMessage)
        {
            // Нет соединения с интернетом.
            if (responseMessage.Equals(ErrorMessageConnectionFailed))
            {
                ResponseMessageForUser = Strings.PaymentTerminalDoesNotHaveInternetAccess;
                return;
            }

            // There is no default branch, so an unlisted code keeps whatever message was set
            // before.
            switch (responseCode)
            {
                // Отмена оплаты на стороне клиента.
                case ResponseCodePaymentCanceledByUser:
                    ResponseMessageForUser = MplusErrors.ResponseCodePaymentCanceledByUser;
                    break;
                // Клиет отменил ввод пин-кода.
                case ResponseCodePinEntryCanceled:
                    ResponseMessageForUser = MplusErrors.ResponseCodePinEntryCanceled;
                    break;
                //  Пин-код введен не верно. Три раза введен неверно. Эта карта заблокирована.
                case ResponseCodeWrongPinEntered:
                    ResponseMessageForUser = MplusErrors.ResponseCodeWrongPinEntered;
                    break;
                // Пожалуйста, используйте другую карту. Вставлена не поддерживаемая карта (например, экспресс карта).
                case ResponseCodePleaseUseAnotherCard:
                    ResponseMessageForUser = MplusErrors.ResponseCodePleaseUseAnotherCard;
                    break;
                // Сервер авторизации отказал в оплате.
                case ResponseCodeAuthorizationServerRefusedPayment:
                    ResponseMessageForUser = MplusErrors.ResponseCodeAuthorizationServerRefusedPayment;
                    break;
                // Время ожидания приложения карты истекло. Прошло 30 сек, а chip карта не была вставлена или была транзакция magstrip.
                case ResponseCodeNoCardTimeout:
                    ResponseMessageForUser = MplusErrors.ResponseCodeNoCardTimeout;
                    break;
                // Идентификация успешна, но авторизация провалилась во время offline обработки.
                // Возможно, проблема связанная с безопасностью, картой или терминалом.
                case ResponseCodeOfflineDeclined:
                    ResponseMessageForUser = MplusErrors.ResponseCodeOfflineDeclined;
                    break;
            }
        }
    }
}
