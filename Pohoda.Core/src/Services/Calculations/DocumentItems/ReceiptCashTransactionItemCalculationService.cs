/*
 * Item calculations for receipt cash transactions, where an item counts as liquidation exactly
 * when its IsLiquidationItem flag is set.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ReceiptCashTransactionItemCalculationService
        : DocumentItemCalculationServiceBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        protected override bool IsLiquidation(ReceiptCashTransactionItem item)
            => item.IsLiquidationItem;
    }
}
