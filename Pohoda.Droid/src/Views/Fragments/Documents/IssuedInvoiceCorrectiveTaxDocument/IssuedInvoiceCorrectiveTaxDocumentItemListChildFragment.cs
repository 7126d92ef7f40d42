/*
 * Shows the items of an issued-invoice corrective tax document through the generic document item
 * list fragment. The seven type arguments select the item list child view model, the document and
 * item models, the parent view model, the numerical series, the factory and the item view model.
 * No members are added.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentItemListChildFragment")]
    public class IssuedInvoiceCorrectiveTaxDocumentItemListChildFragment : DocumentItemListFragment<IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModel, Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel>
    {
    }
}
