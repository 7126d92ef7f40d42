/*
 * Links advance invoices to the advance invoice tax documents made from them. Source-side
 * relations come from AdvanceInvoiceRepository, and target-side ones from
 * AdvanceInvoiceTaxDocumentRepository. UpdateInfoOfTargetDocuments flags each advance invoice that
 * has a relation. The inherited UpdateInfoOfSourceDocuments still runs its query, but it changes
 * nothing, because the setter for the tax document side is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.Documents;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class AdvanceInvoiceIntoAdvanceInvoiceTaxDocumentTransferService
        : AdvanceInvoiceIntoDocumentTransferServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        /// <summary>
        /// Null until the property below first resolves the repository from the MvvmCross
        /// container. After that it is reused for the life of this service.
        /// </summary>
        private AdvanceInvoiceRepository advanceInvoiceRepository;

        protected AdvanceInvoiceRepository AdvanceInvoiceRepository
        {
            get =>
                this.advanceInvoiceRepository ??
                (this.advanceInvoiceRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceRepository>());
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds)
        {
            return this.AdvanceInvoiceRepository
                .LoadRelationsToAdvanceInvoiceTaxDocument(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            // Resolved anew from the container on each call, unlike the cached advance invoice
            // repository.
            return Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentRepository>()
                .LoadRelationsToAdvanceInvoice(targetDocumentIds);
        }

        /// <summary>
        /// Overrides the base version only in its filter. A relation counts when it has a
        /// TargetDocumentId, where the base requires a TargetDocumentItemId.
        /// </summary>
        public override void UpdateInfoOfTargetDocuments(List<AdvanceInvoice> sourceDocuments)
        {
            var relations = this.LoadDocumentIntoDocumentRelationInfosBySourceDocuments(sourceDocuments.Select(x => x.Guid)).ToList();
            if (!relations.Any())
                return;

            // Rows missing either id are dropped. Distinct keeps an advance invoice that several
            // tax documents point to from being looked up more than once.
            var sourceDocumentIdsWithRelation = relations
                .Where(v => v.TargetDocumentId != null && v.SourceDocumentId != null)
                .Select(x => x.SourceDocumentId)
                .Distinct();

            foreach (var sourceDocumentId in sourceDocumentIdsWithRelation)
            {
                // Ids returned by the repository that are not in the given list make Find return
                // null, and are skipped.
                var sourceDocument = sourceDocuments
                    .Find(x => x.Guid == sourceDocumentId);
                if (sourceDocument != null)
                    this.SetHasRelationToTargetDocument(sourceDocument);
            }
        }

        protected override void SetHasRelationToTargetDocument(AdvanceInvoice advanceInvoice)
        {
            advanceInvoice.HasRelationToAdvanceInvoiceTaxDocument = true;
        }

        protected override void SetHasRelationToSourceDocument(AdvanceInvoiceTaxDocument advanceInvoiceTaxDocument)
        {
            // no relation to advance invoice defined on advance invoice tax document
        }
    }
}
