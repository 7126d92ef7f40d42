/*
 * Binds the generic document copy flow to receipt cash transactions, their detail view model and
 * their numerical series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class ReceiptCashTransactionCopyService : DocumentCopyServiceBase<ReceiptCashTransaction, ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie>
    {
    }
}
