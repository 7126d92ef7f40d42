/*
 * Reversal-start payload sent under request. TransactionIdToCancel is written as
 * originalTransactionId.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaStartReverseTerminalRequestData : IGsaTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("originalTransactionId")]
        public string TransactionIdToCancel { get; set; }
    }
}
