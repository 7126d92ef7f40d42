/*
 * Nexo diagnosis body whose only serialized field, HostDiagnosisFlag, is always true.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.NexoProtocol
{
    public class DiagnosisRequest
    {
        [JsonProperty]
        public bool HostDiagnosisFlag => true;
    }
}
