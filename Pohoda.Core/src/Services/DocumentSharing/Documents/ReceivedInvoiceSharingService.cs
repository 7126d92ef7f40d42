/*
 * Shares received invoices with the default sharing behavior unchanged.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class ReceivedInvoiceSharingService : DocumentSharingServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
{
}
