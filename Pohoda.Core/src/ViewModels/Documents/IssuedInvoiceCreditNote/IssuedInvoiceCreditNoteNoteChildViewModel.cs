using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Note view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteNoteChildViewModel : DocumentNoteChildViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteViewModel>
    {
    }
}
