using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Item view model for issued invoice debit note
    /// </summary>
    public class IssuedInvoiceDebitNoteItemViewModel : DocumentItemViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteFactory>
    {
    }
}
