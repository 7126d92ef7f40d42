/*
 * Splits a nine-character response payload into three three-digit numbers.
 */
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.SequenceIdFid)]
    class SequenceIdField : DefinedDataField
    {
        internal int ShiftNumber { get; private set; }
        internal int BatchNumber { get; private set; }
        internal int SequenceNumber { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            // Any other length leaves all three numbers at zero, while FieldData still holds the
            // text.
            if (data.Length != 9)
            {
                return;
            }

            // For example "001002015" yields 1, 2 and 15. A group of "000" trims to an empty
            // string, which fails to parse and gives 0, as does any group containing a non-digit.
            int.TryParse(FieldData.Substring(0, 3).TrimStart('0'), out var shiftNumber);
            ShiftNumber = shiftNumber;

            int.TryParse(FieldData.Substring(3, 3).TrimStart('0'), out var batchNumber);
            BatchNumber = batchNumber;

            int.TryParse(FieldData.Substring(6, 3).TrimStart('0'), out var sequenceNumber);
            SequenceNumber = sequenceNumber;
        }
    }
}
