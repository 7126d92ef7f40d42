/*
 * Binds the generic liquidations fragment to received invoices. Next to the usual document types
 * it takes the ReceivedInvoiceLiquidation model and its liquidation view model, so this tab deals
 * with the invoice's liquidation records.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceLiquidationListChildFragment")]
public class ReceivedInvoiceLiquidationListChildFragment : DocumentLiquidationsFragment<ReceivedInvoiceLiquidationListChildViewModel, Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, Core.DataModels.Liquidations.ReceivedInvoiceLiquidation, ReceivedInvoiceViewModel, Core.DataModels.NumericalSeries.ReceivedInvoiceNumericalSerie, Core.DataFactory.ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel, ReceivedInvoiceLiquidationViewModel>
{
}
