/*
 * Answers item questions for issued invoices. Items with an issue slip do not affect template
 * quantity, and a check tells whether any non-deleted issued invoice has items linked to given
 * advance invoices.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceItemService : DocumentItemServiceBase<IssuedInvoiceItem, IssuedInvoiceItemRepository>
    {
        private IssuedInvoiceRepository issuedInvoiceRepository;
        /// <summary>
        /// Resolved from the MvvmCross container on first access, then reused from the field.
        /// </summary>
        public IssuedInvoiceRepository IssuedInvoiceRepository => issuedInvoiceRepository ?? (issuedInvoiceRepository = MvvmCross.Mvx.IoCProvider.Resolve<IssuedInvoiceRepository>());

        public override bool IsDocumentItemAffectingItemTemplateQuantity(IssuedInvoiceItem issuedInvoiceItem)
        {
            return !issuedInvoiceItem.HasIssueSlip;
        }

        public Task<bool> ExistsSomeIssuedInvoiceWithRelationToAdvanceInvoiceIdsAsync(List<Guid> advanceInvoiceIds, CancellationToken token = default)
        {
            return ExecuteAsync(() => ExistsSomeIssuedInvoiceWithRelationToAdvanceInvoiceIds(advanceInvoiceIds), token);
        }

        private bool ExistsSomeIssuedInvoiceWithRelationToAdvanceInvoiceIds(IEnumerable<Guid> advanceInvoiceIds)
        {
            // The IDs are cast to Guid? so that the list matches the item's AdvanceInvoiceGuid in
            // Contains.
            var advanceInvoiceNullableIds = advanceInvoiceIds.Select(advanceInvoice => (Guid?)advanceInvoice).ToList();

            // Stays a deferred query of the MasterGuid values of items referencing any given
            // advance invoice. An empty ID list matches no items.
            var relatedCustomerInvoices = Repository.GetQuery()
                .Where(x => advanceInvoiceNullableIds.Contains(x.AdvanceInvoiceGuid))
                .Select(s => s.MasterGuid);

            return IssuedInvoiceRepository.IsSomeInvoicesNotDeleted(relatedCustomerInvoices);
        }
    }
}
