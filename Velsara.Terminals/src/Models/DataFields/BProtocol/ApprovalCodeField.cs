/*
 * Approval code field "F": the request side writes the given string as field text, and the
 * response side copies the received text into ApprovalCode.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("F")]
	internal class ApprovalCodeField : DefinedDataField
	{
		internal string ApprovalCode { get; private set; }

		internal void SetRequestValue(string approvalCode)
		{
			SetFieldData(approvalCode);
		}

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			ApprovalCode = FieldData;
		}
	}
}
