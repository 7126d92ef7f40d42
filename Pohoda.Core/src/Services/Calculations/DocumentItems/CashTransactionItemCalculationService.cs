/*
 * Item calculation for cash transactions, where an item is a liquidation exactly when its
 * IsLiquidationItem flag is set.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class CashTransactionItemCalculationService : DocumentItemCalculationServiceBase<CashTransaction, CashTransactionItem>
    {
        protected override bool IsLiquidation(CashTransactionItem item)
        {
            return item.IsLiquidationItem;
        }
    }
}
