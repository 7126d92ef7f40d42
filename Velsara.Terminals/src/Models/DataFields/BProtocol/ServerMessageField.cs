/*
 * Response field "g" that exposes its text twice: as decoded through the shared ASCII conversion,
 * and as decoded with ISO-8859-2.
 */
using System;
using System.Text;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("g")]
	internal class ServerMessageField : DefinedDataField
	{
		internal string ServerMessage { get; private set; }

		internal string ServerMessageLatin2 { get; private set; }

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			ServerMessage = FieldData;

			// If that encoding is unavailable, the exception is logged and ServerMessageLatin2
			// keeps its previous value.
			try
			{
				ServerMessageLatin2 = Encoding.GetEncoding("ISO-8859-2").GetString(data);
			}
			catch (Exception ex)
			{
				SilentExceptionHandler.LogException(ex);
			}
		}
	}
}
