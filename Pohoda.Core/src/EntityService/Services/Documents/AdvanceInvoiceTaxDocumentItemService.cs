/*
 * Item service for advance invoice tax documents; all behaviour comes from the base class.
 */
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class AdvanceInvoiceTaxDocumentItemService : DocumentItemServiceBase<AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentItemRepository>
    {
    }
}
