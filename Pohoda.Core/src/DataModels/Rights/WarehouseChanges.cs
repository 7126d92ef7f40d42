/*
 * Result of comparing warehouse rights: flags for added and removed warehouses, a remove-all flag
 * and the guids of removed warehouses. RemovedItems stays an empty list unless the third
 * constructor supplies one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.DataModels.Rights
{
    public class WarehouseChanges
    {
        public bool IsWarehouseAdded { get; }
        public bool IsWarehouseRemoved { get; }
        public bool ShouldRemoveAll { get; }
        public IList<Guid> RemovedItems { get; } = new List<Guid>();

        public WarehouseChanges(bool isWarehouseAdded, bool isWarehouseRemoved)
        {
            IsWarehouseAdded = isWarehouseAdded;
            IsWarehouseRemoved = isWarehouseRemoved;
        }

        /// <summary>
        /// Sets both the added and removed flags to true; UserCompanyRights uses this when the
        /// other record is admin and this one is not.
        /// </summary>
        public WarehouseChanges(bool shouldRemoveAll) : this(true, true)
        {
            ShouldRemoveAll = shouldRemoveAll;
        }

        /// <summary>
        /// IsWarehouseRemoved is derived from removedItems, so removedItems must not be null.
        /// </summary>
        public WarehouseChanges(bool isWarehouseAdded, IList<Guid> removedItems) : this(isWarehouseAdded, removedItems.Any())
        {
            RemovedItems = removedItems;
        }
    }
}
