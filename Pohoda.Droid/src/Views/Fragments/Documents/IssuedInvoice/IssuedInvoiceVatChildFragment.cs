/*
 * Binds the generic document VAT child fragment to the issued-invoice document, item, VAT view
 * model, parent view model, series, factory and item view model; the class body adds nothing.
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
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceVatChildFragment")]
  public class IssuedInvoiceVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceVatChildViewModel, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel>
  {
  }
}
