/*
 * Binds the payment child base for documents with liquidations to the received invoice types,
 * passing the payment child view model last in the type arguments.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoicePaymentChildFragment")]
public class ReceivedInvoicePaymentChildFragment : DocumentWithLiquidationPaymentChildFragmentBase<Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, ReceivedInvoiceViewModel, Core.DataModels.NumericalSeries.ReceivedInvoiceNumericalSerie, Core.DataFactory.ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel, ReceivedInvoicePaymentChildViewModel>
{
}
