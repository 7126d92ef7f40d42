/*
 * Generic data field built straight from the raw bytes of a field. It keeps the parsed id bytes
 * and treats the remaining bytes as field data.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants.BProtocol;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Extensions;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	internal class UndefinedDataField : DataField
	{
		#region Private Members

		private byte[] RawFieldId { get; }

		#endregion

		#region Internal Properties

		/// <summary>
		/// The id is reported as the ASCII text of the stored bytes, so a null or empty id gives an
		/// empty string.
		/// </summary>
		internal override string FieldId
		{
			get
			{
				return this.RawFieldId.ToAsciiString();
			}
		}

		#endregion

		#region Constructor

		internal UndefinedDataField(byte[] data)
		{
			// ParseDataFieldId decides how many leading bytes form the id, and the rest is the
			// data. For a 5-byte field with a 1-byte id, SubArray takes 4 bytes starting at index
			// 1.
			byte[] rawFieldId = ParseDataFieldId(data);
			this.RawFieldId = rawFieldId;

			byte[] fieldData = data.SubArray(rawFieldId.Length, data.Length - rawFieldId.Length);
			this.SetRawFieldData(fieldData);
		}

		#endregion

		#region Protected Methods

		protected override byte[] GetRawFieldId()
		{
			return this.RawFieldId;
		}

		#endregion
	}
}
