/*
 * One successful transaction in a list reply: the application id, integer amount, document number
 * and raw response code and message.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaSuccessfulTransactionsTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("aid")]
        public string Aid { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// Filled from the JSON name invoiceNumber, not from the property name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("invoiceNumber")]
        public string DocumentNumber { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("responseCode")]
        public string ResponseCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("responseMessage")]
        public string ResponseMessage { get; set; }
    }
}
