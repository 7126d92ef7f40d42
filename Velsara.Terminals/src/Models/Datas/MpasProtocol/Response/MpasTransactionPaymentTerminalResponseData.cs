/*
 * Reply to a payment request: Newtonsoft.Json fills these string properties from the terminal's
 * JSON, so card, host, receipt, counter and device details sit side by side. Success comes from
 * the inherited Result check, and the transaction time stays text until TransactionTimeAsDateTime
 * parses it. Some wire names are lowercase, such as serialNumber and hostCounters, while others
 * are capitalised, and the attributes keep each spelling as sent.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Response
{
    internal class MpasTransactionPaymentTerminalResponseData : MpasTerminalResponseDataBase
    {
        [JsonProperty("TransactionID")]
        public string TransactionId { get; set; }

        [JsonProperty("RespMessage")]
        public string RespMessage { get; set; }

        [JsonProperty("AuthCode")]
        public string AuthCode { get; set; }

        [JsonProperty("CardBrand")]
        public string CardBrand { get; set; }

        /// <summary>
        /// The wire name BIN is bound to CardBin.
        /// </summary>
        [JsonProperty("BIN")]
        public string CardBin { get; set; }

        [JsonProperty("HostRC")]
        public string HostRc { get; set; }

        [JsonProperty("PINindicator")]
        public string PinIndicator { get; set; }

        [JsonProperty("Signature")]
        public string Signature { get; set; }

        [JsonProperty("CustomerReceipt")]
        public string CustomerReceipt { get; set; }

        [JsonProperty("MerchantReceipt")]
        public string MerchantReceipt { get; set; }

        [JsonProperty("hostCounters")]
        public string HostCounters { get; set; }

        [JsonProperty("terminalCounters")]
        public string TerminalCounters { get; set; }

        /// <summary>
        /// Kept as text here, although requests send the currency code as a number.
        /// </summary>
        [JsonProperty("CurrencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("MaskedPAN")]
        public string MaskedPan { get; set; }

        [JsonProperty("AID")]
        public string Aid { get; set; }

        [JsonProperty("HostTransID")]
        public string HostTransId { get; set; }

        [JsonProperty("TerminalID")]
        public string TerminalId { get; set; }

        [JsonProperty("SequenceNumber")]
        public string SequenceNumber { get; set; }

        [JsonProperty("TransactionTime")]
        public string TransactionTimeAsText { get; set; }

        [JsonProperty("Token")]
        public string Token { get; set; }

        [JsonProperty("RegionID")]
        public string RegionId { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("partNumber")]
        public string PartNumber { get; set; }

        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }

        [JsonProperty("lastTmsCheck")]
        public string LastTmsCheck { get; set; }

        [JsonProperty("TIP")]
        public string Tip { get; set; }

        /// <summary>
        /// Recomputed on each read. It is null when TransactionTime is absent or not a 14-character
        /// yyyyMMddHHmmss value, so callers must handle a missing time.
        /// </summary>
        public System.DateTime? TransactionTimeAsDateTime => GetTransactionTimeAsDateTime(TransactionTimeAsText);
    }
}
