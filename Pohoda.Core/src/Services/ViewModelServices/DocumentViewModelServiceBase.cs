/*
 * Provides shared document view-model logic. It checks whether a document exists and the session
 * user may see it, and checks storage rights on every item before an edit or delete. It also
 * synchronizes item templates, registration numbers and linked documents from the API, and builds
 * payment type lists. The edit and delete checks share one item-rights test. The
 * progress-indicator sync wraps the plain sync, which picks the template and registration number
 * ids to send to the base class sync. Services come from the MvvmCross IoC container, either
 * cached lazily in fields or resolved on each call.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Repository;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using ServiceStack;

namespace Pohoda.Core.Services.ViewModelServices
{
    /// <summary>
    /// Subclasses fix the document and item types; the `new()` constraints let generic sync code
    /// create instances of both.
    /// </summary>
    public abstract class DocumentViewModelServiceBase<TDocument, TDocumentItem> : SyncableEntityViewModelServiceBase<TDocument>, IDocumentViewModelService<TDocument>
        where TDocument : Document<TDocumentItem>, IDocument, new()
        where TDocumentItem : DocumentItem, new()
    {
        private IMvxMessenger messenger;
        /// <summary>
        /// Resolved on first access and cached in the backing field, so later reads reuse the same
        /// instance.
        /// </summary>
        protected IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());
        
        private IDocumentService<TDocument> documentService;
        /// <summary>
        /// Resolved lazily like Messenger; the Guid-based access check uses it to load the
        /// document.
        /// </summary>
        protected IDocumentService<TDocument> DocumentService => documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>());

        /// <summary>
        /// With the default false, the three-argument GetPaymentTypes adds no placeholder entry;
        /// subclasses override to enable it.
        /// </summary>
        public virtual bool IsNotSelectedPaymentTypeSupported => false;

        public async Task<bool> CheckIfDocumentExistAndUserHasAccess(Guid documentId, CancellationToken token = default(CancellationToken))
        {
            // The result is passed on as is, and the overload below treats a null document as not
            // found.
            var document = await DocumentService.GetEntityAsync(x => x.Guid == documentId, token);

            // The overload below shows the alert when access fails, so callers only need to act on
            // the returned bool.
            return await CheckIfDocumentExistAndUserHasAccess(document, token);
        }

        public async Task<bool> CheckIfDocumentExistAndUserHasAccess(TDocument document, CancellationToken token = default(CancellationToken))
        {
            // `&&` binds tighter than `||`, so this reads: null, or (no right to other users'
            // documents and created by someone else). For example, a user without that right
            // opening a colleague's document gets false, while a user with the right gets true
            // whoever created it.
            if (document is null || !App.Session.UserInfo.UserCompanyRights.HasAccessToDocumentsOfOtherUsers && document.CreatedBy != App.Session.UserGuid)
            {
                // Missing and restricted documents get the same alert, so the user cannot tell the
                // two cases apart.
                await ShowMessageThatDocumentNotExist();

                return false;
            }

            return true;
        }

        public async Task ShowMessageThatDocumentNotExist()
        {
            await UserInteractionService.ShowAlertAsync(SharedStrings.CanNotFindAssociatedDocumentOrHaveRestrictedAccessToThatRecord);
        }

        /// <summary>
        /// Check if user can delete document according to rights for item templates
        /// Then show message to user if any item cannot be deleted
        /// </summary>
        public async Task<bool> CheckIfCanDeleteDocumentAccordingToRightsForItemTemplates(TDocument document)
        {
            // Edit and delete share this rights test and differ only in the dialog title and
            // message.
            if (await HasUserRightToAllDocumentItems(document))
            {
                return true;
            }

            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.DialogDeleteTitle, SharedStrings.DocumentCannotBeDeletedDueToSufficientPermissions);
            return false;
        }

        /// <summary>
        /// Check if user can edit document according to rights for item templates
        /// Then show message to user if any item cannot be edited
        /// </summary>
        public async Task<bool> CheckIfCanEditDocumentAccordingToRightsForItemTemplates(TDocument document)
        {
            if (await HasUserRightToAllDocumentItems(document))
            {
                return true;
            }

            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.DialogEditTitle, SharedStrings.DocumentCannotBeEditedDueToSufficientPermissions);
            return false;
        }

        /// <summary>
        /// Check if user has storage rights to all items of the document
        /// </summary>
        private async Task<bool> HasUserRightToAllDocumentItems(TDocument document)
        {
            // Resolved on every call rather than cached, unlike the lazy properties above.
            var documentItemService = Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>();
            
            // Items are compared by count only. If a document has 5 items and the filter keeps 4,
            // the result is false. `document.Items` is read for Count, so the document needs its
            // items loaded.
            var allowedItems = await documentItemService.FilterDocumentItemsByUserStorageRightsAsync(document.Items);

            if (allowedItems.Count != document.Items.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A no-op hook that subclasses can override to sync a document after printing.
        /// </summary>
        public virtual Task SyncEntityAfterPrint(TDocument document, DocumentPrintProcessingResult<TDocument> documentPrintProcessingResult) => Task.CompletedTask;

        public async Task SynchronizeRelatedEntitiesFromApiWithProgressIndicatorAsync(TDocument document, TDocument originalDocument)
        {
            // The indicator's disposable is disposed when the sync completes or throws, so the
            // indicator lasts only for this call.
            using (CurrentViewModel.DoWithProgressIndicator(SharedStrings.SyncInProgress))
            {
                await SynchronizeRelatedEntitiesFromApiAsync(document, originalDocument);
            }
        }

        /// <summary>
        /// Synchronizes Item Templates and Registration Numbers used in <paramref name="document"/> items
        /// </summary>
        /// <returns></returns>
        public virtual async Task SynchronizeRelatedEntitiesFromApiAsync(TDocument document, TDocument originalDocument)
        {
            // TDocument already derives from Document<TDocumentItem>, so this is null only when
            // originalDocument is null, and then originalItems is null.
            var originalItems = (originalDocument as Document<TDocumentItem>)?.Items;

            // If the document's Items were not loaded, the items are fetched by the document's
            // Guid instead.
            var items = document.Items ?? await Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>().GetDocumentItemsAsync(document.Guid);

            // A failed sync only shows an alert; nothing is thrown or returned to the caller.
            if (!await SynchronizeRelatedItemTemplatesAndRegistrationNumbers(items, originalItems))
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncOfRelatedEntitiesFailed);
            }
        }

        /// <summary>
        /// Synchronizes Item Templates and Registration Numbers used in <paramref name="items"/>.
        /// When <paramref name="changedItems"/> are given, only those of added, updated or removed items are synchronized
        /// </summary>
        /// <returns></returns>
        protected async Task<bool> SynchronizeRelatedItemTemplatesAndRegistrationNumbers(List<TDocumentItem> items, List<TDocumentItem> originalItems, EnumerableChanges<TDocumentItem> changedItems = null)
        {
            // Both syncs below always run; a failure in either clears this flag without skipping
            // the other.
            bool isSuccess = true;

            // The default sets are every template and registration number referenced by the
            // current items, with nulls and duplicates dropped. Only items implementing
            // IRegistrationNumberSupport add registration numbers.
            var relatedItemTemplateIds = items.Select(x => x.ItemTemplateGuid).WhereNotNull().Distinct().ToList();
            var relatedRegistrationNumberIds = items.OfType<IRegistrationNumberSupport>().Select(x => x.RegistrationNumberGuid).WhereNotNull().Distinct().ToList();

            // With a change set, the default sets are replaced entirely, so items that did not
            // change are not synchronized.
            if (changedItems != null)
            {
                // Added > count bigger than zero and picked templateGuidId
                var relatedNewItemTemplateIds = changedItems.NewItems
                    .Where(x => x.ItemTemplateGuid.HasValue && x.Quantity != 0)
                    .Select(x => x.ItemTemplateGuid.Value);

                // Updated > picked templateGuidId and changed Quantity
                var relatedUpdatedItemTemplateIds = changedItems.UpdatedItems
                    .Where(x => x.Current.ItemTemplateGuid.HasValue && x.Current.Quantity != x.Original.Quantity)
                    .Select(x => x.Current.ItemTemplateGuid.Value);

                // Removed > Count bigger than zero and items was picked
                var relatedRemovedItemTemplateIds = changedItems.RemovedItems
                    .Where(x => x.ItemTemplateGuid.HasValue && x.Quantity != 0)
                    .Select(x => x.ItemTemplateGuid.Value);

                // For example, a new item with template A and quantity 2 counts, as does an update
                // of template A from quantity 1 to 3. A removed item with template B and quantity
                // 0 does not. The result is {A}. An update that keeps the quantity adds nothing.
                relatedItemTemplateIds = relatedNewItemTemplateIds.Union(relatedUpdatedItemTemplateIds.Union(relatedRemovedItemTemplateIds)).Distinct().ToList();

                // Loaded registrationNumbers of added items
                var newItemsRegistrationNumberIds = changedItems.NewItems.OfType<IRegistrationNumberSupport>().Select(x => x.RegistrationNumberGuid).WhereNotNull();
                // Loaded registrationNumbers of edited items
                var updatedItemsRegistrationNumberIds = changedItems.UpdatedItems.Where(x => x.Current is IRegistrationNumberSupport).Select(x => ((IRegistrationNumberSupport)x.Current).RegistrationNumberGuid).WhereNotNull();
                // Loaded registrationNumbers of removed items
                var removedItemsRegistrationNumberIds = changedItems.RemovedItems.OfType<IRegistrationNumberSupport>().Select(x => x.RegistrationNumberGuid).WhereNotNull();

                // Registration numbers have no quantity filter: every added, updated or removed
                // item that carries one is included.
                relatedRegistrationNumberIds = newItemsRegistrationNumberIds.Union(updatedItemsRegistrationNumberIds.Union(removedItemsRegistrationNumberIds)).Distinct().ToList();
            }
            else if (originalItems?.Count > 0)
            {
                // Item templates and registration numbers of original items are synchronized as well
                originalItems.Select(x => x.ItemTemplateGuid).WhereNotNull().Distinct().ForEach(x => relatedItemTemplateIds.AddIfNotExists(x));

                // `?.Count > 0` is false for a null list, so null or empty originals leave the
                // sets unchanged. Otherwise AddIfNotExists merges in ids found only on the
                // original items, such as those of deleted items, without creating duplicates.
                originalItems.OfType<IRegistrationNumberSupport>().Select(x => x.RegistrationNumberGuid).WhereNotNull().Distinct().ForEach(x => relatedRegistrationNumberIds.AddIfNotExists(x));
            }

            // SynchronizeRelatedEntities comes from the base class and reports success as a bool.
            if (!await SynchronizeRelatedEntities<ItemTemplate>(relatedItemTemplateIds))
            {
                isSuccess = false;
            }

            if (!await SynchronizeRelatedEntities<RegistrationNumber>(relatedRegistrationNumberIds))
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        public async Task<CommonOperationResult> SynchronizeRelatedDocuments<TRelatedDocument, TRelatedDocumentItem, TDocumentItemServiceBase, TDocumentItemRepository>(List<Guid> relatedDocumentItemIds)
            where TRelatedDocument : Document<TRelatedDocumentItem>, new()
            where TRelatedDocumentItem : DocumentItem, new()
            where TDocumentItemServiceBase : DocumentItemServiceBase<TRelatedDocumentItem, TDocumentItemRepository>
            where TDocumentItemRepository : DocumentItemRepositoryBase<TRelatedDocumentItem>
        {
            // An empty id list returns Ok without any lookup or API call.
            if (!relatedDocumentItemIds.Any())
            {
                return CommonOperationResult.Ok();
            }

            // First the related item Guids are mapped to their parent document Guids, then those
            // documents are pulled from the API through SyncManager.
            var relatedDocumentIds = await GetRelatedDocumentIds<TRelatedDocumentItem, TDocumentItemServiceBase, TDocumentItemRepository>(relatedDocumentItemIds);
            var relatedDocumentAppResult = await SyncManager.SynchronizeEntitiesFromApiAsync<TRelatedDocument>(relatedDocumentIds);
            // Any failure becomes one fixed error message, and the underlying result's details are
            // not passed on.
            return relatedDocumentAppResult.IsSuccess ? CommonOperationResult.Ok() : CommonOperationResult.Error("Failed to sync Api linked documents.");
        }

        public async Task<List<Guid>> GetRelatedDocumentIds<TRelatedDocumentItem, TDocumentItemServiceBase, TDocumentItemRepository>(IEnumerable<Guid> relatedDocumentItemIds)
            where TRelatedDocumentItem : DocumentItem, new()
            where TDocumentItemServiceBase : DocumentItemServiceBase<TRelatedDocumentItem, TDocumentItemRepository>
            where TDocumentItemRepository : DocumentItemRepositoryBase<TRelatedDocumentItem>
        {
            // The type parameters name the concrete item service resolved here, which maps item
            // Guids to document Guids.
            return await Mvx.IoCProvider.Resolve<TDocumentItemServiceBase>().GetDocumentGuidsByDocumentItemGuidsAsync(relatedDocumentItemIds);
        }

        /// <summary>
        /// By default only payment types flagged IsUsedInOtherAgendas are offered; subclasses can
        /// widen or narrow this.
        /// </summary>
        public virtual bool IsPaymentTypeAllowed(PaymentType paymentType) => paymentType.IsUsedInOtherAgendas;

        public List<PaymentType> GetPaymentTypes(Guid? documentPaymentTypeGuid, PaymentType notSelectedPaymentType)
        {
            // ToList in the overload below builds a new list, so the insert changes only this
            // result, not App.Session.PaymentTypes.
            var paymentTypes = GetPaymentTypes(documentPaymentTypeGuid);

            if (IsNotSelectedPaymentTypeSupported)
            {
                // The placeholder goes at index 0, ahead of every real payment type.
                paymentTypes.Insert(0, notSelectedPaymentType);
            }

            return paymentTypes;
        }

        public List<PaymentType> GetPaymentTypes(Guid? documentPaymentTypeGuid)
        {
            return App.Session.PaymentTypes.Where(pt =>
            {
                // Deleted or disallowed types are dropped unless this is the document's own
                // payment type.
                if (pt.IsDeleted() || !IsPaymentTypeAllowed(pt))
                {
                    // So an existing document whose type was later deleted still finds its stored
                    // type in the list, while new documents, whose Guid IsNullOrEmpty, do not see
                    // it.
                    return !documentPaymentTypeGuid.IsNullOrEmpty() && documentPaymentTypeGuid == pt.Guid;
                }

                return true;
            }).ToList();
        }
    }
}
