/*
 * Links advance invoices to issued invoices. Relations by source id come from
 * AdvanceInvoiceRepository, and relations by target id come from the base class's
 * IssuedInvoiceRepository. The link is recorded only on the issued invoice side:
 * UpdateInfoOfSourceDocuments sets HasRelationToAdvanceInvoice, while UpdateInfoOfTargetDocuments
 * runs its query but marks nothing.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.Documents;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class AdvanceInvoiceIntoIssuedInvoiceDocumentTransferService
        : AdvanceInvoiceIntoDocumentTransferServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        /// <summary>
        /// Cached on first access to the property below. The base class has no advance invoice
        /// repository to reuse.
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
                .LoadRelationsToIssuedInvoice(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            // Uses the repository that the base class resolves lazily and caches.
            return this.IssuedInvoiceRepository
                .LoadRelationsToAdvanceInvoice(targetDocumentIds);
        }

        protected override void SetHasRelationToTargetDocument(AdvanceInvoice advanceInvoice)
        {
            // no relation to issued invoice defined on advance invoice
        }

        protected override void SetHasRelationToSourceDocument(IssuedInvoice issuedInvoice)
        {
            issuedInvoice.HasRelationToAdvanceInvoice = true;
        }
    }
}
