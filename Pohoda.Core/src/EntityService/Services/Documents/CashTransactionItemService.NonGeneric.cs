using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents;

/// <summary>
/// Service for work with cash transaction items.
/// </summary>
public class CashTransactionItemService : DocumentItemServiceBase<CashTransactionItem, CashTransactionItemRepository>
{
    /// <summary>
    /// Gets cash transaction items with liquidation.
    /// </summary>
    /// <param name="masterGuid">Guid of cash transaction.</param>
    /// <param name="token">Cancellation token.</param>
    /// <returns>List of cash transaction items.</returns>
    public Task<List<CashTransactionItem>> GetItemsWithLiquidationAsync
    (
        Guid masterGuid,
        CancellationToken token = default
    ) => ExecuteAsync(() => GetItemsWithLiquidation(masterGuid), token);

    /// <summary>
    /// Runs synchronously on the repository and is only called through ExecuteAsync, which applies
    /// the cancellation token.
    /// </summary>
    private List<CashTransactionItem> GetItemsWithLiquidation(Guid masterGuid)
    {
        // The repository decides which items count as having a liquidation.
        return Repository.GetItemsWithLiquidation(masterGuid);
    }
}
