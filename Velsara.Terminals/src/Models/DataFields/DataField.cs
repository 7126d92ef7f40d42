/*
 * Base for every field of a message data part: a one-byte ASCII id followed by an ASCII payload,
 * written after a DataFieldBegin marker. Subclasses supply the id. The payload is set either from
 * a string when building requests or from raw bytes when parsing responses, and both setters keep
 * the string and byte forms in step. ParseDataField turns one raw field into a typed
 * DefinedDataField when its id is in the lookup table, and into an UndefinedDataField otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    abstract class DataField
    {
        protected abstract byte[] GetRawFieldId();

        private byte[] RawFieldData { get; set; }

        protected string FieldData { get; private set; }

        /// <summary>
        /// Writes marker, id and payload in that order. One of the two setters must have run first,
        /// since RawFieldData starts out null.
        /// </summary>
        internal byte[] ToAsciiBytes()
        {
            var data = new List<byte>() { TerminalConstants.DataFieldBegin };
            data.AddRange(GetRawFieldId());
            data.AddRange(RawFieldData);

            return data.ToArray();
        }

        protected void SetFieldData(string fieldData)
        {
            FieldData = fieldData;
            RawFieldData = fieldData.ToAsciiBytes();
        }

        protected void SetRawFieldData(byte[] rawFieldData)
        {
            RawFieldData = rawFieldData;
            FieldData = rawFieldData.ToAsciiString();
        }

        /// <summary>
        /// Field ids are one byte long, so the id is the first byte of the raw field.
        /// </summary>
        internal static byte[] ParseDataFieldId(byte[] rawData)
        {
            var fieldId = rawData.SubArray(0, 1);
            return fieldId;
        }

        internal static string ParseDataFieldIdAsString(byte[] rawData)
        {
            var fieldId = ParseDataFieldId(rawData);
            return fieldId.ToAsciiString();
        }

        internal static DataField ParseDataField(byte[] rawData)
        {
            var dataFieldId = ParseDataFieldIdAsString(rawData);

            if (DefinedDataFields.ContainsKey(dataFieldId))
            {
                // Each mapped type needs a parameterless constructor for Activator. The new
                // instance then receives only the payload, without the id byte.
                var dataField = Activator.CreateInstance(DefinedDataFields[dataFieldId]) as DefinedDataField;

                dataField?.SetResponseData(rawData.SubArray(dataFieldId.Length, rawData.Length - dataFieldId.Length));

                return dataField;
            }
            else
            {
                // Unknown ids keep the whole raw field, id included, so the field can be written
                // back unchanged.
                return new UndefinedDataField(rawData);
            }
        }

        /// <summary>
        /// A new dictionary is built on each access. CurrencyCodeField is not listed, so a response
        /// field with its id stays undefined.
        /// </summary>
        static Dictionary<string, Type> DefinedDataFields => new Dictionary<string, Type>()
        {
            { Constants.FieldIds.TransactionTypeFid , typeof(TransactionTypeField) },
            { Constants.FieldIds.Amount1Fid , typeof(Amount1Field) },
            { Constants.FieldIds.InvoiceNumber1Fid , typeof(InvoiceNumber1Field) },
            { Constants.FieldIds.ResponseCodeFid , typeof(ResponseCodeField) },
            { Constants.FieldIds.ServerMessageFid , typeof(ServerMessageField) },
            { Constants.FieldIds.PrimaryAccountNumberFid , typeof(PrimaryAccountNumberField) },
            { Constants.FieldIds.CardBrandFid , typeof(CardBrandField) },
            { Constants.FieldIds.CustomerDataFid , typeof(CustomerDataField) },
            { Constants.FieldIds.ApprovalCodeFid , typeof(ApprovalCodeField) },
            { Constants.FieldIds.SequenceIdFid , typeof(SequenceIdField) },

        };
    }
}
