/*
 * Expense cash transactions use the shared cash-transaction calculation, and calculation is
 * reported as supported for every expense transaction, whatever its items.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class ExpenseTransactionCalculationService : CashTransactionCalculationService<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        protected override bool IsCalculationSupportedByDocument(ExpenseCashTransaction document)
        {
            return true;
        }
    }
}
