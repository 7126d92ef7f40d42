/*
 * Ordered list of data fields shared by requests and responses. Serializing concatenates each
 * field's bytes in list order, so insertion order decides the order on the wire.
 */
using System.Collections.Generic;
using Velsara.Terminals.Models.DataFields;

namespace Velsara.Terminals.Models.Datas
{
    abstract class MessageData
    {
        internal List<DataField> DataFields { get; }

        internal MessageData()
        {
            DataFields = new List<DataField>();
        }

        internal byte[] ToAsciiBytes()
        {
            var buffer = new List<byte>();

            foreach (var dataField in DataFields)
            {
                buffer.AddRange(dataField.ToAsciiBytes());
            }

            return buffer.ToArray();
        }
    }
}
