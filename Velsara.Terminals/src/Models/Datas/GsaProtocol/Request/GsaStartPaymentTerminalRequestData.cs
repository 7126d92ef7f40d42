/*
 * Payment-start payload that GsaTerminalRequestData sends under its request property.
 * Newtonsoft.Json writes each property under the camel-case name given in its attribute, and
 * Amount and CurrencyCode go out as JSON numbers.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaStartPaymentTerminalRequestData : IGsaTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("amount")]
        public int Amount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("currencyCode")]
        public int CurrencyCode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("invoiceNumber")]
        public string InvoiceNumber { get; set; }
    }
}
