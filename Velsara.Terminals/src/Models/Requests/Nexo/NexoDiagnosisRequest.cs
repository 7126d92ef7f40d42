/*
 * Nexo diagnosis request: the base header with category Diagnosis, followed in the JSON by an
 * empty DiagnosisRequest body.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Enums.Sunmi;
using Velsara.Terminals.Models.Datas.NexoProtocol;

namespace Velsara.Terminals.Models.Requests.Nexo
{
	internal class NexoDiagnosisRequest : NexoRequestBase, INexoRequest
	{
		[JsonProperty("DiagnosisRequest", Order = 2)]
		internal DiagnosisRequest DiagnosisRequest => new DiagnosisRequest();

		public NexoDiagnosisRequest()
			: base(SunmiMessageCategoryEnum.Diagnosis)
		{
		}
	}
}
