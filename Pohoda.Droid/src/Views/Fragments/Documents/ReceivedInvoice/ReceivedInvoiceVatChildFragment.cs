/*
 * Binds the generic document VAT child fragment to the received-invoice document, item, VAT view
 * model, parent view model, series, factory and item view model, adding no members.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice
{
  /// <summary>
  /// The document is written as Core.DataModels.Documents.ReceivedInvoice because inside this
  /// namespace the bare name binds to the namespace.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceVatChildFragment")]
  public class ReceivedInvoiceVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceVatChildViewModel, ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel>
  {
  }
}
