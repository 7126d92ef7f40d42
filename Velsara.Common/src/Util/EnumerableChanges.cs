/*
 * Holds the result of comparing two collections: items added, items updated as current-original
 * pairs, and items removed. New and original items can have different types.
 */
using System.Collections.Generic;

namespace Velsara.Common.Util
{
    public static class EnumerableChanges
    {
        /// <summary>
        /// Copies the list references, not the items, into the single-type class, so both objects
        /// share the same three lists afterwards.
        /// </summary>
        public static EnumerableChanges<TItem> ConvertToChangesWithIdenticalItemType<TItem>(
            this EnumerableChanges<TItem, TItem> changes)
        {
            return new EnumerableChanges<TItem>
            {
                NewItems = changes.NewItems,
                UpdatedItems = changes.UpdatedItems,
                RemovedItems = changes.RemovedItems,
            };
        }
    }

    public class EnumerableChanges<TItem> : EnumerableChanges<TItem, TItem>
    {
    }

    public class EnumerableChanges<TNew, TOriginal>
    {
        public List<TNew> NewItems { get; set; }

        public List<UpdatedEnumerableItem<TNew, TOriginal>> UpdatedItems { get; set; }

        public List<TOriginal> RemovedItems { get; set; }

        /// <summary>
        /// All three lists start empty rather than null, so callers can add to them straight away.
        /// </summary>
        public EnumerableChanges()
        {
            this.NewItems = new List<TNew>();
            this.UpdatedItems = new List<UpdatedEnumerableItem<TNew, TOriginal>>();
            this.RemovedItems = new List<TOriginal>();
        }
    }
}
