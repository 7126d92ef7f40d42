/*
 * Request body holding only the secureString, serialized under that name.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    internal class GsaSuccessfulTransactionsTerminalRequestData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("secureString")]
        public string SecureString { get; set; }
    }
}
