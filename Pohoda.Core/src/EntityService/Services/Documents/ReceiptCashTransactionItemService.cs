/*
 * Item service for receipt cash transactions. Its one addition loads the items of a given master
 * transaction that have a liquidation, running the repository query on the base executor with the
 * caller's token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceiptCashTransactionItemService : CashTransactionItemService<ReceiptCashTransactionItem, ReceiptCashTransactionItemRepository>
    {
        public Task<List<ReceiptCashTransactionItem>> GetItemsWithLiquidationAsync(Guid masterGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetItemsWithLiquidation(masterGuid), token);
        }

        private List<ReceiptCashTransactionItem> GetItemsWithLiquidation(Guid masterGuid)
        {
            return Repository.GetItemsWithLiquidation(masterGuid);
        }
    }
}
