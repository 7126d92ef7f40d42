/*
 * Parses an ECR card-service reply into the shared response result. ParseData walks the frame with
 * one cursor through fixed-width and FS-terminated ASCII fields. It then applies them in a set
 * order: the two response codes, the transaction time, the variable symbol (which needs that
 * time), the system number, and last the success check, which reads both codes. ParseData returns
 * true whenever the frame parses, even for a declined transaction, and IsSuccess and
 * IsNeedReversalTransaction carry the outcome. It returns false only when parsing failed, and then
 * leaves a message for the user.
 */
using System;
using System.Data;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Models.Datas.EcrProtocol.Response
{
    internal class CardServiceResponseData : ResponseDataBase
    {
        public override DateTimeOffset? TransactionTime { get; set; }
        public string VariableSymbol { get; set; }
        public string SystemNumber { get; set; }
        public EcrTransactionResponseCodeEnum EcrTransactionResponseCode { get; private set; }
        public EcrServerResponseCodeEnum EcrServerResponseCode { get; private set; }

        public override bool ParseData(byte[] data)
        {
            // These defaults mean failure with a reversal needed until the success check runs, and
            // they are what remains if parsing throws.
            IsSuccess = false;
            IsNeedReversalTransaction = true;

            try
            {
                var startIndex = 0;
                EcrTransactionResponseCode = EcrTransactionResponseCodeEnum.Default;
                EcrServerResponseCode = EcrServerResponseCodeEnum.Default;

                // Field order and widths must match the frame exactly. The first two-character
                // field gives the transaction response code and the second gives the server
                // response code.
                var companyForSecondaryApplication = ConvertBytesToString(data, ref startIndex, 2);
                var paymentApplication = ConvertBytesToString(data, ref startIndex, 2);
                var cardNumber = ConvertVariableNumberBytesToString(data, ref startIndex, 19);
                // Reads whose result is discarded only move the cursor; removing one would shift
                // every later field.
                ConvertBytesToString(data, ref startIndex, 4);
                ConvertBytesToString(data, ref startIndex, 2);
                ConvertVariableNumberBytesToString(data, ref startIndex, 12);
                var systemNumber = ConvertBytesToString(data, ref startIndex, 8);
                ConvertBytesToString(data, ref startIndex, 6);
                // The 8-character value read here reaches SetTransactionTime as its first
                // parameter and is parsed as ddMMyyyy. The 6-character value on the next line is
                // parsed as HHmmss.
                var transactionTime = ConvertBytesToString(data, ref startIndex, 8);
                var transactionDate = ConvertBytesToString(data, ref startIndex, 6);
                ConvertVariableNumberBytesToString(data, ref startIndex, 8);
                var terminalId = ConvertVariableNumberBytesToString(data, ref startIndex, 16);

                SetEcrTransactionResponseCode(companyForSecondaryApplication);
                SetEcrServerResponseCode(paymentApplication);
                SetTransactionTime(transactionTime, transactionDate);
                SetVariableSymbol(cardNumber, terminalId, TransactionTime);
                SetSystemNumber(systemNumber);
                CheckIfTransactionIsSuccessful();

                return true;
            }
            catch (DataException ex)
            {
                // DataException messages, including the localized ones raised by the code setters,
                // are shown to the user as they are. Any other failure shows a generic message,
                // and both kinds are logged.
                LogMessage.Add(ex.Message);
                ResponseMessageForUser = ex.Message;
            }
            catch (Exception ex)
            {
                LogMessage.Add(ex.Message);
                ResponseMessageForUser = Resources.Strings.FailedToProcessResponseFromTerminal;
            }

            return false;
        }

        /// <summary>
        /// A server code of Approval, Approval2 or Accepted means success, and any other
        /// non-Default server code supplies ResponseCode and the message. A transaction code other
        /// than TransactionSuccessful or AlmostFullMemory, Default included, then forces failure,
        /// and a reversal is requested only if the server had approved.
        /// </summary>
        private void CheckIfTransactionIsSuccessful()
        {
            if (EcrServerResponseCode.In(EcrServerResponseCodeEnum.Approval, EcrServerResponseCodeEnum.Approval2, EcrServerResponseCodeEnum.Accepted))
            {
                IsSuccess = true;
            }
            else if (EcrServerResponseCode.NotIn(EcrServerResponseCodeEnum.Default))
            {
                ResponseCode = EcrServerResponseCode.GetDescription();
                ResponseMessageForUser = EcrServerResponseCode.GetLocalizedDescription();
            }

            if (EcrTransactionResponseCode.NotIn(EcrTransactionResponseCodeEnum.TransactionSuccessful, EcrTransactionResponseCodeEnum.AlmostFullMemory))
            {
                // For example, with server Approval and a failing terminal code,
                // IsNeedReversalTransaction takes the true IsSuccess and IsSuccess then becomes
                // false. With a declined server code, no reversal is requested.
                IsNeedReversalTransaction = IsSuccess;
                IsSuccess = false;

                if (ResponseMessageForUser.IsNullOrWhiteSpace())
                {
                    ResponseCode = EcrTransactionResponseCode.GetDescription();
                    ResponseMessageForUser = EcrTransactionResponseCode.GetLocalizedDescription();
                }
                else if (EcrTransactionResponseCode.NotIn(EcrTransactionResponseCodeEnum.Default))
                {
                    ResponseMessageForUser = ResponseMessageForUser + Environment.NewLine +
                                                           Resources.Strings.ServerResponse + " " +
                                                           EcrTransactionResponseCode.GetDescription() + " - " +
                                                           EcrTransactionResponseCode.GetLocalizedDescription();
                }
            }
            else
                IsNeedReversalTransaction = false;
        }

        private void SetEcrTransactionResponseCode(string ecrTransactionResponseCode)
        {
            try
            {
                // A blank field keeps Default. Text with no matching description becomes a
                // DataException, which makes ParseData return false.
                if (ecrTransactionResponseCode.IsNullOrWhiteSpace())
                    return;

                EcrTransactionResponseCode = ConvertToEnum<EcrTransactionResponseCodeEnum>(ecrTransactionResponseCode);
            }
            catch (Exception ex)
            {
                throw new DataException(Resources.Strings.FailedToReadTerminalResponseCode, ex);
            }
        }

        private void SetEcrServerResponseCode(string ecrServerResponseCode)
        {
            try
            {
                if (ecrServerResponseCode.IsNullOrWhiteSpace())
                    return;

                EcrServerResponseCode = ConvertToEnum<EcrServerResponseCodeEnum>(ecrServerResponseCode);
            }
            catch (Exception ex)
            {
                throw new DataException(Resources.Strings.FailedToReadServerResponseCode, ex);
            }
        }

        private void SetTransactionTime(string transactionDate, string transactionTime)
        {
            try
            {
                // Any failure here, such as a short or non-numeric value, is swallowed, and
                // TransactionTime keeps the value it had before. The offset is always zero.
                var day = Convert.ToInt32(transactionDate.Substring(0, 2));
                var month = Convert.ToInt32(transactionDate.Substring(2, 2));
                var year = Convert.ToInt32(transactionDate.Substring(4, 4));
                var hour = Convert.ToInt32(transactionTime.Substring(0, 2));
                var minute = Convert.ToInt32(transactionTime.Substring(2, 2));
                var second = Convert.ToInt32(transactionTime.Substring(4, 2));

                TransactionTime = new DateTimeOffset(year, month, day, hour, minute, second, TimeSpan.Zero);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void SetVariableSymbol(string cardNumber, string terminalId, DateTimeOffset? transactionDateTime)
        {
            try
            {
                // All three inputs are needed. A card number shorter than four characters throws
                // in Substring, and that error, like the others here, is swallowed and leaves
                // VariableSymbol unchanged.
                if (cardNumber.IsNullOrWhiteSpace() || terminalId.IsNullOrWhiteSpace() || transactionDateTime == null)
                    return;

                var lastFourCharactersOfCardNumber = cardNumber.Substring(cardNumber.Length - 4, 4);
                var variableSymbolService = new EcrVariableSymbolService();
                VariableSymbol = variableSymbolService.CreateVariableSymbol(
                    new EcrVariableSymbolData
                    {
                        ErcIdentification = terminalId,
                        TransactionDate = transactionDateTime.Value.Date,
                        LastFourCharactersOfCardNumber = lastFourCharactersOfCardNumber
                });

            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void SetSystemNumber(string systemNumber)
        {
            // Stored as the raw 8-character text, neither trimmed nor parsed.
            SystemNumber = systemNumber;
        }
    }
}
