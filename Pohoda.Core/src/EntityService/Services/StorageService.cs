/*
 * Serves storages arranged as a tree through ParentId. It provides paged lists of root storages
 * for a grid, and parent, descendant and first-level node lookups that the repository carries out.
 * It also gives per-root flags saying whether stock may go negative. Async variants wrap the
 * synchronous calls in ExecuteAsync with the caller's token. The negative-stock check reads
 * App.Session.StorageWithAllowedNegativeStockQuantityList rather than the database. Removing
 * storages that the user's rights do not allow is handed straight to the repository.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository;
using SQLite;

namespace Pohoda.Core.EntityService.Services
{
    public class StorageService : SyncableEntityServiceBase<Storage, StorageRepository>
    {
        public Task<List<Storage>> LoadGridDataAsync(int skip, int take, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return LoadGridData(skip, take);
            }, token);
        }

        /// <summary>
        /// Method for retrieving data for ItemTemplate grid used in Warehouses screen
        /// </summary>
        /// <param name="skip">Offset parameter for the list</param>
        /// <param name="take">Maximum number of records</param>
        public List<Storage> LoadGridData(int skip, int take)
        {
            // Paging is applied after the not-deleted, root-only filter and the CodeNormalized
            // ordering, so skip and take count root storages in code order. For example, skip 20
            // and take 10 return the 21st to 30th roots.
            return GetItemTemplateGridDataQuery()
                .Skip(skip)
                .Take(take)
                .ToList();
        }

        /// <summary>
        /// Only not-deleted storages with a null ParentId pass, so child storages never reach the
        /// grid.
        /// </summary>
        private TableQuery<Storage> GetItemTemplateGridDataQuery()
        {
            return Repository.GetQuery()
                .WhereNotDeleted()
                .Where(x => x.ParentId == null)
                .OrderBy(i => i.CodeNormalized);
        }

        public Task<List<WarehouseHolder>> GetWarehouseWithParentNodesAsync(Guid id, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetWarehouseWithParentNodes(id);
            }, token);
        }

        public Task<List<WarehouseHolder>> GetWarehouseWithDescendantNodesAsync(Guid id, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetWarehouseWithDescendantNodes(id);
            }, token);
        }

        public Task<List<WarehouseHolder>> GetFirstLevelNodesForParentIdAsync(Guid? parentId, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetFirstLevelNodesForParentId(parentId);
            }, token);
        }

        /// <summary>
        /// Looks up the node whose own id is parentId, which is the node one level above the
        /// children of that parent.
        /// </summary>
        public Task<WarehouseHolder> GetPreviousNodeAsync(Guid? parentId, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetWarehouseById(parentId);
            }, token);
        }

        /// <summary>
        /// Returns a list of warehouses that act as a "root", which means it has a <see cref="Storage.ParentId"/> equal to null.
        /// </summary>
        public Task<List<Storage>> GetMainStoragesAsync(CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetRootStoragesQuery().ToList();
            }, token);
        }

        public Task<List<StorageNegativeStockQuantityAllowed>> GetStorageNegativeStockQuantityAllowedAsync(CancellationToken token = default)
        {
            return ExecuteAsync(GetStorageNegativeStockQuantityAllowed, token);
        }

        /// <summary>
        /// Produces one entry per root storage, carrying only its Guid and its negative-stock flag.
        /// Child storages are left out, which fits lookups by a root warehouse division Guid.
        /// </summary>
        private List<StorageNegativeStockQuantityAllowed> GetStorageNegativeStockQuantityAllowed()
        {
            return Repository.GetRootStoragesQuery()
                .Select(x => new StorageNegativeStockQuantityAllowed()
                {
                    Guid = x.Guid,
                    IsNegativeStockQuantityAllowed = x.IsNegativeStockQuantityAllowed
                })
                .ToList();
        }

        /// <summary>
        /// Method that checks if provided item is from a storage that allows negative stock quantity.
        /// Returns false if <paramref name="itemTemplate"/> is null.
        /// </summary>
        public bool IsFromNegativeStockQuantityAllowedStorage(ItemTemplate itemTemplate)
        {
            if (itemTemplate == null)
            {
                return false;
            }

            return IsFromNegativeStockQuantityAllowedStorage(itemTemplate.RootWarehouseDivisionGuid);
        }

        /// <summary>
        /// Answers from the session cache alone. It returns false for a null Guid, an empty cache,
        /// a Guid not in the cache, or a matching entry whose flag is false. It returns true only
        /// when a matching entry has the flag set.
        /// </summary>
        public bool IsFromNegativeStockQuantityAllowedStorage(Guid? rootWarehouseDivisionGuid)
        {
            if (rootWarehouseDivisionGuid == null || !App.Session.StorageWithAllowedNegativeStockQuantityList.Any())
            {
                return false;
            }

            // If several cached entries share the Guid, the first one decides.
            var isNegativeStockQuantityAllowed = App.Session.StorageWithAllowedNegativeStockQuantityList
                .FirstOrDefault(x => x.Guid == rootWarehouseDivisionGuid)?.IsNegativeStockQuantityAllowed;

            // A null from the ?. chain, meaning no entry matched, becomes false.
            return isNegativeStockQuantityAllowed.GetValueOrDefault();
        }

        /// <summary>
        /// Passes both arguments unchanged to the repository, which decides how shouldRemoveAll and
        /// storageIds pick the rows to delete.
        /// </summary>
        public Task DeleteStoragesNotAccessibleDueToRights(bool shouldRemoveAll, IList<Guid> storageIds, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
                {
                    Repository.DeleteStoragesNotAccessibleDueToRights(shouldRemoveAll, storageIds);
                }, token);
        }
    }
}
