/*
 * Envelope that sends the secureString together with one IGsaTerminalRequestData payload under the
 * request property.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("request")]
        public IGsaTerminalRequestData RequestData { get; set; }
    }
}
