/*
 * Service for receipt cash transactions. It checks whether a transaction has any liquidated item,
 * chooses the document text, and deletes a transaction inside a transaction scope through the
 * async wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using Pohoda.Core.DataModels.Documents;
using MvvmCross;
using Pohoda.Core.Repository.Repositories.Documents;
using ServiceStack;
using System.Linq;
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceiptCashTransactionService : CashTransactionServiceBase<ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionItemRepository, ReceiptCashTransactionRepository>, ICashTransactionService<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        public Task<bool> IsCashTransactionWithLiquidationAsync(Guid cashTransactionGuid, CancellationToken token = default)
        {
            return ExecuteAsync(
                () => IsCashTransactionWithLiquidation(cashTransactionGuid),
                token
            );
        }

        public bool IsCashTransactionWithLiquidation(Guid cashTransactionGuid)
        {
            // True as soon as the liquidation query for the transaction yields one item; an empty
            // result gives false.
            return CashTransactionItemRepository.GetItemsWithLiquidationQuery(cashTransactionGuid).FirstOrDefault() != null;
        }

        public string GetDocumentText()
        {
            // The company's own text is used unless it is null, empty or whitespace, in which case
            // the shared default text is used.
            if (!string.IsNullOrWhiteSpace(App.Session.Company.ReceiptCashTransactionText))
            {
                return App.Session.Company.ReceiptCashTransactionText;
            }

            return SharedStrings.DefaultCashTransactionText;
        }

        public Task DeleteCashTransactionAsync(ReceiptCashTransaction cashTransaction, CancellationToken token = default)
        {
            // The deletion runs inside a database transaction on the base executor, honouring the
            // token.
            return ExecuteAsyncInTransaction(
                () => DeleteCashTransaction(cashTransaction),
                token
            );
        }
    }
}
