/*
 * Request body holding only the secureString, which Newtonsoft.Json writes under that name.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaLastTransactionTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }
    }
}
