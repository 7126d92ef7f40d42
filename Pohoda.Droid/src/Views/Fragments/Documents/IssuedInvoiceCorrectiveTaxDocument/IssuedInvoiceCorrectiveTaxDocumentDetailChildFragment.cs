/*
 * Supplies the corrective tax document types to the generic accountable-document detail fragment
 * through aliases, so the class itself is an empty, registered closure of that base.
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
using IssuedInvoiceCorrectiveTaxDocumentDetailChildViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentDetailChildViewModel;
using IssuedInvoiceCorrectiveTaxDocumentDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentItemViewModel;
using IssuedInvoiceCorrectiveTaxDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceCorrectiveTaxDocumentFactory;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
  /// <summary>
  /// The aliases end in DocumentDocument because inside this namespace the bare name
  /// IssuedInvoiceCorrectiveTaxDocument binds to the namespace rather than to the data model. The
  /// arguments bind by position as document, item, detail view model, parent view model, series,
  /// factory, item view model. The Register string fixes the Java class name Android uses for this
  /// fragment, independent of the C# class name.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentDetailChildFragment")]
  public class IssuedInvoiceCorrectiveTaxDocumentDetailChildFragment : AccountableDocumentDetailChildFragmentBase<IssuedInvoiceCorrectiveTaxDocumentDocument, IssuedInvoiceCorrectiveTaxDocumentDocumentItem,IssuedInvoiceCorrectiveTaxDocumentDetailChildViewModel,IssuedInvoiceCorrectiveTaxDocumentDocumentViewModel,IssuedInvoiceCorrectiveTaxDocumentNumericalSerie,IssuedInvoiceCorrectiveTaxDocumentFactory,IssuedInvoiceCorrectiveTaxDocumentDocumentItemViewModel>
  {

  }
}
