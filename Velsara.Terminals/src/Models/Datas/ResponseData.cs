/*
 * Parses a response data part into fields split on the field marker, each turned into a typed or
 * undefined field by DataField.ParseDataField.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.DataFields;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Datas
{
    class ResponseData : MessageData
    {
        internal ResponseData(byte[] data)
        {
            TerminalUtils.ParseDataFields(data, TerminalConstants.DataFieldBegin, DataFields, DataField.ParseDataField);            
        }
    }
}
