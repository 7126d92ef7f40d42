/*
 * Request that adds nothing beyond a transaction type field set to GetLastTransaction.
 */
using Velsara.Terminals.Constants;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal class GetLastTransactionData : RequestData
	{
		internal override TransactionTypeEnum TransactionType => TransactionTypeEnum.GetLastTransaction;
	}
}
