/*
 * Purchase requests derived from this send NormalPurchase in their transaction type field.
 */
using Velsara.Terminals.Constants;

namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal abstract class NormalPurchaseDataBase : PurchaseDataBase
	{
		internal override TransactionTypeEnum TransactionType => TransactionTypeEnum.NormalPurchase;
	}
}
