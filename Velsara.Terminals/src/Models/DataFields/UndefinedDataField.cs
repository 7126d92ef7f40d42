/*
 * Holds a field whose id has no typed class, keeping the id byte and the payload so that
 * ToAsciiBytes reproduces the original bytes.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Extensions;

namespace Velsara.Terminals.Models.DataFields
{
    class UndefinedDataField : DataField
    {
        private byte[] RawFieldId { get; }
        private string FieldId => RawFieldId.ToAsciiString();

        /// <summary>
        /// Expects data that still begins with the id byte; for the bytes of "X12" the id is "X"
        /// and the payload is "12".
        /// </summary>
        internal UndefinedDataField(byte[] data)
        {
            var rawFieldId = ParseDataFieldId(data);
            RawFieldId = rawFieldId;
            var rawFieldData = data.SubArray(rawFieldId.Length, data.Length - rawFieldId.Length);
            SetRawFieldData(rawFieldData);
        }

        protected override byte[] GetRawFieldId()
        {
            return RawFieldId;
        }
    }
}
