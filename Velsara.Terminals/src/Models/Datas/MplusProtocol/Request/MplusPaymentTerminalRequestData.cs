/*
 * M+ payment request: it adds an integer amount and an invoice number to the inherited
 * transactionId, and it always sends the base's currency constant 203.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Request
{
    internal class MplusPaymentTerminalRequestData : MplusTerminalRequestDataBase
    {
        [JsonProperty("amount")]
        public int Amount { get; set; }

        [JsonProperty("currencyCode")]
        public int CurrencyCode => CurrencyCodeCzk;

        [JsonProperty("invoiceNumber")]
        public string InvoiceNumber { get; set; }

    }
}
