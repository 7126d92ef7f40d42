/*
 * Reply to a payment-start request, holding the transactionId, an IsStarted flag and a status
 * string that is not mapped to an enum here.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaStartPaymentTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("isStarted")]
        public bool IsStarted { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("status")]
        public string Status { get; set; }
    }
}
