/*
 * Invoice item service whose only own logic decides which invoice items count toward item template
 * quantity.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    /// <summary>
    /// Service for work with <see cref="InvoiceItem" /> objects.
    /// </summary>
    public class InvoiceItemService : DocumentItemServiceBase<InvoiceItem, InvoiceItemRepository>
    {
        /// <inheritdoc />
        public override bool IsDocumentItemAffectingItemTemplateQuantity(InvoiceItem documentItem)
        {
            // Items that have an issue slip are excluded; all other invoice items affect the
            // quantity.
            return !documentItem.HasIssueSlip;
        }
    }
}
