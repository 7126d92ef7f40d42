/*
 * Binds the accountable document detail child base to the received invoice entity, item, detail
 * and parent view models, numerical series, factory and item view model; this base differs from
 * the one plain documents use.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceDetailChildFragment")]
public class ReceivedInvoiceDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, ReceivedInvoiceDetailChildViewModel, ReceivedInvoiceViewModel, Core.DataModels.NumericalSeries.ReceivedInvoiceNumericalSerie, Core.DataFactory.ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel>
{
}
