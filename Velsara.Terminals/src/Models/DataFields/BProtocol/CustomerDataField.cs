/*
 * Container field "9" that carries nested subfields, each introduced by a GS control byte, in both
 * requests and responses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("9")]
	internal class CustomerDataField : DefinedDataField
	{
		internal List<DataField> Subfields { get; private set; }

		internal void SetRequestValue(params DataField[] dataFields)
		{
			Subfields = dataFields.ToList();
			StringBuilder stringBuilder = new StringBuilder();
			// Each subfield is written as GS, then its id, then its text, with no FS prefix, for
			// example GS + "P" + data.
			foreach (DataField dataField in Subfields)
			{
				stringBuilder.Append(new[] { (byte)StandardControlBytes.ControlByteGs }.ToAsciiString());
				stringBuilder.Append(dataField.FieldId);
				stringBuilder.Append(dataField.FieldData);
			}

			SetFieldData(stringBuilder.ToString());
		}

		internal override void SetResponseData(byte[] data)
		{
			// The whole payload stays in FieldData, while Subfields is rebuilt from the same
			// bytes, split at GS and resolved through the subfield id table.
			base.SetResponseData(data);
			Subfields = new List<DataField>();
			TerminalUtils.ParseDataFields(
				data,
				(byte)StandardControlBytes.ControlByteGs,
				Subfields,
				DataField.ParseDataSubfield);
		}
	}
}
