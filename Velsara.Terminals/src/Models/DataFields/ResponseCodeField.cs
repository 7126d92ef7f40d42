/*
 * Exposes the response code text, which TerminalResponse reads to decide Success and which server
 * message text to report.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.ResponseCodeFid)]
    class ResponseCodeField : DefinedDataField
    {
        internal string ResponseCode { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            ResponseCode = FieldData;
        }
    }
}
