/*
 * Terminal-status request that holds only the shared base fields, with Operation fixed to TS.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    internal class MpasTerminalStatusTerminalRequestData : MpasTerminalRequestDataBase
    {
        private const string OperationType = "TS";

        [JsonProperty("Operation")]
        public override string Operation => OperationType;
    }
}
