/*
 * Document item repository built on the generic entity repository, querying items by their parent
 * document and mapping between document and item Guids in both directions.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository
{
    public interface
        IDocumentItemRepository<TDocumentItem> : IEntityRepository<TDocumentItem>
        where TDocumentItem : DataMemberWithGuid, IDocumentItem
    {
        List<TDocumentItem> GetDocumentItems(Guid documentId);

        List<TDocumentItem> GetDocumentItemsIncludingDeleted(Guid documentId);

        List<Guid> GetDocumentItemIdsIncludingDeleted(IEnumerable<Guid> documentIds);

        List<Guid> GetDocumentGuidsByDocumentItemGuids(IEnumerable<Guid> documentItemIds);
    }
}
