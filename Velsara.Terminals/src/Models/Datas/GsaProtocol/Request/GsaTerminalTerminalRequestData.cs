/*
 * Terminal request holding the secureString and a CheckOnline flag, which is written as the
 * boolean checkOnline.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaTerminalTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("checkOnline")]
        public bool CheckOnline { get; set; }
    }
}
