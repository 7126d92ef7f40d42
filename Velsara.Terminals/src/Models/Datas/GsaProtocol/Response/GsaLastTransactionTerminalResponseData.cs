/*
 * Snapshot of the terminal's most recent transaction, filled by Newtonsoft.Json from the
 * camel-case names in each attribute. The class only holds values and converts nothing. Timestamps
 * stay as raw text and the reversal flags are not combined. JSON properties that are missing leave
 * the C# defaults of null, zero or false.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaLastTransactionTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("aid")]
        public string Aid { get; set; }

        /// <summary>
        /// Integer amount as the terminal sends it; it is not rescaled or converted here, and
        /// Currency carries the code beside it.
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
        /// CallReversal, IsReversed and Reversal are three separate JSON booleans. None is derived
        /// from another here, so a caller must choose which one to check.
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
        /// Both timestamps are kept as the terminal's strings and are not parsed here.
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
        /// ResponseCode and ResponseMessage are stored as received. The ECR parser, by contrast,
        /// maps its codes to enums.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("responseCode")]
        public string ResponseCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("responseMessage")]
        public string ResponseMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("reversal")]
        public bool Reversal { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("sequenceNumber")]
        public int SequenceNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("terminalIdAcquirer")]
        public string TerminalIdAcquirer { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("terminalIdIssuer")]
        public string TerminalIdIssuer { get; set; }

        /// <summary>
        /// Transaction identifier as a string, the same kind of value the request classes send in
        /// transactionId.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("transactionType")]
        public string TransactionType { get; set; }
    }
}
