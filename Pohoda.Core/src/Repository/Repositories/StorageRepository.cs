/*
 * Reads the warehouse hierarchy from the Storage table with raw SQL, returning light
 * WarehouseHolder rows of Code, Guid and ParentId and skipping rows where IsDeleted is set.
 * GetWarehouseById is the single-row lookup, and GetWarehouseWithParentNodes repeats it to climb
 * ParentId links. GetFirstLevelNodesForParentId fetches direct children, and
 * GetWarehouseWithDescendantNodes repeats it to expand a subtree. It also offers a LINQ query for
 * root storages and a delete driven by rights.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using SQLite;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Repository.Repositories
{
	public class StorageRepository : SyncableEntityRepositoryBase<Storage>
	{
		/// <summary>
		/// wherePropertyName is pasted into the SQL as a column name, while id is bound as a
		/// parameter; FindWithQuery gives the first match or null.
		/// </summary>
		public WarehouseHolder? GetWarehouseById(Guid? id, string wherePropertyName = "Guid")
		{
			var select = GetWarehouseSelect(wherePropertyName + " LIKE ?");
			return GetConnection().FindWithQuery<WarehouseHolder>(select, id);
		}

		private static string GetWarehouseSelect(string wherePart) =>
			"SELECT Code, Guid, ParentId FROM Storage WHERE IsDeleted = 0 AND " + wherePart;

		public List<WarehouseHolder> GetWarehouseWithParentNodes(Guid id)
		{
			WarehouseHolder? entity = GetWarehouseById(id);

			if (entity == null)
				return new List<WarehouseHolder>();

			List<WarehouseHolder> warehouses = new List<WarehouseHolder> { entity };

			// Climbs one parent per query, so for C under B under A the call for C returns [C, B,
			// A]; it stops when ParentId is null or the parent row is missing or deleted.
			while (entity != null && entity.ParentId != null)
			{
				entity = GetWarehouseById(entity.ParentId);
				if (entity != null)
				{
					warehouses.Add(entity);
				}
			}
			return warehouses;
		}

        /// <summary>
        /// Loads all descendandant for root node with id provided plus root node itself.
        ///
        /// It uses first level nodes preloading pattern for denormalization, so any number of level can be loaded.
        /// </summary>
        public List<WarehouseHolder> GetWarehouseWithDescendantNodes(Guid id)
        {
            var warehouses = new List<WarehouseHolder>
            {
                GetWarehouseById(id)!
            };

            // Result order is the root, then its direct children, then each child's subtree level
            // by level: for R with children A and B, A over A1, A1 over A2, the result is [R, A,
            // B, A1, A2].
            var latestLevelNodes = GetFirstLevelNodesForParentId(id);
            warehouses.AddRange(latestLevelNodes);
            foreach (var node in latestLevelNodes)
            {
                var firstLevelNodes = GetFirstLevelNodesForParentId(node.Guid);
                warehouses.AddRange(firstLevelNodes);
                var pendingNodes = new Queue<WarehouseHolder>(firstLevelNodes);
                while (pendingNodes.Count > 0)
                {
                    var branchNode = pendingNodes.Dequeue();
                    var childNodes = GetFirstLevelNodesForParentId(branchNode.Guid);
                    warehouses.AddRange(childNodes);
                    foreach (var childNode in childNodes)
                    {
                        pendingNodes.Enqueue(childNode);
                    }
                }
            }

            return warehouses;
        }

        /// <summary>
        /// Children come back sorted by CodeNormalized.
        /// </summary>
        public List<WarehouseHolder> GetFirstLevelNodesForParentId(Guid? parentId)
        {
            var select = GetWarehouseSelect("ParentId LIKE ?");
            var orderBy = " ORDER BY CodeNormalized";
            // A null parentId switches the filter to ParentId IS NULL, which yields the top-level
            // warehouses.
            if (!parentId.HasValue)
            {
                select = GetWarehouseSelect("ParentId IS NULL");
            }

            return GetConnection().Query<WarehouseHolder>(select + orderBy, parentId);
        }

		/// <summary>
		/// Unlike the SQL helpers, this picks root storages by a non-null StoreId, not by a null
		/// ParentId.
		/// </summary>
		public TableQuery<Storage> GetRootStoragesQuery()
		{
			return GetQuery().Where(x => x.StoreId != null && !x.IsDeleted);
		}

		/// <summary>
		/// shouldRemoveAll deletes every storage entity; otherwise deletion is passed to
		/// DeleteAllByRelationIds, keyed on the MainWarehouseGuid column with storageIds.
		/// </summary>
		public void DeleteStoragesNotAccessibleDueToRights(bool shouldRemoveAll, IList<Guid> storageIds)
		{
			if (shouldRemoveAll)
			{
				DeleteAllEntities();
			}
			else
			{
				DeleteAllByRelationIds("MainWarehouseGuid", storageIds);
			}
		}
    }
}
