/*
 * Uses the inherited document menu unchanged for expense cash transactions.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class ExpenseCashTransactionActionMenuProvider : DocumentActionMenuProvider<ExpenseCashTransaction>
    {
    }
}
