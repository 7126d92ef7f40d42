/*
 * Supplies ListSectionInfo for list items, with a per-item capability check, a cache clear and a
 * CacheCleared event.
 */
using System;

namespace Pohoda.Core.View
{
    public interface IListSectionInfoProvider
    {
        bool CanProvideSectionInfo(object item);

        ListSectionInfo GetSectionInfo(object item);

        void ClearCache();

        event EventHandler CacheCleared;
    }
}
