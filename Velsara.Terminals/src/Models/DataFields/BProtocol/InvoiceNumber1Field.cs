/*
 * Invoice number field "S" that keeps TransactionUniqueIdentifier in step with the field text,
 * both when a request value is set and when a response is parsed.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields.BProtocol
{
	[FieldId("S")]
	internal class InvoiceNumber1Field : DefinedDataField
	{
		internal string TransactionUniqueIdentifier { get; set; }

		internal void SetRequestValue(string transactionUniqueIdentifier)
		{
			TransactionUniqueIdentifier = transactionUniqueIdentifier;
			SetFieldData(transactionUniqueIdentifier);
		}

		internal override void SetResponseData(byte[] data)
		{
			base.SetResponseData(data);
			TransactionUniqueIdentifier = FieldData;
		}
	}
}
