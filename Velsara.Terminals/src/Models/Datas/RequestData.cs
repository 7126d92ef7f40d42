/*
 * Base for request data parts. Its constructor adds the transaction type field before any subclass
 * fields, so that field always comes first on the wire.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.DataFields;

namespace Velsara.Terminals.Models.Datas
{
    abstract class RequestData : MessageData
    {
        internal TransactionTypeField TransactionTypeField { get; }

        internal RequestData(TransactionTypeEnum transactionType)
        {
            TransactionTypeField = new TransactionTypeField();
            TransactionTypeField.SetRequestValue(transactionType);
            DataFields.Add(TransactionTypeField);
        }
    }
}
