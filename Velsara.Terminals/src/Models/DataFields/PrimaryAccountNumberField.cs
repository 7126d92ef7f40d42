/*
 * Exposes the account number text of a response field exactly as received; this class applies no
 * masking or formatting.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.PrimaryAccountNumberFid)]
    class PrimaryAccountNumberField : DefinedDataField
    {
        internal string PrimaryAccountNumber { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            PrimaryAccountNumber = FieldData;
        }
    }
}
