/*
 * Item service for received invoices with no members beyond those of DocumentItemServiceBase.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceivedInvoiceItemService : DocumentItemServiceBase<ReceivedInvoiceItem, ReceivedInvoiceItemRepository>
    {
    }
}
