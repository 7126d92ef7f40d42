/*
 * Request-only field that always carries the same fixed code. It is absent from the DataField
 * lookup table, so an incoming field with this id is parsed as an UndefinedDataField.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.CurrencyCodeFid)]
    class CurrencyCodeField : DefinedDataField
    {
        internal void SetRequestValue()
        {
            SetFieldData("203");
        }
    }
}
