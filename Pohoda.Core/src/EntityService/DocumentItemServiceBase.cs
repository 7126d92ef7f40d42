/*
 * Provides shared service logic for document line items: deleting them, loading them by document,
 * removing items not bound to any document, mapping item guids to document guids, and filtering
 * items by the user's storage rights. Each async method hands its synchronous counterpart to the
 * base class's ExecuteAsync, or ExecuteAsyncInTransaction for deletions. Queries go through the
 * typed TRepository, while ItemTemplateRepository, resolved once in the constructor, reports which
 * item templates exist. The filter reads the session's admin flag, and for non-admins it drops
 * items whose template does not exist and children of complete or suite items whose template does
 * not exist.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Repository;
using Pohoda.Core.Repository.Repositories;
using SQLite;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    public abstract class DocumentItemServiceBase<TDocumentItem, TRepository> 
        : EntityServiceBase<TDocumentItem, TRepository>, IDocumentItemService<TDocumentItem>
            where TDocumentItem : DataMemberWithGuid, IDocumentItem, new()
            where TRepository : DocumentItemRepositoryBase<TDocumentItem>
    {
        /// <summary>
        /// ItemTemplate repository
        /// </summary>
        protected ItemTemplateRepository ItemTemplateRepository { get; set; }
        
        protected DocumentItemServiceBase()
        {
            // Resolved from the MvvmCross IoC container at construction, so the repository must be
            // registered before any derived service is created.
            ItemTemplateRepository = MvvmCross.Mvx.IoCProvider.Resolve<ItemTemplateRepository>();
        }
        
        /// <summary>
        /// Returns true for every item by default; derived services override this to decide per
        /// item.
        /// </summary>
        public virtual bool IsDocumentItemAffectingItemTemplateQuantity(TDocumentItem documentItem)
        {
            return true;
        }

        /// <summary>
        /// Delete entities asynchronously
        /// </summary>
        /// <param name="entityList">Entity list</param>
        /// <param name="token">Cancelation token</param>
        public Task DeleteEntitiesAsync(List<TDocumentItem> entityList, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => DeleteEntities(entityList), token);
        }
        
        /// <summary>
        /// Get document items by document guid asynchronously
        /// </summary>
        /// <param name="documentId">Document guid</param>
        /// <param name="token">Cancelation token</param>
        public Task<List<TDocumentItem>> GetDocumentItemsAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetDocumentItems(documentId), token);
        }

        protected virtual List<TDocumentItem> GetDocumentItems(Guid documentId)
        {
            return Repository.GetDocumentItems(documentId);
        }
        
        public Task DeleteDocumentItemsWithoutBindingToDocumentAsync(CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => DeleteDocumentItemsWithoutBindingToDocument(), token);
        }
        
        /// <summary>
        /// Delete entities synchronously
        /// </summary>
        /// <param name="entityList">Entity list</param>
        public void DeleteEntities(List<TDocumentItem> entityList)
        {
            // Deletes one entity per list element by its Guid; an empty list does nothing, and a
            // duplicate item causes a second delete call for the same Guid.
            entityList.ForEach(i => Repository.DeleteEntity(i.Guid));
        }
        
        public void DeleteDocumentItemsWithoutBindingToDocument()
        {
            var query = Repository.GetQuery();

            // Deletes straight through the query, matching both a null MasterGuid and Guid.Empty,
            // and returns the number of deleted rows.
            int count = query.Delete(x => x.MasterGuid == null || x.MasterGuid == Guid.Empty);
            
            // Logged as an error only when rows were removed; the source is the concrete service's
            // class name plus this method's name, so each item type reports separately.
            if(count > 0)
            {
                string errorMessage = $"Document items with empty {nameof(IDocumentItem.MasterGuid)} were deleted during synchronization. Document item type: {typeof(TDocumentItem).FullName}, count: {count}";
                Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(errorMessage, $"{this.GetType().Name}.{nameof(DeleteDocumentItemsWithoutBindingToDocument)}"));
            }
        }

        public Task<List<TDocumentItem>> FilterDocumentItemsByUserStorageRightsAsync(List<TDocumentItem> documentItems, CancellationToken token = default)
        {
            return ExecuteAsync(() => FilterDocumentItemsByUserStorageRights(documentItems), token);
        }

        public Task<List<Guid>> GetDocumentGuidsByDocumentItemGuidsAsync(IEnumerable<Guid> documentItemIds, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetDocumentGuidsByDocumentItemGuids(documentItemIds), token);
        }

        public List<Guid> GetDocumentGuidsByDocumentItemGuids(IEnumerable<Guid> documentItemIds)
        {
            return Repository.GetDocumentGuidsByDocumentItemGuids(documentItemIds);
        }

        private List<TDocumentItem> FilterDocumentItemsByUserStorageRights(List<TDocumentItem> documentItems)
        {
            // A null input yields a new empty list rather than null, so callers can iterate the
            // result.
            if (documentItems == null)
            {
                return new List<TDocumentItem>();
            }

            // Admins skip all filtering and get back the same list instance they passed in.
            if (App.Session.UserInfo.UserCompanyRights.IsAdmin)
            {
                return documentItems;
            }

            // Collects the distinct template guids referenced by the items and asks which still
            // exist; for items referencing A, A and B where only A exists, the result is {A}.
            var existingItemTemplateGuids = ItemTemplateRepository.GetExistingEntityIds(documentItems.Where(x => x.ItemTemplateGuid.HasValue).Select(x => x.ItemTemplateGuid.Value).Distinct());
            // Guids of complete or suite items whose template does not exist; in the second pass
            // their child items are dropped too.
            var forbiddenDocumentItemWithCompleteOrSuitGuids = new List<Guid>();

            documentItems.ForEach(documentItem =>
            {
                if (documentItem.ItemTemplateGuid.HasValue)
                {
                    // Relies on ItemTemplateType having a value whenever ItemTemplateGuid is set.
                    if (documentItem.ItemTemplateType.Value.In((int)ItemTemplateTypeEnum.Complet, (int)ItemTemplateTypeEnum.Suite))
                    {
                        if (!existingItemTemplateGuids.Contains(documentItem.ItemTemplateGuid.Value))
                        {
                            forbiddenDocumentItemWithCompleteOrSuitGuids.Add(documentItem.Guid);
                        }
                    }
                }
            });

            var filteredDocumentItems = new List<TDocumentItem>();

            // Second pass, in input order: an item is kept when it has no template or its template
            // exists, and a child item must also not have a forbidden parent. A suite item with a
            // missing template is dropped, and so is its child even if the child's own template
            // exists. A child of a plain item with a missing template is still kept, because only
            // complete and suite parents are recorded.
            documentItems.ForEach(documentItem =>
            {
                if(documentItem.ParentItemGuid.HasValue)
                {
                    if(!forbiddenDocumentItemWithCompleteOrSuitGuids.Contains(documentItem.ParentItemGuid.Value))
                    {
                        if (!documentItem.ItemTemplateGuid.HasValue || existingItemTemplateGuids.Contains(documentItem.ItemTemplateGuid.Value))
                        {
                            filteredDocumentItems.Add(documentItem);
                        }
                    }
                }
                else
                {
                    if (!documentItem.ItemTemplateGuid.HasValue || existingItemTemplateGuids.Contains(documentItem.ItemTemplateGuid.Value))
                    {
                        filteredDocumentItems.Add(documentItem);
                    }
                }
            });

            return filteredDocumentItems;
        }
    }
}
