/*
 * Asks the terminal for the result of the card payment identified by PaymentId and turns its
 * newline-separated reply into properties on the same object. ParseFiscalProResponse first passes
 * the reply to the base CheckIfContainsResponseCode and returns any non-null result unchanged;
 * otherwise it keeps the raw text, classifies the first line and parses only purchase replies,
 * reading fields by fixed position. On success it returns Ok with this command as Data, so Uid,
 * IsPaymentAccepted, the messages and CardPaymentResult hold values only after a successful parse.
 */
using Velsara.eKasa.DataModels.Enums;
using System;
using Velsara.eKasa.Responses.Results;
using Velsara.eKasa.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintResponses.FiscalPro;

namespace Velsara.eKasa.PrintCommands.FiscalPro.CardPayment
{
    internal class FTCARDINFO : FiscalProCommandBase
    {
        /// <summary>
        /// These are the first-line markers GetCardInfoResultType compares against; they are listed
        /// in the same order as CardInfoResultTypeEnum.
        /// </summary>
        private readonly string resultTypePurchase = "fa_purchase";
        private readonly string resultTypeCancelLast = "fa_cancellast";
        private readonly string resultTypeCancel = "fa_cancel";
        private readonly string resultTypeResp = "fa_resp";
        private readonly string resultTypeReturn = "fa_return";
        private readonly string resultTypeAdd = "fa_add";
        private readonly string resultTypePreauth = "fa_preauth";
        private readonly string resultTypeCompletion = "fa_completion";

        public Guid PaymentId { get; set; }

        public string ResponseData { get; set; }

        public string Uid { get; set; }

        public bool IsPaymentAccepted { get; set; }

        public string PaymentMessage { get; set; }
        public string AdditionalMessage { get; set; }

        public CardPaymentResult CardPaymentResult { get; set; }

        /// <summary>
        /// This field is only written and read inside ParseFiscalProResponse.
        /// </summary>
        private CardInfoResultTypeEnum cardInfoResultTypeEnum;

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertGuidToString(PaymentId);
        }

        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            // When this early return is taken, ResponseData and every parsed property keep their
            // earlier values.
            var responseCheck = this.CheckIfContainsResponseCode(responseData);
            if(responseCheck != null)
            {
                return responseCheck;
            }

            this.ResponseData = responseData;
            // The reply is split on '\n' only, so any '\r' stays inside each field, and the first
            // field must equal a marker exactly; a reply of a single line is rejected.
            var data = this.ResponseData.Split('\n');
            if (data.Length <= 1)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseCardInfoResponse, "Wrong answer to payment result question.");
            }

            this.cardInfoResultTypeEnum = this.GetCardInfoResultType(data[0]);
            // Of the eight recognized types, only purchase is parsed; the other seven throw
            // ErrorCardInfoResponseUnsupportedType, and an unrecognized first line has already
            // thrown ErrorUnknownResponse.
            if (this.cardInfoResultTypeEnum == CardInfoResultTypeEnum.Purchase)
            {
                this.ParsePurchaseResponse(data);
            }
            else
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorCardInfoResponseUnsupportedType, "Unsupported type of card info response.");
            }

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }

        /// <summary>
        /// Markers are tested one by one with ordinal, case-sensitive equality; for example,
        /// fa_return gives Return.
        /// </summary>
        private CardInfoResultTypeEnum GetCardInfoResultType(string data)
        {
            if (data.Equals(this.resultTypePurchase))
            {
                return CardInfoResultTypeEnum.Purchase;
            }

            if (data.Equals(this.resultTypeCancelLast))
            {
                return CardInfoResultTypeEnum.CancelLast;
            }

            if (data.Equals(this.resultTypeCancel))
            {
                return CardInfoResultTypeEnum.Cancel;
            }

            if (data.Equals(this.resultTypeResp))
            {
                return CardInfoResultTypeEnum.Resp;
            }

            if (data.Equals(this.resultTypeReturn))
            {
                return CardInfoResultTypeEnum.Return;
            }

            if (data.Equals(this.resultTypeAdd))
            {
                return CardInfoResultTypeEnum.Add;
            }

            if (data.Equals(this.resultTypePreauth))
            {
                return CardInfoResultTypeEnum.Preauth;
            }

            if (data.Equals(this.resultTypeCompletion))
            {
                return CardInfoResultTypeEnum.Completion;
            }

            // The raw first line is put into the message text.
            throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorUnknownResponse, "Undefined result type received from printer (" + data + ").");
        }

        /// <summary>
        /// Parse card purchase response
        /// </summary>
        /// <param name="data"></param>
        private void ParsePurchaseResponse(string[] data)
        {
            // Fields are read by position: 1 is the uid, 2 is the accepted flag, 13 is the payment
            // message and 14 is the additional message. A reply shorter than 15 lines fails at an
            // index and is reported as ErrorParseCardInfoResponse. Any property already assigned
            // before the failing field keeps its new value.
            try
            {
                this.Uid = this.ConvertResponseValueToString(data[1]);
                this.IsPaymentAccepted = this.ConvertResponseValueToBool(data[2]);
                this.PaymentMessage = this.ConvertResponseValueToString(data[13]);
                this.AdditionalMessage = this.ConvertResponseValueToString(data[14]);
                this.CardPaymentResult = new CardPaymentResult();
                // Printed lines start at index 14, so the additional message is also the first
                // printed line; each key is the index as text, so a 17-line reply stores the keys
                // 14, 15 and 16.
                for (int i = 14; i < data.Length; i++)
                {
                    this.CardPaymentResult.CardPaymentInfoPrintedLines.Add(i.ToString(), data[i]);
                }
            }
            catch
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseCardInfoResponse, "Exception during parse of response of card purchase.");
            }
        }
    }
}
