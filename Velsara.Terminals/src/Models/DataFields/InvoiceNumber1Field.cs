/*
 * Carries the transaction identifier text in both directions: set directly for a request, or
 * copied from the payload of a response.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(FieldIds.InvoiceNumber1Fid)]
    class InvoiceNumber1Field : DefinedDataField
    {
        internal string TransactionUniqueIdentifier { get; set; }

        //Transaction uniqe identifier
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
