/*
 * Supplies the issued-invoice document, item, detail view model, parent view model, series,
 * factory and item view model to the generic accountable-document detail fragment, adding no
 * members.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// The document type is written as Core.DataModels.Documents.IssuedInvoice because inside this
  /// namespace the bare name IssuedInvoice binds to the namespace itself.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceDetailChildFragment")]
  public class IssuedInvoiceDetailChildFragment: AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceDetailChildViewModel, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel>
  {
  }
}
