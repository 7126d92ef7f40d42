/*
 * Reply to a confirmation request: the transactionId and whether the terminal confirmed it.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaTransactionConfirmTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("isConfirmed")]
        public bool IsConfirmed { get; set; }
    }
}
