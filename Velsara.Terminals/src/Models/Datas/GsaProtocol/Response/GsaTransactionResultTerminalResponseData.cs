/*
 * Full result of one transaction, filled by Newtonsoft.Json under the attribute names. It has the
 * same fields as the last-transaction reply plus tokens. Values are stored as received, with no
 * checks or conversion, and missing JSON properties keep null, zero or false.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaTransactionResultTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("aid")]
        public string Aid { get; set; }

        /// <summary>
        /// Plain integer amount as reported, with the currency code in Currency; it is not rescaled
        /// here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("amount")]
        public int Amount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("aosa")]
        public string Aosa { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("appLabel")]
        public string AppLabel { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("authCode")]
        public int AuthCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("availableBalance")]
        public int AvailableBalance { get; set; }

        /// <summary>
        /// callReversal, isReversed and reversal arrive as three distinct booleans, and nothing
        /// here reconciles them.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("callReversal")]
        public bool CallReversal { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("cardInputType")]
        public string CardInputType { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("conto")]
        public string Conto { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("currency")]
        public int Currency { get; set; }

        /// <summary>
        /// Server and terminal timestamps stay strings in whatever format the terminal sends.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("dateTimeServer")]
        public string DateTimeServer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("dateTimeTerminal")]
        public string DateTimeTerminal { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("expiration")]
        public string Expiration { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("invoiceNumber")]
        public string InvoiceNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("isReversed")]
        public bool IsReversed { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("merchantIdAcquirer")]
        public string MerchantIdAcquirer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("merchantIdIssuer")]
        public string MerchantIdIssuer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("pan")]
        public string Pan { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("panSequenceNumber")]
        public string PanSequenceNumber { get; set; }

        /// <summary>
        /// Raw response code and message text, with no enum mapping like the one used for the ECR
        /// response codes.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("responseCode")]
        public string ResponseCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("responseMessage")]
        public string ResponseMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("reversal")]
        public bool Reversal { get; set; }

        /// <summary>
        /// A missing sequenceNumber reads as 0, which looks the same as a real zero.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("sequenceNumber")]
        public int SequenceNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("terminalIdAcquirer")]
        public string TerminalIdAcquirer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("terminalIdIssuer")]
        public string TerminalIdIssuer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("transactionType")]
        public string TransactionType { get; set; }

        /// <summary>
        /// Kept as a single string; any structure inside it is not parsed here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("tokens")]
        public string Tokens { get; set; }
    }
}
