/*
 * Requests start with a transaction type field built from the subclass's TransactionType.
 * Initialize appends it and must run before any other field is added, so that it serializes first.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.DataFields.BProtocol;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal abstract class RequestData : MessageData
	{
		internal abstract TransactionTypeEnum TransactionType { get; }

		internal TransactionTypeField TransactionTypeField { get; private set; }

		internal void Initialize()
		{
			TransactionTypeField = new TransactionTypeField();
			TransactionTypeField.SetRequestValue(TransactionType);
			DataFields.Add(TransactionTypeField);
		}
	}
}
