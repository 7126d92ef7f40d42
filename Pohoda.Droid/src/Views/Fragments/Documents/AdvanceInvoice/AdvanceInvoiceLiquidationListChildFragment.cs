/*
 * Lists the liquidation records of an advance invoice through the generic document liquidations
 * fragment. Besides the usual document, item, series and factory types, the type arguments add the
 * liquidation model and its view model. The class has no members of its own.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceLiquidationListChildFragment")]
    public class AdvanceInvoiceLiquidationListChildFragment : DocumentLiquidationsFragment<AdvanceInvoiceLiquidationListChildViewModel, Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceViewModel, Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie, Core.DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel, AdvanceInvoiceLiquidationViewModel>
    {
    }
}
