/*
 * Binds the accountable document header child base to the received invoice types, in the same
 * order of type arguments as the detail child, adding no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceHeaderChildFragment")]
public class ReceivedInvoiceHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, ReceivedInvoiceHeaderChildViewModel, ReceivedInvoiceViewModel, Core.DataModels.NumericalSeries.ReceivedInvoiceNumericalSerie, Core.DataFactory.ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel>
{
}
