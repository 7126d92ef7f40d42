/*
 * Binds the note tab of an issued-invoice corrective tax document to the generic note fragment,
 * using NavigationParentItemDetail as the navigation parameter type. The class is internal and
 * empty, and the Register attribute alone gives Android its Java-side name.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentNoteChildFragment")]
    internal class IssuedInvoiceCorrectiveTaxDocumentNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentNoteChildViewModel, IssuedInvoiceCorrectiveTaxDocumentViewModel, NavigationParentItemDetail>
    {
    }
}
