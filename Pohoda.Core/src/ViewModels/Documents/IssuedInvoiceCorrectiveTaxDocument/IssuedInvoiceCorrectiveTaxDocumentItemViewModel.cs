/*
 * Binds the generic document item view model to the corrective tax document, its item type and its
 * factory, adding nothing of its own.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemViewModel
        : DocumentItemViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentFactory>
    {
    }
}
