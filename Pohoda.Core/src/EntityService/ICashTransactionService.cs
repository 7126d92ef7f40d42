/*
 * Document service for cash transactions over a given item type, which adds a document text lookup
 * and asynchronous removal of liquidations for a list of items.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    public interface ICashTransactionService<
        TCasTransaction,
        TCashTransactionItem>
        :
        IDocumentService<TCasTransaction>
        where TCasTransaction : CashTransaction<TCashTransactionItem>
        where TCashTransactionItem : CashTransactionItem, new()
    {
        string GetDocumentText();   

        /// <summary>
        /// Removes liquidations for the items passed in; the cancellation token is optional.
        /// </summary>
        Task DeleteCashTransactionLiquidationAsync(
            List<TCashTransactionItem> items,
            CancellationToken token = default);
    }
}
