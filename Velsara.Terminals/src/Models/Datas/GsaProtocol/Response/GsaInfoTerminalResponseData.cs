/*
 * Terminal info reply holding the protocol name, an integer version and the terminal id, filled by
 * Newtonsoft.Json from the matching JSON names.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaInfoTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("protocol")]
        public string Protocol { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("version")]
        public int Version { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("terminalId")]
        public string TerminalId { get; set; }
    }
}
