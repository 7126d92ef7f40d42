/*
 * Two layers of document service contracts. The non-generic base answers cross-cutting questions:
 * whether any document references an item template or a partner, which registration number types
 * are supported, the relations from one source document to target documents, and the default VAT
 * settings. The generic layer adds work on one document type: lookups by identifier or number, the
 * last document of a numerical series, insert and update with or without items, quantity checks
 * against item templates, setting partner and address data, a scope that suppresses document
 * checking, and filtered summaries.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Pohoda.Core.EntityService
{
    public interface IDocumentService
    {
        /// <summary>
        /// True when any document references the given item template.
        /// </summary>
        bool ExistsDocumentWithRelationToItemTemplate(
            Guid itemTemplateGuid);

        /// <summary>
        /// True when any document references the given business partner.
        /// </summary>
        bool ExistsDocumentWithRelationToBusinessPartner(
            Guid businessPartnerGuid);

        /// <summary>
        /// Registration number types that this service's documents support.
        /// </summary>
        IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes { get; }

        /// <summary>
        /// Vraci infolist o vazbach dokladu k jinym dokladum s polozkami
        /// </summary>
        /// <param name="sourceDocumentId">Z jakeho dokladu se ma relace hledat</param>
        /// <param name="token"></param>
        /// <returns>
        /// Pokud neexistuje vazna v infoList, tak vraci prazdny list s nulovou mnozinou
        /// </returns>
        Task<List<DocumentIntoDocumentRelationInfo>> LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<
            TTargetDocument, TTargetDocumentItem>(
            Guid sourceDocumentId,
            CancellationToken token = default)
            where TTargetDocument : Document<TTargetDocumentItem>, new()
            where TTargetDocumentItem : DocumentItem, new();

        /// <summary>
        /// Default price VAT type for this service's documents.
        /// </summary>
        PriceVatTypeEnum GetDefaultPriceVatTypeForDocument();

        /// <summary>
        /// Default VAT rate kind for this service's documents.
        /// </summary>
        VatSortType GetDefaultVatSortTypeForDocument();
    }

    public interface IDocumentService<
        TDocument>
        :
        IDocumentService,
        IFilterableEntityService<TDocument>
        where TDocument : IDocument
    {
        /// <summary>
        /// Whether documents of this type change item template quantities.
        /// </summary>
        bool IsDocumentAffectingItemTemplateQuantity { get; }

        /// <summary>
        /// Whether this service handles received documents.
        /// </summary>
        bool IsReceivedDocument { get; }

        /// <summary>
        /// Loads one document together with its items, by identifier.
        /// </summary>
        Task<TDocument> GetDocumentWithItemsAsync(
            Guid entityId,
            CancellationToken token = default);

        /// <summary>
        /// Checks whether a document with the given number exists.
        /// </summary>
        Task<bool> ExistsDocumentWithNumberAsync(
            string documentNumber,
            CancellationToken token = default);

        Task<TDocument> GetDocumentByDocumentNumberAsync(
            string documentNumber,
            CancellationToken token = default);

        /// <summary>
        /// Finds the last document numbered by the given series while skipping the document with
        /// identifier excludedDocumentId.
        /// </summary>
        Task<TDocument> GetLastDocumentByNumericalSeriesDefinitionAsync<TNumericalSeries>(
            TNumericalSeries numericalSeries,
            Guid excludedDocumentId,
            CancellationToken token = default)
            where TNumericalSeries : NumericalSeriesBase;

        /// <summary>
        /// Synchronous batch load of documents with their items.
        /// </summary>
        List<TDocument> GetDocumentsWithItems(
            IEnumerable<Guid> entityIds);

        /// <summary>
        /// Inserts or updates the document record; the next two methods write the document together
        /// with its items.
        /// </summary>
        Task InsertOrUpdateDocumentAsync(
            TDocument entity,
            CancellationToken token = default);

        Task UpdateDocumentWithItemsAsync(
            TDocument entity,
            CancellationToken token = default);

        Task InsertDocumentWithItemsAsync(
            TDocument entity,
            CancellationToken token = default);

        /// <summary>
        /// Fills in data that is computed after a document is loaded.
        /// </summary>
        Task ComputeAdditionalDataAfterLoadingAsync(
            TDocument document,
            CancellationToken token = default);

        /// <summary>
        /// quantityMultiplier defaults to 1, and unlike most methods here the cancellation token
        /// has no default and must be passed.
        /// </summary>
        Task<ItemTemplateQuantityCheckResult> CheckIfItemTemplatesHaveSufficientQuantity<TDocumentItem>(
            List<TDocumentItem> items,
            CancellationToken token,
            decimal quantityMultiplier = 1)
            where TDocumentItem : IDocumentItem;

        /// <summary>
        /// Asynchronous, unlike the delivery and document address setters that follow.
        /// </summary>
        Task SetBusinessPartnerIntoDocument(
            TDocument document,
            BusinessPartner businessPartner);

        void SetDeliveryAddress(
            TDocument document,
            DeliveryAddress deliveryAddress);

        void SetDocumentAddress(
            TDocument document,
            DocumentAddress documentAddress);

        /// <summary>
        /// Returns a handler meant for a using block, during which document checking is suppressed.
        /// </summary>
        UsingBlockExecutionHandler ExecuteWithDocumentCheckingSuppressed();

        // issued invoices

        List<IssuedInvoiceItem> GetIssuedInvoiceItemsRelatedToDocumentItem(
            Guid documentItemId);

        /// <summary>
        /// Computes summary rows for the documents that match the filter, wrapped in an operation
        /// result.
        /// </summary>
        Task<CommonOperationResult<List<SummaryResultModel>>> ComputeDocumentSummaryForFilter(
            DocumentAgendaFilterModel documentAgendaFilterModel,
            CancellationToken token = default);
    }
}
