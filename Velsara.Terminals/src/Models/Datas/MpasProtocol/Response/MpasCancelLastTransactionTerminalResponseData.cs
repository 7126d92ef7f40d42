/*
 * Deserialization target for the reply to a cancel-last-transaction request. Every field arrives
 * as a string, including the currency code that requests send as a number. Success is judged by
 * the inherited IsResultSuccess on Result.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Response
{
    internal class MpasCancelLastTransactionTerminalResponseData : MpasTerminalResponseDataBase
    {
        [JsonProperty("AuthCode")]
        public string AuthCode { get; set; }

        [JsonProperty("TerminalID")]
        public string TerminalId { get; set; }

        [JsonProperty("HostTransID")]
        public string HostTransId { get; set; }

        [JsonProperty("RespMessage")]
        public string RespMessage { get; set; }

        [JsonProperty("CurrencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("Signature")]
        public string Signature { get; set; }

        [JsonProperty("SequenceNumber")]
        public string SequenceNumber { get; set; }

        [JsonProperty("TransactionTime")]
        public string TransactionTimeAsText { get; set; }

        [JsonProperty("CustomerReceipt")]
        public string CustomerReceipt { get; set; }

        [JsonProperty("TransactionID")]
        public string TransactionId { get; set; }

        [JsonProperty("MerchantReceipt")]
        public string MerchantReceipt { get; set; }

        /// <summary>
        /// Parsed again on every read from TransactionTimeAsText. It yields null when the text is
        /// missing or not a 14-character yyyyMMddHHmmss value.
        /// </summary>
        public System.DateTime? TransactionTimeAsDateTime => GetTransactionTimeAsDateTime(TransactionTimeAsText);
    }
}
