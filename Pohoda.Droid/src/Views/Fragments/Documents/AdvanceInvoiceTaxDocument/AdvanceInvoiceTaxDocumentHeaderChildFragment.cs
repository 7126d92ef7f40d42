/*
 * Closes the accountable-document header fragment base over advance-invoice tax document types, so
 * the header tab comes entirely from the base. The Register name is what Android uses to find this
 * class, independent of its C# namespace.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentHeaderChildFragment")]
    public class AdvanceInvoiceTaxDocumentHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.AdvanceInvoiceTaxDocument, Core.DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentHeaderChildViewModel, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
    }
}
