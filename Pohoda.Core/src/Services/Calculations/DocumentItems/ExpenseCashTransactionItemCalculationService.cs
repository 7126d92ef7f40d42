/*
 * Item calculations for expense cash transactions, where no item ever counts as a liquidation
 * item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ExpenseCashTransactionItemCalculationService
        : DocumentItemCalculationServiceBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        protected override bool IsLiquidation(ExpenseCashTransactionItem item) => false;
    }
}
