using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceDebitNoteDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote
{
    /// <summary>
    /// Note view model for issued invoice debit note document
    /// </summary>
    public class IssuedInvoiceDebitNoteNoteChildViewModel : DocumentNoteChildViewModelBase<IssuedInvoiceDebitNoteDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteViewModel>
    {

    }
}
