/*
 * Partial-approval subfield; SetRequestValue sets its data to the text 1.
 */
using Velsara.Terminals.Constants.BProtocol;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol.Subfields
{
	[FieldId(SubfieldIds.PartialApprovementFid)]
	internal class PartialApprovementField : DefinedDataField
	{
		internal void SetRequestValue()
		{
			this.SetFieldData("1");
		}
	}
}
