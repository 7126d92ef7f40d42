/*
 * Parses a received message by splitting it at FS bytes and resolving each part through the
 * top-level field table into DataFields.
 */
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal class ResponseData : MessageData
	{
		internal ResponseData(byte[] data)
		{
			TerminalUtils.ParseDataFields(data, (byte)StandardControlBytes.ControlByteFs, DataFields, DataField.ParseDataField);
		}
	}
}
