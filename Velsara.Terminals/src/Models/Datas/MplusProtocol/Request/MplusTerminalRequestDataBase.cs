/*
 * Base for M+ requests: every request carries a transactionId, and subclasses can read the shared
 * currency constant.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Request
{
    internal abstract class MplusTerminalRequestDataBase : IMplusTerminalRequestData
    {
        protected const int CurrencyCodeCzk = 203;

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }
    }
}
