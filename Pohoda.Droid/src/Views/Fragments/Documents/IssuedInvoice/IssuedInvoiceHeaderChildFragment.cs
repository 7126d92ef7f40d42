/*
 * Fixes the generic accountable-document header fragment to the issued-invoice types, naming each
 * type argument through an alias declared above. The body is empty, so all behaviour comes from
 * the base.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceDocument = Pohoda.Core.DataModels.Documents.IssuedInvoice;
using IssuedInvoiceDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem;
using IssuedInvoiceHeaderChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceHeaderChildViewModel;
using IssuedInvoiceViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel;
using IssuedInvoiceDocumentNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceNumericalSerie;
using IssuedInvoiceDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceFactory;
using IssuedInvoiceItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceItemViewModel;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// The seven arguments bind by position in the same order as the sibling detail fragment:
  /// document, item, header view model, parent view model, series, factory, item view model. The
  /// IssuedInvoiceDocument alias avoids the bare name IssuedInvoice, which here binds to this
  /// namespace.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceHeaderChildFragment")]
  public class IssuedInvoiceHeaderChildFragment: AccountableDocumentHeaderChildFragment<IssuedInvoiceDocument, IssuedInvoiceDocumentItem,IssuedInvoiceHeaderChildViewModel,IssuedInvoiceViewModel, IssuedInvoiceDocumentNumericalSerie, IssuedInvoiceDocumentFactory, IssuedInvoiceItemViewModel>
  {

  }
}
