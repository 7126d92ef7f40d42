/*
 * Supplies the corrective tax document types to the generic accountable-document header fragment
 * through aliases; the class declares nothing and inherits all behaviour.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceCorrectiveTaxDocumentNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceCorrectiveTaxDocumentNumericalSerie;
using IssuedInvoiceCorrectiveTaxDocumentDocument=Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using IssuedInvoiceCorrectiveTaxDocumentDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem;
using IssuedInvoiceCorrectiveTaxDocumentDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentViewModel;
using IssuedInvoiceCorrectiveTaxDocumentHeaderChildViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentHeaderChildViewModel;
using IssuedInvoiceCorrectiveTaxDocumentDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentItemViewModel;
using IssuedInvoiceCorrectiveTaxDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceCorrectiveTaxDocumentFactory;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
  /// <summary>
  /// It uses the same parent view model, series, factory and item view model aliases as the sibling
  /// detail fragment, and swaps in the header child view model as the third argument. The doubled
  /// Document in the alias names keeps them from resolving to the namespace
  /// IssuedInvoiceCorrectiveTaxDocument, which the bare type name would bind to here. The
  /// registered lowercase Java name stays fixed even if the C# name changes.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentHeaderChildFragment")]
  public class
    IssuedInvoiceCorrectiveTaxDocumentHeaderChildFragment : AccountableDocumentHeaderChildFragment<IssuedInvoiceCorrectiveTaxDocumentDocument, IssuedInvoiceCorrectiveTaxDocumentDocumentItem, IssuedInvoiceCorrectiveTaxDocumentHeaderChildViewModel,IssuedInvoiceCorrectiveTaxDocumentDocumentViewModel,IssuedInvoiceCorrectiveTaxDocumentNumericalSerie,IssuedInvoiceCorrectiveTaxDocumentFactory,IssuedInvoiceCorrectiveTaxDocumentDocumentItemViewModel>
  {

  }
}
