
/*
 * Binds the generic document note child to invoices, passing its invoice view model parent
 * straight to the base.
 */
namespace Pohoda.Core.ViewModels.Documents.Invoice
{
    public class InvoiceNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.Invoice, DataModels.DocumentItems.InvoiceItem, InvoiceViewModel>
    {
        public InvoiceNoteChildViewModel(InvoiceViewModel parent) : base(parent)
        {
        }

    }
}
