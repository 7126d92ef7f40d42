/*
 * Base for the section providers. A list calls CanProvideSectionInfo and then GetSectionInfo,
 * which computes the header once per item Guid through the subclass's GetHeaderInfo and serves
 * later calls from the cache. ClearCache empties the cache and raises CacheCleared so listeners
 * can refresh.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.View
{
    public abstract class ListSectionInfoProviderBase<TEntity> : IListSectionInfoProvider
        where TEntity : class, IGuidSupport
    {
        private readonly Dictionary<Guid, ListSectionInfo> headerInfoCache = new Dictionary<Guid, ListSectionInfo>();

        public event EventHandler CacheCleared;

        public void ClearCache()
        {
            headerInfoCache.Clear();
            OnCacheCleared();
        }

        bool IListSectionInfoProvider.CanProvideSectionInfo(object item)
        {
            // Returns false for null and for any object that is not a TEntity, which lets
            // GetSectionInfo throw on the same inputs.
            return item as TEntity != null;
        }

        ListSectionInfo IListSectionInfoProvider.GetSectionInfo(object item)
        {
            var typedItem = item as TEntity;
            if (typedItem == null)
            {
                throw new NotSupportedException("Entity of specified type not supported");
            }

            // A cached header is returned unchanged until ClearCache runs, so a change in
            // selection or search keyword shows only after clearing. Items sharing a Guid,
            // including Guid.Empty, share one header.
            var headerInfo = headerInfoCache.GetValueOrDefault(typedItem.Guid);
            if (headerInfo == null)
            {
                headerInfo = GetHeaderInfo(typedItem);
                headerInfoCache.Add(typedItem.Guid, headerInfo);
            }

            return headerInfo;
        }

        protected abstract ListSectionInfo GetHeaderInfo(TEntity item);

        private void OnCacheCleared()
        {
            CacheCleared?.Invoke(this, EventArgs.Empty);
        }
    }
}
