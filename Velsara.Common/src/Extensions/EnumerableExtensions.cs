/*
 * LINQ-style helpers: null-safe wrappers, filtering out nulls or blank strings, distinct-by-key,
 * fixed-size batching, and diffing two collections into new, updated and removed items. The
 * filtering, Distinct and Split helpers are deferred. ForEach, JoinStringsWith, ToHashSet and the
 * diff overloads enumerate their input at once. The diff overloads treat a null collection as
 * empty and match items either with a pairwise predicate or by keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Util;

namespace Velsara.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> EmptyEnumerableIfNull<T>(this IEnumerable<T> enumerable) => enumerable ?? Enumerable.Empty<T>();

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action.Invoke(item);
            }
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items)
        {
            return items.Where(i => i != null);
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> items)
            where T : struct
        {
            // Filtering comes before Cast, so every remaining value unboxes to T.
            return items.Where(i => i.HasValue).Cast<T>();
        }

        public static IEnumerable<TItem> Distinct<TItem, TDistinctValue>(this IEnumerable<TItem> items, Func<TItem, TDistinctValue> distinctByFunc)
        {
            // Keeps the first item for each key in source order and skips later items with a key
            // already seen.
            var observedValues = new HashSet<TDistinctValue>();
            return items.Where(i =>
            {
                var value = distinctByFunc(i);
                if (observedValues.Contains(value))
                {
                    return false;
                }

                observedValues.Add(value);
                return true;
            });
        }

        public static string JoinStringsWith(this IEnumerable<string> strings, string separator) => string.Join(separator, strings);

        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);

        /// <summary>
        /// A List comes back as the same instance, so changing the result changes the caller's
        /// list; other sequences are copied.
        /// </summary>
        public static List<T> AsList<T>(this IEnumerable<T> items) => items is List<T> ? (List<T>)items : items.ToList();

        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> items, int batchSize)
        {
            // In an iterator method this check runs when enumeration starts, not when Split is
            // called.
            if (batchSize <= 0)
            {
                throw new ArgumentException("BatchSize has to be positive number");
            }

            // Each full batch is yielded and replaced with a new list, so earlier batches stay
            // intact; 5 items with batchSize 2 give batches of 2, 2 and 1.
            var batch = new List<T>(batchSize);
            foreach (var item in items)
            {
                batch.Add(item);
                if (batch.Count >= batchSize)
                {
                    yield return batch;
                    batch = new List<T>(batchSize);
                }
            }

            if (batch.Count > 0)
            {
                // Only the last, partial batch is trimmed to its item count.
                batch.TrimExcess();
                yield return batch;
            }
        }

        /// <summary>
        /// Drops the strings for which the IsNullOrWhiteSpace extension returns true.
        /// </summary>
        public static IEnumerable<string> WhereNotNullOrWhitespace(this IEnumerable<string> items) => items.Where(s => !s.IsNullOrWhiteSpace());

        /// <summary>
        /// Inspirations: https://stackoverflow.com/questions/1111065/how-to-use-iequalitycomparer-including-gethashcode
        /// </summary>
        public static EnumerableChanges<TNew, TOriginal> DetermineChangesFrom<TNew, TOriginal>(this IEnumerable<TNew> newItems, IEnumerable<TOriginal> originalItems,
            Func<TNew, TOriginal, bool> comparer)
            where TNew : class where TOriginal : class
        {
            var result = new EnumerableChanges<TNew, TOriginal>();

            var newItemsList = newItems != null ? newItems.AsList() : new List<TNew>();
            var originalItemsList = originalItems != null ? originalItems.AsList() : new List<TOriginal>();

            // Each new item scans the original list in order, so the work grows with the product
            // of both sizes. The first matching original is paired with it, and several new items
            // can pair with the same original.
            foreach (var item in newItemsList)
            {
                var originalItem = originalItemsList.FirstOrDefault(i => comparer(item, i));
                if (originalItem != null)
                {
                    result.UpdatedItems.Add(UpdatedEnumerableItem.Create<TNew, TOriginal>(item, originalItem));
                }
                else
                {
                    result.NewItems.Add(item);
                }
            }

            // An original counts as removed only when no new item matches it under the same
            // predicate.
            foreach (var item in originalItemsList)
            {
                if (!newItemsList.Any(i => comparer(i, item)))
                {
                    result.RemovedItems.Add(item);
                }
            }

            return result;
        }

        public static EnumerableChanges<TItem> DetermineChangesFrom<TItem, TKey>(this IEnumerable<TItem> currentItems, IEnumerable<TItem> originalItems, Func<TItem, TKey> keyResolver)
        {
            // Uses one key function for both sides and converts the two-type result through
            // ConvertToChangesWithIdenticalItemType.
            return currentItems.DetermineChangesFrom<TItem, TItem, TKey>(originalItems, keyResolver, keyResolver).ConvertToChangesWithIdenticalItemType();
        }

        public static EnumerableChanges<TNew, TOriginal> DetermineChangesFrom<TNew, TOriginal, TKey>(this IEnumerable<TNew> currentItems, IEnumerable<TOriginal> originalItems,
            Func<TNew, TKey> currentKeyResolver, Func<TOriginal, TKey> originalKeyResolver)
        {
            var result = new EnumerableChanges<TNew, TOriginal>();

            var currentItemsList = currentItems != null ? currentItems.AsList() : new List<TNew>();
            var originalItemsList = originalItems != null ? originalItems.AsList() : new List<TOriginal>();

            // ToDictionary throws ArgumentException when two originals share a key. Current items
            // with a duplicate key are each reported as updates of the same original.
            var originalItemDictionary = originalItemsList.ToDictionary(originalKeyResolver, i => i);
            foreach (var item in currentItemsList)
            {
                TOriginal originalItem;
                if (originalItemDictionary.TryGetValue(currentKeyResolver(item), out originalItem))
                {
                    result.UpdatedItems.Add(UpdatedEnumerableItem.Create(item, originalItem));
                }
                else
                {
                    result.NewItems.Add(item);
                }
            }

            // For example, original keys 1 and 2 with current keys 2 and 3 give 2 updated, 3 new
            // and 1 removed.
            var currentItemsHashSet = currentItemsList.Select(currentKeyResolver).ToHashSet();
            foreach (var item in originalItemsList)
            {
                if (!currentItemsHashSet.Contains(originalKeyResolver(item)))
                {
                    result.RemovedItems.Add(item);
                }
            }

            return result;
        }

    }
}
