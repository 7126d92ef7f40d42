/*
 * Binds the note tab of an advance-invoice tax document to the generic note fragment, using
 * NavigationParentItemDetail as the navigation parameter type. There are no members of its own.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentNoteChildFragment")]
    public class AdvanceInvoiceTaxDocumentNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentNoteChildViewModel, AdvanceInvoiceTaxDocumentViewModel, NavigationParentItemDetail>
    {
    }
}
