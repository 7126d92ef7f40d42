/*
 * Field "i" whose response holds three three-digit numbers: shift, batch and sequence.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("i")]
	internal class SequenceIdField : DefinedDataField
	{
		internal int ShiftNumber { get; private set; }
		internal int BatchNumber { get; private set; }
		internal int SequenceNumber { get; private set; }

		internal void SetRequestValue(string sequenceId)
		{
			SetFieldData(sequenceId);
		}

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);

			const int ExpectedDataLength = 9;
			// Any other length leaves all three numbers at their previous values, which are zero
			// on a new instance.
			if (data.Length != ExpectedDataLength) return;

			// Leading zeros are trimmed before parsing, so "001042007" gives 1, 42 and 7. A group
			// of "000" trims to empty, fails to parse and yields 0.
			int.TryParse(
				FieldData.Substring(0, 3).TrimStart('0'),
				out int shiftNumber);
			ShiftNumber = shiftNumber;

			int.TryParse(
				FieldData.Substring(3, 3).TrimStart('0'),
				out int batchNumber);
			BatchNumber = batchNumber;

			int.TryParse(
				FieldData.Substring(6, 3).TrimStart('0'),
				out int seqNumber);
			SequenceNumber = seqNumber;
		}
	}
}
