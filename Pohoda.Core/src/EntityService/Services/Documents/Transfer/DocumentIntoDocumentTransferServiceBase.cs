/*
 * Base for services that record which documents were transferred into which, for one source type
 * and one target type. Subclasses supply two repository queries, one keyed by source ids and one
 * by target ids. They also supply two setters that set a flag on a source or a target document.
 * UpdateInfoOfTargetDocuments loads relations for a batch of sources and flags the matching ones.
 * UpdateInfoOfSourceDocuments does the same from the target side. Neither method clears a flag
 * itself. Three repositories are resolved lazily and shared with subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    /// <summary>
    /// Service for transferring from document to document
    /// </summary>
    /// <typeparam name="TSourceDocument">Document to be transferred from</typeparam>
    /// <typeparam name="TSourceDocumentItem">Document item to be transferred from</typeparam>
    /// <typeparam name="TTargetDocument">Document to be transferred to</typeparam>
    /// <typeparam name="TTargetDocumentItem">Document item to be transferred to</typeparam>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class
        DocumentIntoDocumentTransferServiceBase<TSourceDocument, TSourceDocumentItem, TTargetDocument,
            TTargetDocumentItem> :
            IDocumentIntoDocumentTransferService<TSourceDocument, TSourceDocumentItem, TTargetDocument,
                TTargetDocumentItem>
        where TSourceDocument : Document<TSourceDocumentItem>, new()
        where TSourceDocumentItem : DocumentItem, new()
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Backing fields for the lazily resolved repository properties below; each stays null
        /// until its property is first read.
        /// </summary>
        private ReceivedOrderRepository receivedOrderRepository;
        private IssueSlipRepository issueSlipRepository;
        private IssuedInvoiceRepository issuedInvoiceRepository;
        public abstract IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds);

        public abstract IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds);

        /// <summary>
        /// Virtual so a subclass can change which relation rows count, while keeping the same load,
        /// filter and flag steps.
        /// </summary>
        public virtual void UpdateInfoOfTargetDocuments(List<TSourceDocument> sourceDocuments)
        {
            var relations = this.LoadDocumentIntoDocumentRelationInfosBySourceDocuments(sourceDocuments.Select(x => x.Guid))
                .ToList();
            if (!relations.Any())
                return;

            // A row counts only when it names both a target item and a source. For example, rows
            // (S1, item A), (S1, item B) and (S2, no item) yield just S1, looked up once.
            var sourceDocumentIdsWithRelation = relations
                .Where(v => v.TargetDocumentItemId != null && v.SourceDocumentId != null)
                .Select(x => x.SourceDocumentId)
                .Distinct();

            foreach (var sourceDocumentId in sourceDocumentIdsWithRelation)
            {
                // Find is a linear scan of the passed list, so this loop costs related ids times
                // documents.
                var sourceDocument = sourceDocuments
                    .Find(x => x.Guid == sourceDocumentId);
                if (sourceDocument != null)
                    this.SetHasRelationToTargetDocument(sourceDocument);
            }
        }

        /// <summary>
        /// Mirror image of UpdateInfoOfTargetDocuments. It is not virtual, so subclasses shape it
        /// only through the loader and setter they implement.
        /// </summary>
        public void UpdateInfoOfSourceDocuments(List<TTargetDocument> targetDocuments)
        {
            var relations = this.LoadDocumentIntoDocumentRelationInfosByTargetDocuments(targetDocuments.Select(x => x.Guid))
                .ToList();
            if (!relations.Any())
                return;

            // Here a row counts when it names a source item and a target document. Distinct flags
            // each target once, even when it draws on several sources.
            var targetDocumentIdsWithRelation = relations
                .Where(v => v.SourceDocumentItemId != null && v.TargetDocumentId != null)
                .Select(x => x.TargetDocumentId)
                .Distinct();

            foreach (var targetDocumentId in targetDocumentIdsWithRelation)
            {
                var targetDocument = targetDocuments
                    .Find(x => x.Guid == targetDocumentId);
                if (targetDocument != null)
                    this.SetHasRelationToSourceDocument(targetDocument);
            }
        }

        /// <summary>
        /// Resolved from the MvvmCross container on first read and cached per service instance. A
        /// subclass that never reads it never resolves it.
        /// </summary>
        protected ReceivedOrderRepository ReceivedOrderRepository
        {
            get =>
                this.receivedOrderRepository ??
                (this.receivedOrderRepository = Mvx.IoCProvider.Resolve<ReceivedOrderRepository>());
        }

        protected IssueSlipRepository IssueSlipRepository
        {
            get =>
                this.issueSlipRepository ??
                (this.issueSlipRepository = Mvx.IoCProvider.Resolve<IssueSlipRepository>());
        }

        protected IssuedInvoiceRepository IssuedInvoiceRepository
        {
            get =>
                this.issuedInvoiceRepository ??
                (this.issuedInvoiceRepository = Mvx.IoCProvider.Resolve<IssuedInvoiceRepository>());
        }

        /// <summary>
        /// Called once per source document that has a qualifying relation. An implementation may be
        /// empty when the source type has no such flag.
        /// </summary>
        protected abstract void SetHasRelationToTargetDocument(TSourceDocument sourceDocument);

        protected abstract void SetHasRelationToSourceDocument(TTargetDocument targetDocument);

      
    }

   
}
