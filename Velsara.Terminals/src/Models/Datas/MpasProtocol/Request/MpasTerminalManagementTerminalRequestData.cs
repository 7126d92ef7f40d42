/*
 * Terminal-management request that carries only the shared base fields, with its operation fixed
 * to TM.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    internal class MpasTerminalManagementTerminalRequestData : MpasTerminalRequestDataBase
    {
        private const string OperationType = "TM";

        [JsonProperty("Operation")]
        public override string Operation => OperationType;
    }
}
