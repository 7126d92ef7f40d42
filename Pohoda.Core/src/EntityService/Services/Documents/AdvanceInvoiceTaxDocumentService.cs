/*
 * Serves advance invoice tax documents. A grid load first runs the base filter, then passes the
 * loaded list to the transfer service that moves advance invoices into tax documents. Three
 * queries look up non-deleted tax documents by the advance invoice they belong to. A separate
 * check decides whether the agenda is available, using feature support, the company's payer type
 * and, for non-payers, whether any tax document is stored. Repositories come from the MvvmCross
 * IoC container, and the item repository is resolved lazily.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents.Transfer;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class AdvanceInvoiceTaxDocumentService : DocumentServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentRepository, AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
        /// <summary>
        /// Resolved once in the constructor, but the queries below go through the inherited
        /// Repository rather than this property.
        /// </summary>
        protected AdvanceInvoiceTaxDocumentRepository AdvanceInvoiceTaxDocumentRepository { get; private set; }
        private AdvanceInvoiceTaxDocumentItemRepository advanceInvoiceTaxDocumentItemRepository;
        /// <summary>
        /// Lazy resolution: the first read resolves the repository from the container and caches it
        /// in the field, and later reads reuse it.
        /// </summary>
        private AdvanceInvoiceTaxDocumentItemRepository AdvanceInvoiceTaxDocumentItemRepository => advanceInvoiceTaxDocumentItemRepository ?? (advanceInvoiceTaxDocumentItemRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentItemRepository>());

        public override bool IsDocumentAffectingItemTemplateQuantity => false;

        public AdvanceInvoiceTaxDocumentService()
        {
            AdvanceInvoiceTaxDocumentRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentRepository>();
        }

        protected override List<AdvanceInvoiceTaxDocument> LoadGridData(
            AdvanceInvoiceTaxDocumentAgendaFilterModel advanceInvoiceTaxDocumentAgendaFilterModel)
        {
            // The base load applies the filter first. The related-document info is then updated on
            // that same list before it is returned, so callers get it already set.
            var advanceInvoiceTaxDocuments = base.LoadGridData(advanceInvoiceTaxDocumentAgendaFilterModel);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(advanceInvoiceTaxDocuments);
            return advanceInvoiceTaxDocuments;
        }

        public Task<AdvanceInvoiceTaxDocument> GetAdvanceInvoiceTaxDocumentByAdvanceInvoiceGuidAsync(Guid advanceInvoiceGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // Returns the first non-deleted match, or null when none exists. The query sets no
                // order, so if several tax documents point to one advance invoice, which one comes
                // back is not fixed.
                return Repository
                    .GetQuery()
                    .Where(x => x.AdvanceInvoiceGuid == advanceInvoiceGuid)
                    .WhereNotDeleted()
                    .FirstOrDefault();
            }, token);
        }

        public Task<bool> ExistsAdvanceInvoiceTaxDocumentForAdvanceInvoiceAsync(
            Guid advanceInvoiceGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // Any stops at the first non-deleted match and yields false for an advance invoice
                // guid with no tax document.
                return Repository
                    .GetQuery()
                    .WhereNotDeleted()
                    .Any(x => x.AdvanceInvoiceGuid == advanceInvoiceGuid);
            }, token);
        }

        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<AdvanceInvoiceTaxDocument> advanceInvoiceTaxDocuments)
        {
            // Resolved on every grid load rather than kept in a field.
            var advanceInvoiceToAdvanceInvoiceTaxDocumentTransferService = Mvx.IoCProvider
                .Resolve<IDocumentIntoDocumentTransferService<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>>();

            // Nothing is returned, so the transfer service must do its update on the passed tax
            // documents themselves.
            advanceInvoiceToAdvanceInvoiceTaxDocumentTransferService.UpdateInfoOfSourceDocuments(advanceInvoiceTaxDocuments);
        }

        /// <summary>
        /// Always enabled for VAT payer, otherwise when any advance invoice tax document exists.
        /// </summary>
        public bool IsAdvanceInvoiceTaxDocumentEnabled()
        {
            // The feature check comes first, so an unsupported feature yields false even for a VAT
            // payer.
            if (!AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
            {
                return false;
            }

            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                return true;
            }

            // Non-payers reach this point, and the agenda is enabled only when the repository
            // reports that some tax document exists.
            var advanceInvoiceTaxDocumentRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentRepository>();
            return advanceInvoiceTaxDocumentRepository.ExistsAnyEntity();
        }

        public Task<bool> ExistsAdvanceInvoiceTaxDocumentForAdvanceInvoiceIdsAsync(List<Guid> advanceInvoiceIds, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // Count above zero gives the same answer as Any. An empty id list yields false.
                // For example, with ids a and b where only b has a non-deleted tax document, the
                // count is 1 and the result is true.
                return Repository
                    .GetQuery()
                    .WhereNotDeleted()
                    .Count(x => advanceInvoiceIds.Contains(x.AdvanceInvoiceGuid)) > 0;

            }, token);

        }
    }
}
