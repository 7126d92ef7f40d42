/*
 * Fixes a cash document to the expense side. The constructor sets TransactionType to Issue, so
 * DocumentType resolves to ExpenseCashTransaction.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using SQLite;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Výdajový pokladní doklad.
  /// </summary>
  [Table("CashTransaction")]
  public class ExpenseCashTransaction : CashTransaction<ExpenseCashTransactionItem>
  {
    public ExpenseCashTransaction()
    {
      TransactionType = TransactionTypeEnum.Issue;
    }
  }
}
