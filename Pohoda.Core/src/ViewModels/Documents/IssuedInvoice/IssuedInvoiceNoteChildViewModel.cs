/*
 * Binds the document note child view model to issued invoices, their items and their view model.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel>
    {

    }
}
