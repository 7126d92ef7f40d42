/*
 * Exposes the card brand text of a response field, copied after the base class has stored the
 * bytes.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.CardBrandFid)]
    class CardBrandField : DefinedDataField
    {
        internal string CardBrand { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            CardBrand = FieldData;
        }
    }
}
