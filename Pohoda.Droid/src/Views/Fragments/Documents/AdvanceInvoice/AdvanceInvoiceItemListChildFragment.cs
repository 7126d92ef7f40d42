/*
 * Shows the item list of an advance invoice by closing the generic document item list fragment
 * over advance-invoice types. It adds one lifecycle step: the bound view model is disposed when
 * the fragment is destroyed.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceItemListChildFragment")]
    public class AdvanceInvoiceItemListChildFragment : DocumentItemListFragment<AdvanceInvoiceItemListChildViewModel, Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceViewModel, Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie, Core.DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
        /// <summary>
        /// The base teardown runs first, and then the view model is disposed. The null-conditional
        /// call does nothing if no view model was attached.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            ViewModel?.Dispose();
        }
    }
}
