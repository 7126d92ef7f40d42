/*
 * Generic base service that loads, saves, deletes and synchronizes documents together with their
 * items, and keeps item template and registration number stock quantities in step with item
 * changes. Local saves go through InsertOrUpdateDocumentAsync, InsertDocumentWithItemsAsync or
 * UpdateDocumentWithItemsAsync: the document row is written, item changes are worked out against
 * the stored items, the quantity effects of those changes are applied, and amounts are rechecked.
 * Data coming back from the API takes a separate path that marks documents synchronized, stores
 * items with their QuantityOnApi, and clears synchronization infos. Subclasses adjust behaviour
 * through virtual hooks and flags such as IsReceivedDocument and
 * IsDocumentAffectingItemTemplateQuantity. IsDocumentCheckingSuppressed is instance state shared
 * by the save path and ExecuteWithDocumentCheckingSuppressed.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents;
using SQLite;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Base for concrete document services; TDocument must be a Document of TDocumentItem, and the
    /// repository and filter model types tie the service to one document agenda.
    /// </summary>
    public abstract class DocumentServiceBase<TDocument, TDocumentItem, TRepository, TDocumentFilterModel>
        : FilterableEntityServiceBase<TDocument, TRepository, TDocumentFilterModel>
        , IDocumentService<TDocument>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TRepository : DocumentRepositoryBase<TDocument, TDocumentFilterModel>
        where TDocumentFilterModel : DocumentAgendaFilterModel
    {
        /// <summary>
        /// Backing field for the lazily resolved IssuedInvoiceItemRepository property; stays null
        /// until that property is first read.
        /// </summary>
        private IssuedInvoiceItemRepository issuedInvoiceItemRepository;
        /// <summary>
        /// Backing field for the lazily resolved StorageService property, used by the stock
        /// sufficiency check.
        /// </summary>
        private StorageService storageService;
        /// <summary>
        /// Backing field for the lazily resolved provider that supplies the per-document-type
        /// transfer quantity holder.
        /// </summary>
        private ItemTemplateTransferQuantityCalculationProvider itemTemplateTransferQuantityCalculationProvider;

        /// <summary>
        /// Resolved eagerly in the constructor; UpdateItemTemplateQuantities reads and writes item
        /// templates through it.
        /// </summary>
        protected ItemTemplateRepository ItemTemplateRepository { get; set; }

        /// <summary>
        /// Repository for this document type's items; nearly every load, save and delete path here
        /// goes through it, so it must be set before any of them run.
        /// </summary>
        protected IDocumentItemRepository<TDocumentItem> DocumentItemRepository { get; set; }

        /// <summary>
        /// Used after API downloads to delete the synchronization infos of the stored documents.
        /// </summary>
        protected EntitySynchronizationInfoRepository EntitySynchronizationInfoRepository { get; set; }

        #region new fields section ---------------------------------------------

        /// <summary>
        /// Resolved from the MvvmCross container on first access and cached through the ??=
        /// assignment, so later reads reuse the same instance.
        /// </summary>
        protected IssuedInvoiceItemRepository IssuedInvoiceItemRepository => issuedInvoiceItemRepository ??= Mvx.IoCProvider.Resolve<IssuedInvoiceItemRepository>();

        /// <summary>
        /// Same lazy pattern; only CanTransferItemTemplates reads it, to learn whether a template's
        /// storage allows negative stock.
        /// </summary>
        private StorageService StorageService => storageService ??= Mvx.IoCProvider.Resolve<StorageService>();

        /// <summary>
        /// Lazily cached provider; CanTransferItemTemplates uses this cached instance while other
        /// methods here resolve the provider again on each call.
        /// </summary>
        protected ItemTemplateTransferQuantityCalculationProvider ItemTemplateTransferQuantityCalculationProvider => itemTemplateTransferQuantityCalculationProvider ??= Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>();

        /// <summary>
        /// Gets a value indicating whether or not the document is affecting an item template quantity.
        /// </summary>
        /// <value>
        /// <c>true</c> if document affecting item template quantity; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDocumentAffectingItemTemplateQuantity => true;

        /// <summary>
        /// Gets the supported registration number types.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes => EnumHelper.GetEnumValues<RegistrationNumberType>();

        /// <summary>
        /// When true, CheckAndFixDocumentAmounts returns at once, so saves skip the amount
        /// recalculation; set and restored by ExecuteWithDocumentCheckingSuppressed.
        /// </summary>
        protected bool IsDocumentCheckingSuppressed { get; set; }

        /// <summary>
        /// Subclasses for received documents override this; it selects the company's received or
        /// issued defaults in the price VAT type and VAT sort methods.
        /// </summary>
        public virtual bool IsReceivedDocument => false;

        #endregion new fields section ------------------------------------------

        /// <summary>
        /// Resolves three repositories from the MvvmCross container when the service is created, so
        /// the container must already hold registrations for them and for IDocumentItemRepository
        /// of this item type.
        /// </summary>
        protected DocumentServiceBase()
        {
            // Eager resolution, unlike the lazily resolved members above.
            ItemTemplateRepository = Mvx.IoCProvider.Resolve<ItemTemplateRepository>();
            DocumentItemRepository = Mvx.IoCProvider.Resolve<IDocumentItemRepository<TDocumentItem>>();
            EntitySynchronizationInfoRepository = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>();
        }

        #region new base implementation
        /// <summary>
        /// This method should be used if you don't want to check MasterGuid on items. See code of method
        /// <see cref="EnsureDocumentItemMasterGuidFilledCorrectly"/> for more info.
        /// </summary>
        /// <returns>An handler to execute code inside "using" clause.</returns>
        public UsingBlockExecutionHandler ExecuteWithDocumentCheckingSuppressed()
        {
            // The earlier value is captured so the handler can put back exactly that value rather
            // than false, which keeps nested suppression blocks working: an inner block's end
            // leaves the flag true until the outer block ends.
            var originalValue = IsDocumentCheckingSuppressed;
            // From here until the handler's callback runs, CheckAndFixDocumentAmounts skips its
            // work on every save made by this service instance.
            IsDocumentCheckingSuppressed = true;

            // The callback is the only place that ends suppression, so callers must dispose the
            // returned handler, typically with a using statement.
            return new UsingBlockExecutionHandler(() =>
            {
                IsDocumentCheckingSuppressed = originalValue;
            });
        }

        /// <summary>
        /// Computes the summary of all documents based on the passed filter parameters.
        /// </summary>
        /// <param name="documentAgendaFilterModel">The filter parameters.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public async Task<CommonOperationResult<List<SummaryResultModel>>> ComputeDocumentSummaryForFilter(DocumentAgendaFilterModel documentAgendaFilterModel, CancellationToken token = default)
        {
            // The public signature accepts the common filter base type, but the repository needs
            // this service's own filter subtype; any other subtype is rejected with an
            // ArgumentException naming both types.
            if (!(documentAgendaFilterModel is TDocumentFilterModel documentFilterModel))
            {
                throw new ArgumentException($"Passed query parameters are not as expected. Type of parameters: {documentAgendaFilterModel.GetType()}. Expected: {typeof(TDocumentFilterModel)}");
            }

            // The repository call runs through ExecuteAsync with the caller's token.
            var summary = await GetDocumentSummaryForFilterAsync(documentFilterModel, token);

            // A null summary from the repository is turned into an error result with a shared
            // message; any list, even empty, is returned as a success.
            return summary == null
                ? CommonOperationResult.Error<List<SummaryResultModel>>(SharedStrings.FailedProcessSummaryOfDocuments)
                : CommonOperationResult.OkWithValue(summary);
        }

        /// <summary>
        /// Async wrapper that hands the synchronous summary call to the base ExecuteAsync.
        /// </summary>
        private Task<List<SummaryResultModel>> GetDocumentSummaryForFilterAsync(TDocumentFilterModel documentFilterModel, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetDocumentSummaryForFilter(documentFilterModel), token);
        }

        /// <summary>
        /// Summary computation is entirely delegated to the repository with the typed filter.
        /// </summary>
        private List<SummaryResultModel> GetDocumentSummaryForFilter(TDocumentFilterModel documentFilterModel)
        {
            return Repository.GetDocumentSummaryForFilter(documentFilterModel);
        }

        #endregion

        #region GetEntityWithChildren, GetDocumentWithItems

        /// <inheritdoc />
        public override TDocument GetEntityWithChildren(Guid entityId)
        {
            // Loads the document row and its items first; a missing document short-circuits with
            // null.
            var document = GetDocumentWithItems(entityId);

            if (document == null)
            {
                return null;
            }

            // Differs from GetDocumentWithItems only by running this hook, so subclass-computed
            // extras are present only on documents loaded through this path and after API saves.
            ComputeAdditionalDataAfterLoading(document);

            return document;
        }

        /// <summary>
        /// Gets the documents with items asynchronously.
        /// </summary>
        /// <param name="entityIds">The entity ids.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public Task<List<TDocument>> GetDocumentsWithItemsAsync(IEnumerable<Guid> entityIds, CancellationToken token = default)
        {
            // Runs the synchronous batch load through ExecuteAsync with the token.
            return ExecuteAsync(() => GetDocumentsWithItems(entityIds), token);
        }

        /// <summary>
        /// Gets the documents with items.
        /// </summary>
        /// <param name="entityIds"></param>
        /// <returns></returns>
        public List<TDocument> GetDocumentsWithItems(IEnumerable<Guid> entityIds)
        {
            // Distinct avoids loading the same document twice for repeated ids, WhereNotNull drops
            // ids with no stored document, and the result keeps the order of first occurrence; for
            // ids A, B, A where B is missing the result holds only A.
            return entityIds.Distinct().Select(GetDocumentWithItems).WhereNotNull().ToList();
        }

        /// <summary>
        /// It's just wrapper around <see cref="GetDocumentWithItems(Guid)"/>.
        /// </summary>
        /// <param name="entityId"></param>
        /// <returns></returns>
        public Task<TDocument> GetDocumentWithItemsAsync(Guid entityId, CancellationToken token = default)
        {
            // Async counterpart of GetDocumentWithItems; no additional data is computed.
            return ExecuteAsync(() => GetDocumentWithItems(entityId), token);
        }

        /// <summary>
        /// Gets the document with items by it's identifier.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <returns></returns>
        public TDocument GetDocumentWithItems(Guid entityId)
        {
            // Reads the document row only; a null result means no document with that id exists.
            var document = Repository.GetEntity(entityId);

            if (document == null)
            {
                return null;
            }

            // Items are attached through the overridable LoadChildEntities, so subclasses that
            // override it change how every document with items is loaded here.
            LoadChildEntities(document);
            return document;
        }

        #endregion

        /// <inheritdoc />
        protected override void LoadChildEntities(TDocument document)
        {
            // Replaces whatever Items list the document held with the items the repository returns
            // for its Guid.
            document.Items = DocumentItemRepository.GetDocumentItems(document.Guid);
        }

        #region GetDocumentsWithItemsByDocumentItemGuids

        /// <summary>
        /// Gets the documents with items by document items guid.
        /// </summary>
        /// <param name="documentItemGuids">The document item guids.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public Task<List<TDocument>> GetDocumentsWithItemsByDocumentItemGuidsAsync(IEnumerable<Guid> documentItemGuids, CancellationToken token = default)
        {
            // Runs the synchronous lookup through ExecuteAsync with the token.
            return ExecuteAsync(() => GetDocumentsWithItemsByDocumentItemGuids(documentItemGuids), token);
        }

        /// <summary>
        /// Gets the documents with items related to passed document items guids.
        /// </summary>
        /// <param name="documentItemGuids">The document item guids.</param>
        /// <returns></returns>
        /// <remarks>
        /// This methods filters only for passed document items and
        /// all of these additional items are retrieved for documents as well.
        /// </remarks>
        public List<TDocument> GetDocumentsWithItemsByDocumentItemGuids(IEnumerable<Guid> documentItemGuids)
        {
            // Null or empty input returns an empty list instead of querying; the caller always
            // gets a list, never null.
            if (documentItemGuids == null || !documentItemGuids.Any())
            {
                return new List<TDocument>();
            }

            // Item rows are loaded first because only their MasterGuid values tell which documents
            // to fetch.
            var documentItems = DocumentItemRepository.GetEntityList(documentItemGuids);

            if (documentItems == null || !documentItems.Any())
            {
                return new List<TDocument>();
            }

            // Several matched items can share one document, so the master ids are made distinct
            // before the document query.
            var documentIdList = documentItems.Select(x => x.MasterGuid).Distinct();
            // Uses the base GetEntityList to fetch the owning documents in one call.
            var documentList = GetEntityList(documentIdList);

            // Items whose documents cannot be found lead to an empty list rather than documents
            // without items.
            if (documentList == null || !documentList.Any())
            {
                return new List<TDocument>();
            }

            // Each document receives only the requested items that belong to it; for items X and Y
            // of document D, D.Items holds X and Y even if D has more items stored.
            foreach (var document in documentList)
            {
                // A linear filter over all matched items per document, which is fine for the
                // usually short item list.
                document.Items = documentItems.Where(x => x.MasterGuid == document.Guid).ToList();
            }

            return documentList;
        }

        /// <summary>
        /// Gets the documents with items by document items guid with all items.
        /// </summary>
        /// <param name="documentItemGuids">The document item guids.</param>
        /// <returns></returns>
        /// <remarks>In this case only relevant items are determined and retreived for equal documents</remarks>
        public List<TDocument> GetDocumentsWithItemsByDocumentItemGuidsWithAllItems(IEnumerable<Guid> documentItemGuids)
        {
            // Reuses the filtered lookup just to find the owning documents; the partial item lists
            // it set are thrown away below.
            var documentList = GetDocumentsWithItemsByDocumentItemGuids(documentItemGuids);

            // One repository query per document replaces the partial list with every item of that
            // document.
            foreach (var document in documentList)
            {
                document.Items = DocumentItemRepository.GetDocumentItems(document.Guid).ToList();
            }

            return documentList;
        }

        #endregion

        #region DocumentItemRepository

        /// <summary>
        /// Gets document items of specific document.
        /// </summary>
        /// <param name="documentId">Document guid.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public Task<List<TDocumentItem>> GetDocumentItemsAsync(Guid documentId, CancellationToken token = default)
        {
            // Runs GetDocumentItems through ExecuteAsync with the token.
            return ExecuteAsync(() => GetDocumentItems(documentId), token);
        }

        /// <summary>
        /// Gets the document items.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <returns></returns>
        public List<TDocumentItem> GetDocumentItems(Guid documentId)
        {
            // Items only, without the owning document row.
            return DocumentItemRepository.GetDocumentItems(documentId);
        }

        #endregion

        /// <summary>
        /// Determines whenever a document with passed <paramref name="documentNumber"/> already exists.
        /// </summary>
        /// <param name="documentNumber">Document number.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        /// <remarks> Wrapper around non-asynchronous method.</remarks>
        public Task<bool> ExistsDocumentWithNumberAsync(string documentNumber, CancellationToken token = default)
        {
            // Runs the synchronous existence check through ExecuteAsync.
            return ExecuteAsync(() => ExistsDocumentWithNumber(documentNumber), token);
        }

        /// <summary>
        /// Determines whenever a document with passed <paramref name="documentNumber"/> already exists.
        /// </summary>
        /// <param name="documentNumber">Document number.</param>
        /// <returns></returns>
        public bool ExistsDocumentWithNumber(string documentNumber)
        {
            // Exact match on DocumentNumber; deleted documents are excluded by WhereNotDeleted, so
            // a number used only by a deleted document reports false.
            return Repository
                .GetQuery()
                .WhereNotDeleted()
                .Where(d => d.DocumentNumber == documentNumber)
                .FirstOrDefault() != null;
        }

        /// <summary>
        /// Determines whenever a document with passed relation to the item template exists.
        /// </summary>
        /// <param name="itemTemplateGuid">The item template unique identifier.</param>
        /// <returns>
        /// True if exists, false otherwise.
        /// </returns>
        public bool ExistsDocumentWithRelationToItemTemplate(Guid itemTemplateGuid)
        {
            // Searches item rows, not documents: the answer is true as soon as any item references
            // the template.
            return DocumentItemRepository
                .GetQuery()
                .FirstOrDefault(x => x.ItemTemplateGuid == itemTemplateGuid) != null;
        }

        /// <summary>
        /// Determines whenever a document with passed relation to the business partner exists.
        /// </summary>
        /// <param name="businessPartnerGuid">The business partner unique identifier.</param>
        /// <returns>
        /// True if exists, false otherwise.
        /// </returns>
        public bool ExistsDocumentWithRelationToBusinessPartner(Guid businessPartnerGuid)
        {
            // Matches on the document's BusinessPartnerGuid column with a single FirstOrDefault.
            return Repository
                .GetQuery()
                .FirstOrDefault(x => x.BusinessPartnerGuid == businessPartnerGuid) != null;
        }

        /// <summary>
        /// Gets document by given <paramref name="documentNumber" />
        /// </summary>
        /// <param name="documentNumber">Document'sService number</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        /// <REMARKS>When given documentNumber doesn't exist, null is returned.</REMARKS>
        public Task<TDocument> GetDocumentByDocumentNumberAsync(string documentNumber, CancellationToken token = default)
        {
            // The repository's predicate lookup returns the matching document row without loading
            // its items.
            return ExecuteAsync(() =>
            {
                return Repository.GetEntity(x => x.DocumentNumber == documentNumber);
            }, token);
        }

        /// <summary>
        /// Gets the latest document by definition of given numerical series.
        /// </summary>
        /// <typeparam name="TNumericalSeries">The type of the numerical series.</typeparam>
        /// <param name="numericalSeries">Numerical series definition.</param>
        /// <param name="excludedDocumentId">Document to exclude from query.</param>
        /// <param name="token">A <see cref="CancellationToken"/>.</param>
        /// <returns>
        /// The document using this definition of given numerical series.
        /// </returns>
        public Task<TDocument> GetLastDocumentByNumericalSeriesDefinitionAsync<TNumericalSeries>(
            TNumericalSeries numericalSeries,
            Guid excludedDocumentId,
            CancellationToken token = default)
            where TNumericalSeries : NumericalSeriesBase
        {
            // Runs the synchronous lookup through ExecuteAsync with the token.
            return ExecuteAsync(() =>
            {
                return GetLastDocumentByNumericalSeriesDefinition(numericalSeries, excludedDocumentId);
            }, token);
        }

        /// <summary>
        /// Gets the latest document by definition of given numerical series.
        /// </summary>
        /// <typeparam name="TNumericalSeries">The type of the numerical series.</typeparam>
        /// <param name="numericalSeries">Numerical series definition.</param>
        /// <param name="excludedDocumentId">Document to exclude from query.</param>
        /// <returns></returns>
        public TDocument GetLastDocumentByNumericalSeriesDefinition<TNumericalSeries>(
            TNumericalSeries numericalSeries,
            Guid excludedDocumentId)
            where TNumericalSeries : NumericalSeriesBase
        {
            // Builds the number prefix shared by documents of this series; for PrefixNumber "FV"
            // and SuffixNumberWithoutDocumentNumberOrder "24" the definition is "FV24".
            var definition = numericalSeries.PrefixNumber + numericalSeries.SuffixNumberWithoutDocumentNumberOrder;

            // Candidates must start with the definition, be dated inside the series' ValidFrom to
            // ValidTo range inclusive, not be deleted, and not be the excluded document; the
            // lexically greatest DocumentNumber wins, or null if none match.
            return Repository
                .GetQuery()
                .WhereNotDeleted()
                .Where(x => x.DocumentNumber.StartsWith(definition)
                    && x.Date >= numericalSeries.ValidFrom
                    && x.Date <= numericalSeries.ValidTo
                    && x.Guid != excludedDocumentId)
                .OrderByDescending(x => x.DocumentNumber)
                .FirstOrDefault();
        }

        /// <summary>
        /// Gets the latest date of passed <paramref name="documentIds"/>.
        /// </summary>
        /// <param name="documentIds">List of document ids</param>
        /// <param name="token">A <see cref="CancellationToken"/>.</param>
        /// <returns><see cref="DateTime"/> object</returns>
        public async Task<DateTime> GetLatestDateOfDocumentsAsync(IEnumerable<Guid> documentIds, CancellationToken token = default)
        {
            // Delegates to the repository's query for the latest date among the given documents.
            return await ExecuteAsync(() =>
            {
                return Repository.GetLatestDateOfDocuments(documentIds);
            }, token);
        }

        /// <summary>
        /// Entry point for saves when the caller does not know whether the document is stored yet;
        /// the whole insert or update runs inside ExecuteAsyncInTransaction.
        /// </summary>
        public Task InsertOrUpdateDocumentAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                InsertOrUpdateDocumentWithItems(document);
            }, token);
        }

        /// <summary>
        /// Transactional insert of a new document and its items.
        /// </summary>
        public Task InsertDocumentWithItemsAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                InsertDocumentWithItems(document);
            }, token);
        }

        /// <summary>
        /// Transactional update; the document is compared against its stored version inside the
        /// call.
        /// </summary>
        public Task UpdateDocumentWithItemsAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                UpdateDocumentWithItems(document);
            }, token);
        }

        /// <summary>
        /// Transactional wrapper around the business partner existence check.
        /// </summary>
        public Task<bool> ExistsDocumentWithRelationToBusinessPartnerAsync(Guid businessPartnerGuid, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() =>
            {
                return ExistsDocumentWithRelationToBusinessPartner(businessPartnerGuid);
            }, token);
        }

        /// <summary>
        /// Computes the additional data after loading.
        /// </summary>
        /// <remarks>
        /// This method is used when computing additional amounts or items, etc.
        /// When you want to override this method, call also the base impelementation.
        /// </remarks>
        /// <param name="document">The document.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public Task ComputeAdditionalDataAfterLoadingAsync(TDocument document, CancellationToken token = default)
        {
            // Lets callers apply the subclass hook to a document they loaded by other means, such
            // as GetDocumentWithItems.
            return ExecuteAsync(() =>
            {
                ComputeAdditionalDataAfterLoading(document);
            }, token);
        }

        /// <summary>
        /// Base version throws NotImplementedException; subclasses that support the lookup override
        /// it.
        /// </summary>
        public virtual List<IssuedInvoiceItem> GetIssuedInvoiceItemsRelatedToDocumentItem(Guid documentItemId)
        {
            throw new NotImplementedException();
        }

        #region InsertDocumentWithItems, UpdateDocumentWithItems

        /// <summary>
        /// Inserts or updates the document with items.
        /// </summary>
        /// <param name="document">The document.</param>
        private void InsertOrUpdateDocumentWithItems(TDocument document)
        {
            // The document's Guid decides the path: a Guid not present in the database means an
            // insert.
            if (!Repository.ExistsInDb(document.Guid))
            {
                InsertDocumentWithItems(document);
                // Return prevents falling through to the update path after a successful insert.
                return;
            }

            UpdateDocumentWithItems(document);
        }

        /// <summary>
        /// Inserts the document with items.
        /// </summary>
        /// <param name="document">The document.</param>
        private void InsertDocumentWithItems(TDocument document)
        {
            // Hook runs before the row is written so any value it sets is stored with the
            // document.
            SetsExchangeRateQuantityWhenCashRegisterCurrencyIsHomeCurrency(document);

            // The document row is stored before its items so items refer to an existing master.
            Repository.InsertEntity(document);

            // Passing no original document makes every current item count as new, so all are
            // inserted and their quantities applied.
            var documentItemChanges = ProcessChildItemsWhenSavingDocumentWithItems(document, default(TDocument));

            // Applies stock effects of the new items; for a new item of quantity 5 with a transfer
            // coefficient of 1 the template's AvailableQuantityOnDevice drops by 5.
            ProcessRelatedEntityChanges(document, default(TDocument), documentItemChanges);

            // Reloads from the database and recalculates amounts after items are stored, so the
            // check sees the saved items.
            CheckAndFixDocumentAmounts(document.Guid);

            // Inserts update the agenda record count; updates notify instead.
            IncrementAgendaCurrentRecordCount();
        }

        /// <summary>
        /// Updates the document with items.
        /// </summary>
        /// <param name="document">The document.</param>
        public void UpdateDocumentWithItems(TDocument document)
        {
            // Must be read before UpdateEntity, because afterwards the stored row would already
            // hold the new values and the item diff and stock changes would be lost.
            var originalDocument = GetDocumentWithItems(document.Guid);

            // Same hook as on insert, called before the row is written.
            SetsExchangeRateQuantityWhenCashRegisterCurrencyIsHomeCurrency(document);

            Repository.UpdateEntity(document);

            if (document.SyncStatus == ItemSyncStatus.DELETED)
            {
                //document was marked as deleted => we cannot continue to change its items or related entities
                return;
            }

            // Item changes are computed against the stored items, not the document loaded above;
            // only the loaded document is passed along for subclasses.
            var documentItemChanges = ProcessChildItemsWhenSavingDocumentWithItems(document, originalDocument);

            // Applies the quantity deltas of new, updated and removed items to item templates and
            // registration numbers.
            ProcessRelatedEntityChanges(document, originalDocument, documentItemChanges);

            // Skipped when document checking is suppressed.
            CheckAndFixDocumentAmounts(document.Guid);

            // Change notification is raised only after items, quantities and amounts are all
            // saved.
            NotifyEntityChanged(document);
        }

        #endregion InsertDocumentWithItems, UpdateDocumentWithItems

        /// <summary>
        /// Gets the default price vat type for document.
        /// </summary>
        /// <returns></returns>
        public PriceVatTypeEnum GetDefaultPriceVatTypeForDocument()
        {
            // Picks the company default for received or issued documents according to the
            // service's IsReceivedDocument flag.
            return !IsReceivedDocument
                ? App.Session.Company.PriceVatTypeForIssuedDocuments
                : App.Session.Company.PriceVatTypeForReceivedDocuments;
        }

        /// <summary>
        /// Gets the default vat sort for document.
        /// </summary>
        /// <returns></returns>
        public VatSortType GetDefaultVatSortTypeForDocument()
        {
            // Received documents whose company price VAT type is WithoutVAT always default to the
            // zero VAT rate, ignoring the configured received-document rate.
            if (IsReceivedDocument)
            {
                if (App.Session.Company.PriceVatTypeForReceivedDocuments.In(PriceVatTypeEnum.WithoutVAT))
                {
                    return VatSortType.ZeroVatRate;
                }

                return App.Session.Company.VatRateForReceivedDocuments;
            }

            // Issued documents always use the company's issued-document VAT rate.
            return App.Session.Company.VatRateForIssuedDocuments;
        }

        /// <summary>
        /// Processes the child items when saving document with items.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="originalDocument"></param>
        /// <returns></returns>
        protected virtual EnumerableChanges<TDocumentItem> ProcessChildItemsWhenSavingDocumentWithItems(TDocument document, TDocument originalDocument)
        {
            // A null original means a fresh insert, so every item is new and nothing is updated or
            // removed; otherwise changes are computed against stored items by
            // GetDocumentItemChanges.
            var documentItemChanges = originalDocument == null
                ? new EnumerableChanges<TDocumentItem>
                {
                    NewItems = document.Items,
                    RemovedItems = new List<TDocumentItem>(),
                    UpdatedItems = new List<UpdatedEnumerableItem<TDocumentItem, TDocumentItem>>()
                }
                : GetDocumentItemChanges(document);

            // Must run before InsertEntities: on the insert path NewItems is the document's own
            // Items list, so fixing MasterGuid here also fixes the rows about to be inserted.
            EnsureDocumentItemMasterGuidFilledCorrectly(document);

            // Guards the insert against items whose rows already exist.
            DocumentItemRepository.EnsureEntitiesNotExist(documentItemChanges.NewItems);
            DocumentItemRepository.InsertEntities(documentItemChanges.NewItems);

            // Only the Current side of each updated pair is written; the Original side is kept for
            // quantity differences.
            DocumentItemRepository.UpdateEntities(documentItemChanges.UpdatedItems.Select(d => d.Current));

            // Removed items are soft-deleted by setting IsDeleted and writing them back, not
            // removed from the table.
            foreach (var item in documentItemChanges.RemovedItems)
            {
                item.IsDeleted = true;
            }

            DocumentItemRepository.UpdateEntities(documentItemChanges.RemovedItems);

            // The same change set is returned so ProcessRelatedEntityChanges can derive quantity
            // deltas from it.
            return documentItemChanges;
        }

        /// <summary>
        /// Checks, before items are transferred, whether item templates and registration numbers
        /// hold enough stock; quantityMultiplier scales every item quantity, so two items of 2 and
        /// 3 for one template with a multiplier of 2 need 10 units.
        /// </summary>
        public async Task<ItemTemplateQuantityCheckResult> CheckIfItemTemplatesHaveSufficientQuantity<TIDocumentItem>(
            List<TIDocumentItem> items,
            CancellationToken token,
            decimal quantityMultiplier = 1m)
            where TIDocumentItem : IDocumentItem
        {
            // Document types that do not affect template quantities always pass, with no
            // dictionaries returned.
            if (!IsDocumentAffectingItemTemplateQuantity)
            {
                return new ItemTemplateQuantityCheckResult(true, null, null);
            }

            // Template check runs first because its loaded templates supply the warehouse division
            // used by the registration number check.
            var (itemTemplateDictionary, isSufficientQuantity) = await CanTransferItemTemplates(items, token, quantityMultiplier, true);
            // The template result is passed in and carried through, so a failed template check
            // keeps the combined result false.
            var (registrationNumbersAreSet, isSufficientRegistrationNumberQuantity) = await CanTransferRegistrationNumber(items, token, quantityMultiplier, itemTemplateDictionary, isSufficientQuantity);

            // Sufficient only when both checks pass; the loaded templates and registration numbers
            // are returned for the caller's later use.
            return new ItemTemplateQuantityCheckResult(isSufficientQuantity && isSufficientRegistrationNumberQuantity, itemTemplateDictionary, registrationNumbersAreSet);
        }

        /// <summary>
        /// Returns the loaded templates keyed by Guid together with the sufficiency flag, starting
        /// from the isSufficientQuantity value passed in.
        /// </summary>
        private async Task<(Dictionary<Guid, ItemTemplate> itemTemplateDictionary, bool isSufficientQuantity)> CanTransferItemTemplates<TIDocumentItem>(IEnumerable<TIDocumentItem> items, CancellationToken token, decimal quantityMultiplier, bool isSufficientQuantity)
            where TIDocumentItem : IDocumentItem
        {
            // Items without a template or without a quantity are ignored; the rest are grouped so
            // each template is checked once against its total quantity.
            var documentItemGroups = items
                .Where(x => x.ItemTemplateGuid.HasValue && x.Quantity.HasValue)
                .GroupBy(i => i.ItemTemplateGuid.Value).ToList();

            // All referenced templates are fetched in one call and indexed by Guid.
            var itemTemplateDictionary = (await Mvx.IoCProvider.Resolve<ItemTemplateService>()
                .GetEntityListAsync(documentItemGroups.Select(g => g.Key), token))
                .ToDictionary(k => k.Guid, k => k);

            foreach (var documentItemGroup in documentItemGroups)
            {
                var itemTemplate = itemTemplateDictionary.GetValueOrDefault(documentItemGroup.Key);
                if (itemTemplate == null)
                {
                    // Item template not found - item template has been probably deleted. Nothing more to do here.
                    continue;
                }

                // Whether the template's storage allows negative stock is passed to the
                // calculation service, which can let the transfer through despite low quantity.
                var isFromNegativeStockQuantityAllowedStorage = StorageService.IsFromNegativeStockQuantityAllowedStorage(itemTemplate);

                // The transferred amount is the group's summed quantity times the multiplier,
                // paired with the quantity holder for this document type.
                var isItemTemplateSufficient = Mvx.IoCProvider.Resolve<CopyContextItemTemplateCalculationService>().CanTransferItemTemplate(
                    itemTemplate,
                    new ItemTemplateTransferredQuantityHolder(documentItemGroup.Sum(t => t.Quantity.GetValueOrDefault() * quantityMultiplier), ItemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(typeof(TDocument))),
                    isFromNegativeStockQuantityAllowedStorage);

                // The first insufficient template ends the loop; later templates are not checked.
                if (!isItemTemplateSufficient)
                {
                    isSufficientQuantity = false;
                    break;
                }
            }

            return (itemTemplateDictionary, isSufficientQuantity);
        }

        /// <summary>
        /// Registration numbers are checked per Guid against their complaint and available
        /// quantities, using the root warehouse division of their item template.
        /// </summary>
        private static async Task<(Dictionary<Guid, RegistrationNumber> registrationNumbersAreSet, bool isSufficientQuantity)> CanTransferRegistrationNumber<TIDocumentItem>(
            IEnumerable<TIDocumentItem> items,
            CancellationToken token,
            decimal quantityMultiplier,
            IReadOnlyDictionary<Guid, ItemTemplate> itemTemplateDictionary,
            bool isSufficientQuantity)
            where TIDocumentItem : IDocumentItem
        {
            // Only items implementing IRegistrationNumberSupport with a registration number take
            // part; they are grouped so each number is checked once against its total quantity.
            var registrationNumberDocumentItemGroups = items
                .OfType<IRegistrationNumberSupport>()
                .Where(x => x.RegistrationNumberGuid.HasValue)
                .GroupBy(x => x.RegistrationNumberGuid.Value)
                .ToList();

            // All referenced registration numbers are loaded in one call and indexed by Guid.
            var registrationNumbersAreSet = (await Mvx.IoCProvider.Resolve<RegistrationNumberService>()
                .GetEntityListAsync(registrationNumberDocumentItemGroups.Select(g => g.Key), token))
                .ToDictionary(k => k.Guid, k => k);

            foreach (var registrationNumberDocumentItemGroup in registrationNumberDocumentItemGroups)
            {
                var registrationNumber = registrationNumbersAreSet.GetValueOrDefault(registrationNumberDocumentItemGroup.Key);
                // A registration number that was not found is skipped and does not fail the check.
                if (registrationNumber == null)
                {
                    continue;
                }

                // The template comes from the dictionary filled by CanTransferItemTemplates; if it
                // is not there the division passed on is null.
                var registrationRootWarehouseDivisionGuid = itemTemplateDictionary
                    .GetValueOrDefault(registrationNumber.ItemTemplateGuid)?.RootWarehouseDivisionGuid;

                var calculationQuantityHolder = Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>().GetItemTemplateCalculationQuantityHolder(typeof(TDocument));

                // Desired quantity is the group's summed quantity times the multiplier; the first
                // invalid registration number stops the loop and sets the result false.
                if (!Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>().DetermineIfDesiredQuantityIsValid(
                    registrationNumber.ComplaintQuantity,
                    registrationNumber.AvailableQuantity,
                    new ItemTemplateTransferredQuantityHolder(registrationNumberDocumentItemGroup.Sum(r => r.Quantity.GetValueOrDefault() * quantityMultiplier), calculationQuantityHolder),
                    registrationRootWarehouseDivisionGuid))
                {
                    isSufficientQuantity = false;
                    break;
                }
            }

            return (registrationNumbersAreSet, isSufficientQuantity);
        }

        /// <summary>
        /// Copies the partner's link, identification, contact and address fields onto the document
        /// header, overwriting the previous values.
        /// </summary>
        public virtual async Task SetBusinessPartnerIntoDocument(TDocument document, BusinessPartner businessPartner)
        {
            document.BusinessPartnerGuid = businessPartner.Guid;
            document.City = businessPartner.City;
            document.CompanyName = businessPartner.CompanyName;
            document.Country = businessPartner.Country;
            document.DIC = businessPartner.DIC;
            document.ICDPH = businessPartner.ICDPH;
            document.Division = businessPartner.Division;
            document.Email = businessPartner.Email;
            document.Fax = businessPartner.Fax;
            document.IC = businessPartner.IC;
            document.Name = businessPartner.Name;
            document.MobilePhone = businessPartner.MobilePhone;
            document.Phone = businessPartner.Phone;
            document.Street = businessPartner.Street;
            document.ZIP = businessPartner.ZIP;

            // Only document types that carry a selling price type take over the partner's setting.
            if (document is ISellingPriceSupport sellingPriceSupport)
            {
                sellingPriceSupport.SellingPriceType = businessPartner.SellingPriceType;
            }

            // Activity and centre are replaced only when the partner has one, so a document keeps
            // its own values if the partner's are empty.
            if (businessPartner.ActivityGuid.HasValue)
            {
                document.ActivityGuid = businessPartner.ActivityGuid.Value;
            }

            if (businessPartner.CentreGuid.HasValue)
            {
                document.CentreGuid = businessPartner.CentreGuid.Value;
            }

            // Awaited only to keep the method async, so overrides can await their own work behind
            // the same signature.
            await Task.CompletedTask;
        }

        public virtual void SetDeliveryAddress(TDocument document, DeliveryAddress deliveryAddress)
        {
            // The Guid goes through NullIfEmpty before it is stored as the document's delivery
            // address link; the remaining fields are copied one by one.
            document.DeliveryAddressGuid = deliveryAddress.Guid.NullIfEmpty();
            document.DeliveryCity = deliveryAddress.City;
            document.DeliveryCompanyName = deliveryAddress.CompanyName;
            document.DeliveryCountry = deliveryAddress.Country;
            document.DeliveryDivision = deliveryAddress.Division;
            document.DeliveryEmail = deliveryAddress.Email;
            document.DeliveryName = deliveryAddress.Name;
            document.DeliveryPhone = deliveryAddress.Phone;
            document.DeliveryStreet = deliveryAddress.Street;
            document.DeliveryZIP = deliveryAddress.ZIP;
        }

        public virtual void SetDocumentAddress(TDocument document, DocumentAddress documentAddress)
        {
            // Typed-in address details replace the partner link: the document keeps the values but
            // no longer refers to a stored business partner.
            document.BusinessPartnerGuid = null;
            document.IC = documentAddress.IC;
            document.DIC = documentAddress.DIC;
            document.ICDPH = documentAddress.ICDPH;
            document.CompanyName = documentAddress.CompanyName;
            document.Name = documentAddress.Name;
            document.Division = documentAddress.Division;
            document.Street = documentAddress.Street;
            document.ZIP = documentAddress.ZIP;
            document.City = documentAddress.City;
            document.Country = documentAddress.Country;
            document.Email = documentAddress.Email;
            document.Phone = documentAddress.Phone;
            document.MobilePhone = documentAddress.MobilePhone;
            // The delivery address link is cleared too, while its fields are copied from the
            // DocumentAddress's nested DeliveryAddress, which must therefore be non-null.
            document.DeliveryAddressGuid = null;
            document.DeliveryCity = documentAddress.DeliveryAddress.City;
            document.DeliveryCompanyName = documentAddress.DeliveryAddress.CompanyName;
            document.DeliveryName = documentAddress.DeliveryAddress.Name;
            document.DeliveryStreet = documentAddress.DeliveryAddress.Street;
            document.DeliveryDivision = documentAddress.DeliveryAddress.Division;
            document.DeliveryZIP = documentAddress.DeliveryAddress.ZIP;
            document.DeliveryCity = documentAddress.DeliveryAddress.City;
            document.DeliveryPhone = documentAddress.DeliveryAddress.Phone;
            document.DeliveryEmail = documentAddress.DeliveryAddress.Email;
            document.DeliveryCountry = documentAddress.DeliveryAddress.Country;
        }

        /// <summary>
        /// Method determines if all items in given document has seted MasterGUID set as document Guid.
        /// If not document items are fixed.
        /// </summary>
        /// <param name="document">Document to be checked</param>
        private void EnsureDocumentItemMasterGuidFilledCorrectly(TDocument document)
        {
            // Only items that point at another non-empty document are logged, once per document;
            // items with an empty MasterGuid are fixed without a log entry.
            if (document.Items.Any(x => x.MasterGuid != document.Guid && !x.MasterGuid.IsEmpty()))
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create($@"Incorrect MasterGuid of item in document with id: {document.Guid}", $"{GetType().Name}.{nameof(EnsureDocumentItemMasterGuidFilledCorrectly)}"));
            }

            // After this loop every item's MasterGuid equals the document's Guid.
            foreach (var documentItem in document.Items)
            {
                if (documentItem.MasterGuid.IsEmpty() || documentItem.MasterGuid != document.Guid)
                {
                    documentItem.MasterGuid = document.Guid;
                }
            }
        }

        private void CheckAndFixDocumentAmounts(Guid documentId)
        {
            // Suppression by ExecuteWithDocumentCheckingSuppressed skips the reload and
            // recalculation entirely.
            if (IsDocumentCheckingSuppressed)
            {
                return;
            }

            // Reloads from the database so the calculation works on the items as just saved, not
            // on the caller's object.
            var documentForTotalAmountUpdate = GetDocumentWithItems(documentId);

            // A calculation service is created for this document and item type; the row is
            // rewritten only when the check reports that it changed amounts.
            if (DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(documentForTotalAmountUpdate).CheckAndFixDocumentAmounts(
                documentForTotalAmountUpdate,
                "Update entity"))
            {
                Repository.UpdateEntity(documentForTotalAmountUpdate);
            }
        }

        /// <summary>
        /// Turns an item change set into stock changes: it keeps items that affect template
        /// quantity, sums per-template and per-registration-number deltas, and subtracts them from
        /// the stored quantities.
        /// </summary>
        protected virtual void ProcessRelatedEntityChanges(
            TDocument document,
            TDocument originalDocument,
            EnumerableChanges<TDocumentItem, TDocumentItem> documentItemChanges)
        {
            // Filtering here is also what guarantees ItemTemplateGuid has a value for
            // DetermineQuantityChangesForItemTemplates.
            var addedDocumentItemsAffectingItemTemplateAvailableQuantity = documentItemChanges.NewItems
                .Where(IsDocumentItemAffectingItemTemplateAvailableQuantity);

            // Updated pairs are kept or dropped by the Current item alone.
            var updatedDocumentItemPairsAffectingItemTemplateAvailableQuantity = documentItemChanges.UpdatedItems
                .Where(d => IsDocumentItemAffectingItemTemplateAvailableQuantity(d.Current));

            var removedDocumentItemsAffectingItemTemplateAvailableQuantity = documentItemChanges.RemovedItems
                .Where(IsDocumentItemAffectingItemTemplateAvailableQuantity);

            var (itemTemplateQuantityDifferences, itemTemplateRegistrationNumberQuantityDifferences) = DetermineQuantityChangesForItemTemplates(
                addedDocumentItemsAffectingItemTemplateAvailableQuantity,
                updatedDocumentItemPairsAffectingItemTemplateAvailableQuantity,
                removedDocumentItemsAffectingItemTemplateAvailableQuantity);

            // Positive deltas lower AvailableQuantityOnDevice and negative deltas raise it; with
            // coefficient 1, removing an item of quantity 3 gives a delta of -3 and the available
            // quantity rises by 3.
            UpdateItemTemplateQuantities(
                itemTemplateQuantityDifferences,
                (it, d) => it
                    .AvailableQuantityOnDevice = it.AvailableQuantityOnDevice - d);

            // Registration numbers receive the same subtraction on their Quantity field.
            UpdateRegistrationNumberQuantities(
                itemTemplateRegistrationNumberQuantityDifferences,
                (registrationNumber, d) => registrationNumber.Quantity = registrationNumber.Quantity - d);
        }

        /// <summary>
        /// Builds two delta maps, one keyed by item template Guid and one by registration number
        /// Guid; each delta is scaled by this document type's transfer coefficient in
        /// AddQuantityDifference.
        /// </summary>
        protected (Dictionary<Guid, decimal> itemTemplateQuantityDifferences, Dictionary<Guid, decimal> itemTemplateRegistrationNumberQuantityDifferences) DetermineQuantityChangesForItemTemplates(
            IEnumerable<TDocumentItem> newItems,
            IEnumerable<UpdatedEnumerableItem<TDocumentItem, TDocumentItem>> updatedItemPairs,
            IEnumerable<TDocumentItem> removedItems)
        {
            // Deltas accumulate here so several items of the same template add up to one update.
            var itemTemplateQuantityDifferences = new Dictionary<Guid, decimal>();
            var itemTemplateRegistrationNumberQuantityDifferences = new Dictionary<Guid, decimal>();

            // New items add their full quantity; ItemTemplateGuid.Value throws if an item without
            // a template is passed in, so callers must filter first.
            foreach (var newItem in newItems)
            {
                AddQuantityDifference(
                    itemTemplateQuantityDifferences,
                    newItem.ItemTemplateGuid.Value,
                    newItem.Quantity.GetValueOrDefault());

                // A new item with a registration number adds the same quantity to that number's
                // delta.
                if (newItem is IRegistrationNumberSupport registrationNumberSupport
                    && registrationNumberSupport.RegistrationNumberGuid.HasValue)
                {
                    AddQuantityDifference(
                        itemTemplateRegistrationNumberQuantityDifferences,
                        registrationNumberSupport.RegistrationNumberGuid.Value,
                        newItem.Quantity.GetValueOrDefault());
                }
            }

            foreach (var updatedItemPair in updatedItemPairs)
            {
                // Missing quantities count as zero on both sides; original 4 and current 6 give a
                // difference of +2.
                var newQuantity = updatedItemPair.Current.Quantity.GetValueOrDefault();
                var originalQuantity = updatedItemPair.Original.Quantity.GetValueOrDefault();
                var quantityDifference = newQuantity - originalQuantity;

                var updatedItemLogical = updatedItemPair.Current as IRegistrationNumberSupport;
                var originalItemLogical = updatedItemPair.Original as IRegistrationNumberSupport;

                // When the registration number changed, the whole quantity moves: with original 4
                // on number A and current 6 on number B, B gets +6 and A gets -4.
                if (updatedItemLogical != null
                    && originalItemLogical != null
                    && updatedItemLogical.RegistrationNumberGuid != originalItemLogical.RegistrationNumberGuid)
                {
                    if (updatedItemLogical is IRegistrationNumberSupport updateRegistrationNumberSupport
                        && updateRegistrationNumberSupport.RegistrationNumberGuid.HasValue)
                    {
                        AddQuantityDifference(
                            itemTemplateRegistrationNumberQuantityDifferences,
                            updateRegistrationNumberSupport.RegistrationNumberGuid.Value,
                            newQuantity); // we need to decrement registration number changes from the old item and increment it to the new item, so we're doing change on new registration number's quantity here (incremented by new quantity)

                    }

                    if (originalItemLogical is IRegistrationNumberSupport originalRegistrationNumberSupport
                        && originalRegistrationNumberSupport.RegistrationNumberGuid.HasValue)
                    {

                        AddQuantityDifference(
                            itemTemplateRegistrationNumberQuantityDifferences,
                            originalRegistrationNumberSupport.RegistrationNumberGuid.Value,
                            -originalQuantity); // we need to decrement registration number changes from the old item and increment it to the new item, so we're doing another change on old registration number's quantity here (decremented by original quantity)
                    }
                }
                else
                {
                    // Same registration number, or a number only on one side of the pair, applies
                    // just the difference, so 4 to 6 on number A adds +2 to A.
                    if (updatedItemLogical is IRegistrationNumberSupport updateRegistrationNumberSupport
                         && updateRegistrationNumberSupport.RegistrationNumberGuid.HasValue)
                    {

                        AddQuantityDifference(
                            itemTemplateRegistrationNumberQuantityDifferences,
                            updateRegistrationNumberSupport.RegistrationNumberGuid.Value,
                            quantityDifference);
                    }
                }

                // The template delta uses the Current item's template and the plain difference,
                // whatever happened to the registration number.
                AddQuantityDifference(
                    itemTemplateQuantityDifferences,
                    updatedItemPair.Current.ItemTemplateGuid.Value,
                    quantityDifference);
            }

            // Removed items contribute their negative quantity, which later raises the available
            // stock.
            foreach (var removedItem in removedItems)
            {
                var removedQuantity = removedItem.Quantity.GetValueOrDefault();

                AddQuantityDifference(
                    itemTemplateQuantityDifferences,
                    removedItem.ItemTemplateGuid.Value,
                    -removedQuantity);

                if (removedItem is IRegistrationNumberSupport registrationNumberSupport
                    && registrationNumberSupport.RegistrationNumberGuid.HasValue)
                {

                    AddQuantityDifference(
                        itemTemplateRegistrationNumberQuantityDifferences,
                        registrationNumberSupport.RegistrationNumberGuid.Value,
                        -removedQuantity);
                }
            }

            return (itemTemplateQuantityDifferences, itemTemplateRegistrationNumberQuantityDifferences);
        }

        /// <summary>
        /// Applies each non-zero delta through the supplied action and writes the template back;
        /// zero deltas cause no read or write.
        /// </summary>
        protected void UpdateItemTemplateQuantities(
            Dictionary<Guid, decimal> quantityDifferences,
            Action<ItemTemplate, decimal> updateQuantityAction)
        {
            foreach (var (itemTemplateId, quantityDifference) in quantityDifferences.Where(kv => kv.Value != decimal.Zero))
            {
                var itemTemplate = ItemTemplateRepository.GetEntity(itemTemplateId);

                // Deltas for templates no longer in the repository are dropped silently.
                if (itemTemplate != null)
                {
                    updateQuantityAction.Invoke(itemTemplate, quantityDifference);

                    ItemTemplateRepository.UpdateEntity(itemTemplate);
                }
            }
        }

        /// <summary>
        /// Same procedure for registration numbers, with their repository resolved once per call.
        /// </summary>
        protected void UpdateRegistrationNumberQuantities(
            Dictionary<Guid, decimal> quantityDifferences,
            Action<RegistrationNumber, decimal> updateQuantityAction)
        {
            var registrationNumberRepository = Mvx.IoCProvider.Resolve<RegistrationNumberRepository>();
            foreach (var (registrationNumberId, quantityDifference) in quantityDifferences.Where(kv => kv.Value != decimal.Zero))
            {
                var registrationNumber = registrationNumberRepository.GetEntity(registrationNumberId);

                // Registration numbers that cannot be loaded are skipped.
                if (registrationNumber != null)
                {
                    updateQuantityAction.Invoke(registrationNumber, quantityDifference);
                    registrationNumberRepository.UpdateEntity(registrationNumber);
                }
            }
        }

        /// <summary>
        /// Adds a scaled delta to the running total for an id; GetValueOrDefault starts a new id at
        /// zero.
        /// </summary>
        private void AddQuantityDifference(
            Dictionary<Guid, decimal> currentQuantityDifferences,
            Guid id,
            decimal quantityDifference)
        {
            var currentQuantityDifference = currentQuantityDifferences.GetValueOrDefault(id);

            // Resolved on every call; the coefficient depends only on the document type, so each
            // call sees the same value.
            var itemTemplateCalculationQuantityHolder = Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>().GetItemTemplateCalculationQuantityHolder(typeof(TDocument));

            // With a coefficient of 1, deltas of +5 and -2 for one template sum to 3; a negative
            // coefficient flips the sign of every delta for this document type.
            currentQuantityDifference += quantityDifference * itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
            currentQuantityDifferences[id] = currentQuantityDifference;
        }

        /// <summary>
        /// An item affects stock only when the document type does and the item has a template that
        /// is not a Text, Complet or Suite type.
        /// </summary>
        protected virtual bool IsDocumentItemAffectingItemTemplateAvailableQuantity(TDocumentItem documentItem)
        {
            if (IsDocumentAffectingItemTemplateQuantity && documentItem.ItemTemplateGuid.HasValue)
            {
                return ((ItemTemplateTypeEnum?)documentItem.ItemTemplateType).NotIn(ItemTemplateTypeEnum.Text, ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite);
            }

            return false;
        }

        /// <summary>
        /// Empty hook called with the stored document before the API version is written, so
        /// subclasses can copy local-only values onto the API document.
        /// </summary>
        protected virtual void ResolveIgnoredPropertiesWhenSavingAfterSentToApi(TDocument originalDocument, TDocument documentFromApi)
        {
        }

        /// <summary>
        /// Saves the document returned by the API together with its items and stock effects, then
        /// hands the same instance back.
        /// </summary>
        public override TDocument InsertOrUpdateEntityAfterSendingToApi(TDocument document)
        {
            InsertOrUpdateDocumentWithItemsAfterSentToApi(document);

            return document;
        }

        private void InsertOrUpdateDocumentWithItemsAfterSentToApi(TDocument documentFromApi)
        {
            // The stored items must be read before the save below, because that save replaces them
            // with the API's items.
            var existingDocumentItems = DocumentItemRepository.GetDocumentItems(documentFromApi.Guid);

            // May be null when the document is not stored yet; it is passed to the hook and to
            // ProcessRelatedEntityChanges.
            var originalDocument = GetDocumentWithItems(documentFromApi.Guid);
            ResolveIgnoredPropertiesWhenSavingAfterSentToApi(originalDocument, documentFromApi);

            // Reuses the download path for a single document, which also marks it synchronized and
            // notifies listeners.
            InsertOrUpdateEntitiesDownloadedFromApi(new[] { documentFromApi });

            // The API's items are compared by Guid with the items stored before the save, so stock
            // changes cover only what the server version changed.
            var documentItemChanges = documentFromApi.Items.DetermineChangesFrom(existingDocumentItems, i => i.Guid);

            // Applied after the save; the download path itself does not adjust template
            // quantities.
            ProcessRelatedEntityChanges(
                documentFromApi,
                originalDocument,
                documentItemChanges);
        }

        protected override void InsertOrUpdateEntitiesDownloadedFromApi(IEnumerable<TDocument> documents)
        {
            // Materialized once so the marking, saving and notification loops all see the same
            // documents.
            var documentList = documents.AsList();

            foreach (var document in documentList)
            {
                // Marked before saving so the stored rows carry the synchronized state.
                document.MarkAsSynchronized();
            }

            // Splits the documents into new and existing entities so each group takes its own
            // insert or update path.
            var entitySplitters = SplitEntitiesBySaveAction(documentList);

            InsertDocumentsWithItemsDownloadedFromApi(entitySplitters.NewEntities);
            UpdateDocumentsWithItemsDownloadedFromApi(entitySplitters.UpdatedEntities);

            // Every stored document gets the additional-data hook and a change notification after
            // all saves are done.
            foreach (var document in documentList)
            {
                ComputeAdditionalDataAfterLoading(document);
                NotifyEntityChanged(document);
            }

            // Removes pending synchronization infos for these documents, since their stored state
            // now matches the API.
            EntitySynchronizationInfoRepository.DeleteSynchronizationInfosForEntities(documentList);
        }

        private void InsertDocumentsWithItemsDownloadedFromApi(IEnumerable<TDocument> documents)
        {
            var documentList = documents.AsList();

            // Documents are inserted before their items, which reference them.
            Repository.InsertEntities(documentList);

            ProcessChildItemsWhenInsertingDocumentListWithItemsDownloadedFromApi(documentList);
        }

        protected virtual void ProcessChildItemsWhenInsertingDocumentListWithItemsDownloadedFromApi(List<TDocument> documentList)
        {
            // Items of every document are flattened and saved in one batch.
            var items = documentList.SelectMany(e => e.Items).ToList();

            // Records the quantity the server knows for each item before it is stored.
            FillDocumentItemQuantityOnApi(items);

            // Null is passed as the existing id list because the documents were just inserted.
            SaveEntityChangesToDb(DocumentItemRepository, items, null);
        }

        private void UpdateDocumentsWithItemsDownloadedFromApi(IEnumerable<TDocument> entities)
        {
            var entityList = entities.AsList();
            // Document rows are updated before their items are reconciled.
            Repository.UpdateEntities(entityList);

            ProcessChildItemsWhenUpdatingDocumentListWithItemsDownloadedFromApi(entityList);
        }

        protected virtual void ProcessChildItemsWhenUpdatingDocumentListWithItemsDownloadedFromApi(List<TDocument> documentList)
        {
            var items = documentList.SelectMany(d => d.Items).ToList();

            FillDocumentItemQuantityOnApi(items);

            // Existing ids include soft-deleted item rows, so a row that is deleted locally still
            // counts as present and is not inserted a second time.
            var existingIdList = DocumentItemRepository.GetDocumentItemIdsIncludingDeleted(documentList.Select(e => e.Guid));

            SaveEntityChangesToDb(DocumentItemRepository, items, existingIdList);
        }

        /// <summary>
        /// Generic reconciliation by Guid: entities missing from the existing ids are inserted,
        /// those present are updated, and the remaining existing entries are deleted outright
        /// rather than soft-deleted.
        /// </summary>
        protected void SaveEntityChangesToDb<TEntity>(
            IEntityRepository<TEntity> repository,
            List<TEntity> entityList,
            List<Guid> existingEntityIdList)
            where TEntity : class, IGuidSupport
        {
            // Compares entity Guids with the plain Guid list, which is why the second selector is
            // the identity g => g.
            var changes = entityList.DetermineChangesFrom(existingEntityIdList, i => i.Guid, g => g);

            repository.EnsureEntitiesNotExist(changes.NewItems);

            repository.InsertEntities(changes.NewItems);
            repository.UpdateEntities(changes.UpdatedItems.Select(t => t.Current));
            // WhereNotNull filters the removed entries before they reach DeleteEntities.
            repository.DeleteEntities(changes.RemovedItems.WhereNotNull());
        }

        private void FillDocumentItemQuantityOnApi(IEnumerable<TDocumentItem> documentItems)
        {
            foreach (var documentItem in documentItems)
            {
                // A null Quantity is stored as zero.
                documentItem.QuantityOnApi = documentItem.Quantity.GetValueOrDefault();
            }
        }

        public void FixDocumentItemQuantityOnApiForSynchronizedDocuments()
        {
            // Bulk repair run directly in SQL: items of synchronized documents whose Quantity
            // differs from QuantityOnApi get QuantityOnApi set to Quantity.
            var databaseProvider = Mvx.IoCProvider.Resolve<IDatabaseProvider>();

            // Table names come from the SQLite-net mapping of the entity types, so the SQL follows
            // any table name set by mapping attributes.
            var documentTableName = databaseProvider.Connection.GetMapping<TDocument>().TableName;
            var documentItemTableName = databaseProvider.Connection.GetMapping<TDocumentItem>().TableName;

            // Only documents whose SyncStatus equals ItemSyncStatus.OK are considered; DISTINCT
            // keeps each item Guid once despite the join.
            var sqlIdSelect = "SELECT DISTINCT i.Guid FROM " +
                documentItemTableName +
                " i JOIN " +
                documentTableName +
                $" d ON i.MasterGuid = d.Guid WHERE i.Quantity <> i.QuantityOnApi AND d.{nameof(SyncableEntityBase.SyncStatus)} = {(int)ItemSyncStatus.OK}";

            // GuidHolder receives the selected Guid column of each row.
            var idList = GetConnection().Query<GuidHolder>(sqlIdSelect);

            // No mismatched items means no update statement is issued.
            if (!idList.Any())
            {
                return;
            }

            // Builds a comma-separated list of quoted Guids for the IN clause, for example
            // 'a','b'.
            var idListString = idList.Select(h => $"'{h.Guid}'").JoinStringsWith(",");

            var sqlUpdate = "UPDATE " +
                documentItemTableName +
                " SET QuantityOnApi = Quantity WHERE Guid IN (" +
                idListString +
                ")";

            GetConnection().Execute(sqlUpdate);
        }

        /// <summary>
        /// After the server confirms a deletion, the document's items are treated as removed so
        /// their quantities flow back into stock.
        /// </summary>
        public override void DeleteEntityAfterSynchronizationToApi(TDocument document)
        {
            // Base handling runs first, before the stored document is read.
            base.DeleteEntityAfterSynchronizationToApi(document);

            var originalDocument = GetDocumentWithItems(document.Guid);

            // Items are loaded from the repository only when the caller's document has none
            // attached.
            if (document.Items == null)
            {
                document.Items = DocumentItemRepository.GetDocumentItems(document.Guid);
            }

            // Every item counts as removed, so each gives a negative delta; an item of quantity 2
            // with coefficient 1 raises its template's available quantity by 2.
            var documentItemChanges = new EnumerableChanges<TDocumentItem>
            {
                RemovedItems = document.Items
            };

            // Deletion notification respects the base class switch for entity change messages.
            if (IsEntityChangedMessageRaisingEnabled)
            {
                NotifyEntityDeleted(document);
            }

            ProcessRelatedEntityChanges(document, originalDocument, documentItemChanges);
        }

        public override void DeleteEntities(IEnumerable<Guid> documentIds)
        {
            // The ids are materialized once because they are used for the item lookup and the
            // document delete.
            var documentList = documentIds.AsList();

            // Items are deleted first, including rows already soft-deleted, so no item rows are
            // left pointing at the removed documents.
            var documentItemIds = DocumentItemRepository.GetDocumentItemIdsIncludingDeleted(documentList);
            DocumentItemRepository.DeleteEntities(documentItemIds);

            Repository.DeleteEntities(documentList);
        }

        public override DeleteEntityResult DeleteEntity(Guid entityId)
        {
            // Same order for a single document: item rows of every state go first, then the base
            // deletes the document itself.
            var documentItemIds = DocumentItemRepository.GetDocumentItemIdsIncludingDeleted(new[] { entityId });
            DocumentItemRepository.DeleteEntities(documentItemIds);

            // The base result is returned unchanged; the item deletions are not part of it.
            return base.DeleteEntity(entityId);
        }

        /// <summary>
        /// Computes the additional data after loading.
        /// </summary>
        /// <remarks>
        /// This method is used when computing additional amounts or items, etc.
        /// When you want to override this method, call also the base impelementation.
        /// In this case intentionaly keeping it empty to create same interface for
        /// all document entity services.
        /// </remarks>
        /// <param name="document">The document.</param>
        protected virtual void ComputeAdditionalDataAfterLoading(TDocument document)
        {
        }

        /// <summary>
        /// Updates the information if document has all items with zero delivered quantity.
        /// </summary>
        /// <param name="documents">The documents.</param>
        protected void UpdateFlagHasAllItemsWithZeroDeliveredQuantity(List<TDocument> documents)
        {
            // No documents means nothing to query.
            if (documents == null || !documents.Any())
            {
                return;
            }

            // Subclasses supply the delivered sums; the base version throws
            // NotImplementedException.
            var deliveredQuantitySummary = GetInfoIfDocumentHasAllItemsWithZeroDeliveredQuantity(documents);
            // If no sums come back, every document keeps its current flag value.
            if (deliveredQuantitySummary == null || !deliveredQuantitySummary.Any())
            {
                return;
            }

            foreach (var document in documents)
            {
                // A document with no summary entry, or with a delivered sum of exactly zero, is
                // flagged true; a sum of 1.5 sets false.
                var additionalInfo = deliveredQuantitySummary?.FirstOrDefault(x => x.DocumentId == document.Guid);
                document.HasAllItemsWithZeroDeliveredQuantity = additionalInfo == null || additionalInfo.DeliveredQuantity == decimal.Zero;
            }
        }

        /// <summary>
        /// Gets the information if documents has all items with zero delivered quantity from database.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <returns></returns>
        protected virtual List<DocumentDeliveredSumInfo> GetInfoIfDocumentHasAllItemsWithZeroDeliveredQuantity(List<TDocument> documents)
        {
            // Base version throws; subclasses that call
            // UpdateFlagHasAllItemsWithZeroDeliveredQuantity override it.
            throw new NotImplementedException();
        }

        protected EnumerableChanges<TDocumentItem> GetDocumentItemChanges(TDocument newDocument)
        {
            // The stored items are the baseline the incoming items are compared with.
            var existingDocumentItems = DocumentItemRepository.GetDocumentItems(newDocument.Guid);

            // In the case we want synchlocal to propagate "general deleted/closed document"
            // to each client (i.e. user does some work on 2 devices with stable internet connection, then
            // applies general deleted status in one of them and wants this change to be
            // propagated to other one), we need to ignore new items here. If we wouldn't ignore this
            // we would get "new items" of document item info that can be harmful
            // (i.e. the case when item template is allowed to go negative then we don't know
            // the information of/about them and we're not able to process them fully).
            if (newDocument.SyncStatus.In(ItemSyncStatus.DELETED_TO_SEND, ItemSyncStatus.NEW_AND_DELETED))
            {
                return new EnumerableChanges<TDocumentItem> { RemovedItems = newDocument.Items };
            }

            // Normal path: the document's items are compared with the stored ones by Guid.
            return newDocument.Items.DetermineChangesFrom(existingDocumentItems, i => i.Guid);
        }

        /// <summary>
        /// Sets the exchange rate quantity when the currency of cash register is home currency.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <remarks>
        /// In this case keeping it empty to create same interface for
        /// all document entity services.
        /// </remarks>
        protected virtual void SetsExchangeRateQuantityWhenCashRegisterCurrencyIsHomeCurrency(TDocument document)
        {
        }

        /// <summary>
        /// Async wrapper that looks up relations where this service's document type is the source
        /// and the given types are the target.
        /// </summary>
        public Task<List<DocumentIntoDocumentRelationInfo>> LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<TTargetDocument, TTargetDocumentItem>(Guid sourceDocumentId, CancellationToken token = default)
            where TTargetDocument : Document<TTargetDocumentItem>, new()
            where TTargetDocumentItem : DocumentItem, new()
            => ExecuteAsync(() => LoadDocumentIntoDocumentRelationInfosBySourceDocument<TTargetDocument, TTargetDocumentItem>(sourceDocumentId), token);

        /// <summary>
        /// Resolves the transfer service for this source and target pair and queries it with a
        /// one-element list holding the source id.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> LoadDocumentIntoDocumentRelationInfosBySourceDocument<TTargetDocument, TTargetDocumentItem>(Guid sourceDocumentId)
            where TTargetDocument : Document<TTargetDocumentItem>, new()
            where TTargetDocumentItem : DocumentItem, new() =>
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem>>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocuments(new List<Guid> { sourceDocumentId })
                .ToList();

        /// <summary>
        /// Async wrapper for the reverse lookup, where this service's document type is the target.
        /// </summary>
        public Task<List<DocumentIntoDocumentRelationInfo>> LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<TSourceDocument, TSourceDocumentItem>(Guid targetDocumentId,
            CancellationToken token = default)
            where TSourceDocument : Document<TSourceDocumentItem>, new()
            where TSourceDocumentItem : DocumentItem, new()
            => ExecuteAsync(() => LoadDocumentIntoDocumentRelationInfosByTargetDocument<TSourceDocument, TSourceDocumentItem>(targetDocumentId), token);

        /// <summary>
        /// Resolves the transfer service with the given source types and this document type as
        /// target, and queries with the single target id.
        /// </summary>
        private List<DocumentIntoDocumentRelationInfo> LoadDocumentIntoDocumentRelationInfosByTargetDocument<TSourceDocument, TSourceDocumentItem>(Guid targetDocumentId)
            where TSourceDocument : Document<TSourceDocumentItem>, new()
            where TSourceDocumentItem : DocumentItem, new() =>
            Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<TSourceDocument, TSourceDocumentItem, TDocument, TDocumentItem>>()
                .LoadDocumentIntoDocumentRelationInfosByTargetDocuments(new List<Guid> { targetDocumentId }).ToList();
    }
}
