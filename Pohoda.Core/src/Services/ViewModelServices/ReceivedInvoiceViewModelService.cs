/*
 * Binds the shared document service to received invoices and their items, adding nothing.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class ReceivedInvoiceViewModelService : DocumentViewModelServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
    {
    }
}
