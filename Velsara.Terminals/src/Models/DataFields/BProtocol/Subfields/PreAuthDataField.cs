/*
 * Pre-authorization subfield; SetRequestValue passes the caller's string straight to SetFieldData.
 */
using Velsara.Terminals.Constants.BProtocol;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol.Subfields
{
	[FieldId(SubfieldIds.PreAuthDataFid)]
	internal class PreAuthDataField : DefinedDataField
	{
		internal void SetRequestValue(string data)
		{
			this.SetFieldData(data);
		}
	}
}
