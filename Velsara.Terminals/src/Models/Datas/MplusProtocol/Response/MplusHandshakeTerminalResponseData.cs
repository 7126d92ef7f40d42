/*
 * Handshake reply whose terminalErrorCodes string serves as the UnitedResponseCode, so a handshake
 * counts as successful only when that value is OK.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal class MplusHandshakeTerminalResponseData : MplusTerminalResponseDataBase
    {
        [JsonProperty("terminalErrorCodes")]
        public string TerminalErrorCodes { get; set; }

        public override string UnitedResponseCode => TerminalErrorCodes;
    }
}
