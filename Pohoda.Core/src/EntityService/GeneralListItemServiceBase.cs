/*
 * Replaces a whole general list with a given set of items inside one transaction. Items are
 * matched to stored rows by Key, then inserted, updated and removed through repository batch
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService
{
    public abstract class GeneralListItemServiceBase<TListItem, TListItemRepository> : RecordServiceBase<TListItem, TListItemRepository>, IGeneralListItemService<TListItem>
        where TListItem : GeneralListItem, new()
        where TListItemRepository : GeneralListItemRepositoryBase<TListItem>
    {
        public async Task ReplaceAllAsync(IEnumerable<TListItem> entities, CancellationToken cancellationToken = default)
        {
            await this.ExecuteAsyncInTransaction(() => this.ReplaceAll(entities), cancellationToken);
        }

        private void ReplaceAll(IEnumerable<TListItem> entities)
        {
            var entityList = entities.AsList();
            var existingEntities = this.Repository.GetAllExistingEntityKeys();
            // Matching uses Key, not Guid. Because ExecuteAsyncInTransaction wraps all three batch
            // calls, a failure in any of them rolls back the others.
            var changes = entityList.DetermineChangesFrom(existingEntities, e => e.Key, g => g);
            this.Repository.InsertEntities(changes.NewItems);
            this.Repository.UpdateEntities(changes.UpdatedItems.Select(i => i.Current));
            this.Repository.DeleteEntities(changes.RemovedItems);
        }
    }
}
