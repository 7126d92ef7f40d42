/*
 * Binds the generic document item list fragment to the received invoice types, with the item list
 * child view model as the first type argument and an empty body.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceItemListChildFragment")]
public class ReceivedInvoiceItemListChildFragment : DocumentItemListFragment<ReceivedInvoiceItemListChildViewModel, Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, ReceivedInvoiceViewModel, Core.DataModels.NumericalSeries.ReceivedInvoiceNumericalSerie, Core.DataFactory.ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel>
{
}
