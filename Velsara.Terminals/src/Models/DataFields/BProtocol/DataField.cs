/*
 * Base of the B-protocol fields: each field holds its data both as text and as ASCII bytes, and it
 * serializes as FS, then id, then data. Static parsers turn a raw field (an id byte followed by
 * data) into a typed instance through an id-to-type table. Top-level fields and the subfields
 * inside the customer-data container use separate tables. Unknown ids become UndefinedDataField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Models.DataFields.BProtocol.Subfields;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	internal abstract class DataField
	{
		internal abstract string FieldId { get; }

		protected abstract byte[] GetRawFieldId();

		private byte[] RawFieldData { get; set; }

		internal string FieldData { get; private set; }

		/// <summary>
		/// RawFieldData must already be set through SetFieldData or SetRawFieldData before this is
		/// called.
		/// </summary>
		internal byte[] ToAsciiBytes()
		{
			List<byte> asciiBytes = new List<byte> { (byte)StandardControlBytes.ControlByteFs };
			asciiBytes.AddRange(GetRawFieldId());
			asciiBytes.AddRange(RawFieldData);

			return asciiBytes.ToArray();
		}

		/// <summary>
		/// This setter and SetRawFieldData each set text and bytes together, so the two
		/// representations match.
		/// </summary>
		protected void SetFieldData(string fieldData)
		{
			FieldData = fieldData;
			RawFieldData = FieldData.ToAsciiBytes();
		}

		protected void SetRawFieldData(byte[] rawFieldData)
		{
			RawFieldData = rawFieldData;
			FieldData = RawFieldData.ToAsciiString();
		}

		/// <summary>
		/// The id is the first byte only, and the remaining bytes are the field data.
		/// </summary>
		internal static byte[] ParseDataFieldId(byte[] rawData)
		{
			return rawData.SubArray(0, 1);
		}

		internal static string ParseDataFieldIdAsString(byte[] rawData)
		{
			return ParseDataFieldId(rawData).ToAsciiString();
		}

		internal static DataField ParseDataField(byte[] rawData)
		{
			return ParseField(rawData, DefinedDataFields);
		}

		internal static DataField ParseDataSubfield(byte[] rawData)
		{
			return ParseField(rawData, DefinedDataSubfields);
		}

		internal static DataField ParseField(byte[] rawData, Dictionary<string, Type> definedFields)
		{
			string fieldIdAsString = ParseDataFieldIdAsString(rawData);
			if (definedFields.ContainsKey(fieldIdAsString))
			{
				// The type is created through its parameterless constructor and receives the bytes
				// after the id: "B1250" yields an Amount1Field given "1250". A mapped type that is
				// not a DefinedDataField yields null.
				DefinedDataField definedDataField = Activator.CreateInstance(definedFields[fieldIdAsString]) as DefinedDataField;
				definedDataField?.SetResponseData(
						rawData.SubArray(
							fieldIdAsString.Length,
							rawData.Length - fieldIdAsString.Length)
					);
				return definedDataField;
			}

			// An unknown id keeps the whole raw bytes, id included.
			return new UndefinedDataField(rawData);
		}

		/// <summary>
		/// Because the property has an expression body, the dictionary is rebuilt on every access.
		/// </summary>
		private static Dictionary<string, Type> DefinedDataFields => new Dictionary<string, Type>
		{
			{ "T", typeof(TransactionTypeField) },
			{ "B", typeof(Amount1Field) },
			{ "S", typeof(InvoiceNumber1Field) },
			{ "R", typeof(ResponseCodeField) },
			{ "g", typeof(ServerMessageField) },
			{ "P", typeof(PrimaryAccountNumberField) },
			{ "J", typeof(CardBrandField) },
			{ "9", typeof(CustomerDataField) },
			{ "F", typeof(ApprovalCodeField) },
			{ "i", typeof(SequenceIdField) }
		};

		/// <summary>
		/// Subfield ids resolve on their own, so "P" inside customer data means
		/// PartialApprovementField, not PrimaryAccountNumberField.
		/// </summary>
		private static Dictionary<string, Type> DefinedDataSubfields => new Dictionary<string, Type>
		{
			{ "P", typeof(PartialApprovementField) },
			{ "p", typeof(PreAuthDataField) }
		};
	}
}
