using System;
using System.Reflection;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	/// <summary>
	/// Field whose id comes from its FieldIdAttribute.
	/// </summary>
	internal class DefinedDataField : DataField
	{
		/// <summary>
		/// This optimization should speed up application, because attribute in not parsed every time.
		/// </summary>
		private FieldIdAttribute fieldIdAttribute;
		private FieldIdAttribute FieldIdAttribute => fieldIdAttribute ?? (fieldIdAttribute = GetType().GetCustomAttribute<FieldIdAttribute>(true));

		/// <summary>
		/// Without the attribute the id is empty and no id bytes are written.
		/// </summary>
		internal override string FieldId => FieldIdAttribute?.FieldId ?? String.Empty;

		protected override byte[] GetRawFieldId()
		{
			return FieldIdAttribute == null ? new byte[0] : FieldIdAttribute.RawFieldId;
		}

		/// <summary>
		/// Validation and parsing/mapping of incoming raw data
		/// </summary>
		internal virtual void SetResponseData(byte[] data)
		{
			SetRawFieldData(data);
		}
	}
}
