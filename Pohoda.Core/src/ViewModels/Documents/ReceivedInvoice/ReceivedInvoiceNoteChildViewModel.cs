/*
 * The note section of a received invoice, entirely inherited from the generic document note base.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceViewModel>
    {
    }
}
