/*
 * Entity service contract for document items: it loads the items of one document, deletes item
 * lists synchronously or asynchronously, filters items by the user's storage rights and maps item
 * identifiers back to the identifiers of their documents.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    public interface IDocumentItemService<TDocumentItem> :
        IEntityService<TDocumentItem>
        where TDocumentItem : IDocumentItem
    {
        /// <summary>
        /// Decides per item whether it changes an item template's quantity.
        /// </summary>
        bool IsDocumentItemAffectingItemTemplateQuantity(
            TDocumentItem documentItem);

        /// <summary>
        /// returns document Items with given document guid - dokladId
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<List<TDocumentItem>> GetDocumentItemsAsync(
            Guid documentId,
            CancellationToken token = default);

        Task DeleteEntitiesAsync(
            List<TDocumentItem> entityList,
            CancellationToken token = default);

        /// <summary>
        /// Synchronous counterpart of DeleteEntitiesAsync, taking the same list.
        /// </summary>
        void DeleteEntities(
            List<TDocumentItem> entityList);

        Task<List<TDocumentItem>> FilterDocumentItemsByUserStorageRightsAsync(
            List<TDocumentItem> documentItems,
            CancellationToken token = default);

        /// <summary>
        /// Maps item identifiers to the identifiers of the documents that own them.
        /// </summary>
        Task<List<Guid>> GetDocumentGuidsByDocumentItemGuidsAsync(
            IEnumerable<Guid> documentItemIds,
            CancellationToken token = default);
    }
}
