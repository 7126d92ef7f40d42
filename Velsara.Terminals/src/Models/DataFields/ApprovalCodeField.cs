/*
 * Exposes the approval code text of a response field, copied after the base class has stored the
 * bytes.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.ApprovalCodeFid)]
    class ApprovalCodeField : DefinedDataField
    {
        internal string ApprovalCode { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            ApprovalCode = FieldData;
        }
    }
}
