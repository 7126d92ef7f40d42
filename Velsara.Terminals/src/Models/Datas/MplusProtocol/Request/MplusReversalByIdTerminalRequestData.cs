/*
 * Reversal request naming the transaction to cancel. It is sent as originalTransactionId next to
 * the base transactionId.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Request
{
    internal class MplusReversalByIdTerminalRequestData : MplusTerminalRequestDataBase
    {

        [JsonProperty("originalTransactionId")]
        public string TransactionIdToCancel { get; set; }
    }
}
