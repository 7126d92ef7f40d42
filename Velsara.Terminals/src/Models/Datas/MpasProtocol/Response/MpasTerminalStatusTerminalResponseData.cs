/*
 * Terminal-status reply that adds only the terminal's serialNumber to the inherited Result.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Response
{
    internal class MpasTerminalStatusTerminalResponseData : MpasTerminalResponseDataBase
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }
}
