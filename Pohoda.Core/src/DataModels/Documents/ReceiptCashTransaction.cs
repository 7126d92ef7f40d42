/*
 * Receipt variant of the cash transaction, stored in the shared CashTransaction table and told
 * apart by its TransactionType.
 */
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using SQLite;

namespace Pohoda.Core.DataModels.Documents
{
    [Table("CashTransaction")]
    public class ReceiptCashTransaction : CashTransaction<ReceiptCashTransactionItem>
    {
        /// <summary>
        /// Each new instance starts marked as a receipt.
        /// </summary>
        public ReceiptCashTransaction()
        {
            TransactionType = TransactionTypeEnum.Receipt;
        }
    }
}
