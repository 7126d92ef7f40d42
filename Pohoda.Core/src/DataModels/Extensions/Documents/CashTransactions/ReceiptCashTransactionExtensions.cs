/*
 * Reports whether a receipt cash transaction has any liquidation item; a null Items collection
 * yields false.
 */
using System.Linq;
using Pohoda.Core.DataModels.Documents;
namespace Pohoda.Core.DataModels.Extensions.Documents.CashTransactions
{
    public static class ReceiptCashTransactionExtensions
    {
        public static bool IsWithLiquidation(this ReceiptCashTransaction cashTransaction)
        {
            return cashTransaction.Items?.Any(x => x.IsLiquidationItem) ?? false;
        }
    }
}
