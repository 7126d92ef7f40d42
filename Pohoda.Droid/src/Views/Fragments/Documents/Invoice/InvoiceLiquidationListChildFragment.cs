/*
 * Liquidation list tab of an invoice. It binds the invoice data, item, liquidation, series,
 * factory and view model types to the shared document liquidations fragment, which holds all the
 * behaviour.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.Invoice;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice;

/// <summary>
/// Registers a fixed Java class name so Android can find and recreate this fragment by name.
/// </summary>
[Register("pohoda.droid.views.fragments.documents.invoice.InvoiceLiquidationListChildFragment")]
public class InvoiceLiquidationListChildFragment
    : DocumentLiquidationsFragment<InvoiceLiquidationListChildViewModel, Core.DataModels.Documents.Invoice,
        InvoiceItem, InvoiceLiquidation, InvoiceViewModel, InvoiceNumericalSerie, InvoiceFactory,
        InvoiceItemViewModel, InvoiceLiquidationViewModel>
{
}
