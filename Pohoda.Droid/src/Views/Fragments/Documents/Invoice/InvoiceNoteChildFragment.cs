/*
 * Note tab of an invoice document. It only binds the invoice data and note view model types to the
 * shared note fragment.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.Invoice;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice;

[Register("pohoda.droid.views.fragments.documents.invoice.InvoiceNoteChildFragment")]
public class InvoiceNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.Invoice,
    InvoiceNoteChildViewModel, InvoiceViewModel>
{
}
