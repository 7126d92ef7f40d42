/*
 * Reports whether a cash transaction has any item flagged as a liquidation item; a null Items
 * collection gives false.
 */
using System.Linq;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataModels.Extensions.Documents.CashTransactions
{
	public static class CashTransactionExtensions
	{
		public static bool IsWithLiquidation(this CashTransaction cashTransaction) => cashTransaction.Items?.Any(x => x.IsLiquidationItem) == true;
	}
}
