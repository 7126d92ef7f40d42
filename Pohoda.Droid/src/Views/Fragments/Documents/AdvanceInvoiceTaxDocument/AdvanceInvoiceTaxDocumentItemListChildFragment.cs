/*
 * Shows the items of an advance-invoice tax document through the generic document item list
 * fragment. The type arguments pair the item list child view model with the document, item,
 * series, factory and item view model types. The class declares no overrides.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentItemListChildFragment")]
    public class AdvanceInvoiceTaxDocumentItemListChildFragment : DocumentItemListFragment<AdvanceInvoiceTaxDocumentItemListChildViewModel, Core.DataModels.Documents.AdvanceInvoiceTaxDocument, Core.DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
    }
}
