/*
 * Confirmation request for one transaction. It names the transaction by transactionId and sends
 * IsTransactionConfirm as the boolean confirm, next to the secureString.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaTransactionConfirmTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("confirm")]
        public bool IsTransactionConfirm { get; set; }
    }
}
