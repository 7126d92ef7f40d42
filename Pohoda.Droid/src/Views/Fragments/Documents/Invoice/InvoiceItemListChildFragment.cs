/*
 * Provides the invoice item-list tab on top of the generic document item list fragment. Its one
 * addition is to dispose its view model when the fragment is destroyed.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Content.Res;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core.Converters;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Providers;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Droid.Converters;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using Velsara.Common.Extensions;
using RecyclerViewHolder = Velsara.Common.Controls.EditItemRecyclerListAdapter.RecyclerViewHolder;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice
{
    [Android.Runtime.Register("pohoda.droid.views.fragments.documents.invoice.InvoiceItemListChildFragment")]
    public class InvoiceItemListChildFragment : DocumentItemListFragment<InvoiceItemListChildViewModel,
        Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceViewModel, InvoiceNumericalSerie, InvoiceFactory,
        InvoiceItemViewModel>
    {
        public override void OnDestroy()
        {
            base.OnDestroy();
            // The view model is disposed only after the base teardown has finished. The
            // null-conditional skips this when no view model was ever attached.
            ViewModel?.Dispose();
        }
    }
}
