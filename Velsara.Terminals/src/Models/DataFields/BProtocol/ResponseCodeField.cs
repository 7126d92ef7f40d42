/*
 * Response-only field "R" whose received text is exposed unchanged as ResponseCode.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("R")]
	internal class ResponseCodeField : DefinedDataField
	{
		internal string ResponseCode { get; private set; }

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			ResponseCode = FieldData;
		}
	}
}
