/*
 * Request naming one transaction by transactionId, next to the secureString, to ask for its
 * result.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaTransactionResultTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }
    }
}
