/*
 * Response field whose payload is itself a list of nested fields, parsed again with the group
 * separator as delimiter instead of the top-level field marker.
 */
using System.Collections.Generic;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.CustomerDataFid)]
    class CustomerDataField : DefinedDataField
    {
        internal List<DataField> Subfields { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            //Sets raw information 
            base.SetResponseData(data);

            var subfields = new List<DataField>();

            // Every nested piece becomes an UndefinedDataField, so its first byte is kept as its
            // id and it is never mapped to a typed field class.
            TerminalUtils.ParseDataFields(data, TerminalConstants.GroupSeparator, subfields, ParseUndefinedDataField);
            
            Subfields = subfields;
        }

        static DataField ParseUndefinedDataField(byte[] rawData)
        {
            return new UndefinedDataField(rawData);
        }
    }
}
