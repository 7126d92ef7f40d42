/*
 * Request body for cancelling a last transaction. It sends operation code CC and the HostTransID
 * of the transaction to cancel, along with the shared base fields.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    internal class MpasCancelLastTransactionTerminalRequestData : MpasTerminalRequestDataBase
    {
        private const string OperationType = "CC";

        [JsonProperty("Operation")]
        public override string Operation => OperationType;

        [JsonProperty("HostTransID")]
        public string HostTransId { get; set; }
    }
}
