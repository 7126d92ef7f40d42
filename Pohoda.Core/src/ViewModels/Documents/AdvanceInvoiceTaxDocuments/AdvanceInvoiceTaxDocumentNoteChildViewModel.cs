/*
 * Note section of an advance invoice tax document, using the base note behaviour unchanged.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentNoteChildViewModel : DocumentNoteChildViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel>
    {

    }
}
