/*
 * Field "P" for a primary account number. The request side only writes field text, and only
 * response parsing fills the PrimaryAccountNumber property.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("P")]
	internal class PrimaryAccountNumberField : DefinedDataField
	{
		internal string PrimaryAccountNumber { get; private set; }

		internal void SetRequestValue(string primaryAccountNumber)
		{
			SetFieldData(primaryAccountNumber);
		}

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			PrimaryAccountNumber = FieldData;
		}
	}
}
