/*
 * Supplies the advance-invoice tax document types to the accountable-document detail fragment
 * base, which does all binding and rendering of the detail tab. The Register attribute fixes the
 * Java-side class name, so renaming the C# class does not change the name Android sees.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentDetailChildFragment")]
    public class AdvanceInvoiceTaxDocumentDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.AdvanceInvoiceTaxDocument, Core.DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentDetailChildViewModel, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, Core.DataFactory.AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
    }
}
