using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using IssuedInvoiceCreditNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote
{
    /// <summary>
    /// Item view model for issued invoice credit note document
    /// </summary>
    public class IssuedInvoiceCreditNoteItemViewModel : DocumentItemViewModelBase<IssuedInvoiceCreditNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteFactory>
    {
    }
}
