/*
 * Currency field "I" whose request value is the fixed text "203".
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("I")]
	internal class CurrencyCodeField : DefinedDataField
	{
		internal void SetRequestValue()
		{
			SetFieldData("203");
		}
	}
}
