/*
 * Shows a sale voucher's payments in a list tab. At view creation it sets up the recycler view.
 * When the adapter supports row menus and the parent view model exists, it enables those menus
 * only if the parent allows editing significant item data. It subscribes to the parent view
 * model's PropertyChanged on resume, and unsubscribes on pause and again on destroy.
 */
using System;
using System.ComponentModel;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher
{
    [Android.Runtime.Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherPaymentListChildFragment")]
    public class SaleVoucherPaymentListChildFragment : EntityEditableChildTabFragmentBase<Core.DataModels.Documents.SaleVoucher,
        SaleVoucherPaymentListChildViewModel, SaleVoucherViewModel, NavigationParentItemDetail>
    {
        private MvxRecyclerViewWithMenu recyclerView;
        private LinearLayoutManager layoutManager;

        protected override int LayoutId => Resource.Layout.sale_voucher_payment_detail_list_child_fragment_layout;

        protected override void AdditionalViewCreation(Android.Views.View view)
        {
            base.AdditionalViewCreation(view);

            recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.recyclerView);
            recyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            if (recyclerView.Adapter is MvxRecyclerViewAdapterWithMenu menuAdapter)
            {
                // Without a parent there is no edit permission to read, so the adapter's menu
                // state is left unchanged.
                if ( ViewModel?.Parent != null)
                {
                    SetMenuEnabled(menuAdapter);
                }
            }
        }

        public override void OnPause()
        {
            RemoveHandlers();

            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();

            AddHandlers();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            System.GC.Collect();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Repeats the unsubscribe from OnPause so that no subscription to the parent outlives
            // the fragment.
            RemoveHandlers();
        }

        private void SetMenuEnabled(MvxRecyclerViewAdapterWithMenu adapter)
        {
            adapter.MenuEnabled = ViewModel.Parent.CanEditDocumentItemSignificantData;
            // Rebinds all rows so each row's menu reflects the new MenuEnabled value.
            adapter.NotifyDataSetChanged();
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void AddHandlers()
        {
            // The null check skips the subscription when the view model or its parent is missing,
            // and RemoveHandlers checks in the same way.
            if (ViewModel?.Parent != null)
            {
                ViewModel.Parent.PropertyChanged += Parent_PropertyChanged;
            }
        }

        private void RemoveHandlers()
        {
            if (ViewModel?.Parent != null)
            {
                ViewModel.Parent.PropertyChanged -= Parent_PropertyChanged;
            }
        }
    }
}
