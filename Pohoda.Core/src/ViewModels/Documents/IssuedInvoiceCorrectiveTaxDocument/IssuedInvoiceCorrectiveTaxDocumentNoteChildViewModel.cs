/*
 * Note tab of the corrective tax document, reusing the generic note child view model with the
 * concrete document, item and parent types.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentNoteChildViewModel
        : DocumentNoteChildViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel>
    {
    }
}
