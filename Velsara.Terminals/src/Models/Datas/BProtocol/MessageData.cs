/*
 * Ordered list of B-protocol fields for one message. ToAsciiBytes concatenates each field's
 * FS-prefixed bytes in list order, and an empty list gives an empty array.
 */
using System.Collections.Generic;
using Velsara.Terminals.Models.DataFields.BProtocol;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal abstract class MessageData
	{
		internal List<DataField> DataFields { get; }

		internal MessageData()
		{
			DataFields = new List<DataField>();
		}

		internal byte[] ToAsciiBytes()
		{
			List<byte> asciiBytes = new List<byte>();
			foreach (DataField dataField in DataFields)
				asciiBytes.AddRange(dataField.ToAsciiBytes());

			return asciiBytes.ToArray();
		}
	}
}
