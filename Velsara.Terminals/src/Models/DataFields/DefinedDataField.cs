/*
 * Typed field base that takes its id from the FieldId attribute on the concrete class. It stores a
 * response payload through SetResponseData, which subclasses extend to fill their own properties.
 */
using System.Linq;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    class DefinedDataField : DataField
    {
        protected override byte[] GetRawFieldId()
        {
            var attributes = GetType().GetCustomAttributes(typeof(FieldIdAttribute), true).Cast<FieldIdAttribute>().ToList();
            if (attributes.Any())
            {
                return attributes.First().RawFieldId;
            }

            // A class without the attribute is written with no id byte after the marker.
            return new byte[0];
        }

        internal virtual void SetResponseData(byte[] data)
        {
            SetRawFieldData(data);
        }
    }
}
