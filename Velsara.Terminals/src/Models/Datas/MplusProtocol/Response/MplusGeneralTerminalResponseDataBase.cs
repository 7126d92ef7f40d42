/*
 * Shared reply shape for M+ payment and reversal-by-id responses, with card, amount, terminal and
 * acquirer details deserialized field by field. It fills the base's abstract hook by making
 * ResponseCode the UnitedResponseCode, which the base compares with OK. The server time string
 * feeds the base's date parser.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal abstract class MplusGeneralTerminalResponseDataBase : MplusTerminalResponseDataBase
    {
        [JsonProperty("aid")]
        public string Aid { get; set; }
        [JsonProperty("amount")]
        public int Amount { get; set; }
        [JsonProperty("aosa")]
        public int Aosa { get; set; }
        [JsonProperty("appLabel")]
        public string AppLabel { get; set; }
        [JsonProperty("authCode")]
        public string AuthCode { get; set; }
        [JsonProperty("availableBalance")]
        public string AvailableBalance { get; set; }
        [JsonProperty("cardHolderMessage")]
        public string CardHolderMessage { get; set; }
        [JsonProperty("cardInputType")]
        public string CardInputType { get; set; }
        [JsonProperty("conto")]
        public string Conto { get; set; }
        [JsonProperty("currency")]
        public int Currency { get; set; }
        [JsonProperty("dateTimeServer")]
        public string DateTimeServer { get; set; }
        [JsonProperty("dateTimeTerminal")]
        public string DateTimeTerminal { get; set; }
        [JsonProperty("expiration")]
        public string Expiration { get; set; }
        [JsonProperty("invoiceNumber")]
        public string InvoiceNumber { get; set; }
        [JsonProperty("isReversed")]
        public bool IsReversed { get; set; }
        [JsonProperty("merchantIdAcquirer")]
        public string MerchantIdAcquirer { get; set; }
        [JsonProperty("merchantIdIssuer")]
        public string MerchantIdIssuer { get; set; }
        [JsonProperty("merchantMessage")]
        public string MerchantMessage { get; set; }
        [JsonProperty("pan")]
        public string Pan { get; set; }
        [JsonProperty("panSequenceNumber")]
        public string PanSequenceNumber { get; set; }
        [JsonProperty("refundId")]
        public string RefundId { get; set; }
        [JsonProperty("responseCode")]
        public string ResponseCode { get; set; }
        [JsonProperty("reversal")]
        public bool Reversal { get; set; }
        [JsonProperty("sequenceNumber")]
        public string SequenceNumber { get; set; }
        [JsonProperty("terminalIdAcquirer")]
        public string TerminalIdAcquirer { get; set; }
        [JsonProperty("terminalIdIssuer")]
        public string TerminalIdIssuer { get; set; }
        [JsonProperty("token")]
        public string Token { get; set; }
        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        /// <summary>
        /// IsResultSuccess in the base reads this value. A general reply therefore succeeds only
        /// when responseCode is exactly OK, and responseCode must be present before that check
        /// runs.
        /// </summary>
        public override string UnitedResponseCode => ResponseCode;
        /// <summary>
        /// Uses dateTimeServer, not dateTimeTerminal. The text must match the base's 12-hour format
        /// with month abbreviation and AM/PM marker, or the result is null.
        /// </summary>
        public System.DateTime? TransactionTimeAsDateTime => GetTransactionTimeAsDateTime(DateTimeServer);
    }
}
