/*
 * Android view for the item list tab of a document template. It builds its list like the other
 * list tabs. It then keeps the adapter's row menu in step with the parent template view model,
 * setting MenuEnabled from CanEditDocumentItemSignificantData. That value is read once when the
 * view is created and again whenever the parent reports a change of IsInEditMode. The parent
 * subscription is added in OnResume and removed in OnPause and OnDestroy, so it is live only while
 * the fragment is resumed.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Droid.Util;
using Pohoda.Droid.Widgets;
using System.ComponentModel;

namespace Pohoda.Droid.Views.DocumentTemplates.Fragments
{
    [global::Android.Runtime.Register("pohoda.droid.views.documenttemplates.fragments.DocumentTemplateItemListChildFragment")]
    public class DocumentTemplateItemListChildFragment : MvxFragment<DocumentTemplateItemListChildViewModel>
    {
        #region Variables

        private MvxRecyclerViewWithMenu recyclerView;
        private LinearLayoutManager layoutManager;
        #endregion
        #region OverridenMethods

        public override void OnCreate(Bundle savedInstanceState)
        {
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.fragment_document_template_item_list_child, null);
            recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.list_recycler);
            recyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));
            // The first check runs only when the layout binding has already attached a
            // menu-capable adapter and a parent view model exists; otherwise the adapter keeps its
            // starting menu state until the next edit-mode change.
            if (recyclerView.Adapter != null)
            {
                if (recyclerView.Adapter is MvxRecyclerViewAdapterWithMenu mvxRecyclerViewAdapterWithMenu && ViewModel?.Parent != null)
                {
                    CheckMenuEnabled(mvxRecyclerViewAdapterWithMenu);
                }
            }

            // Initialises the selling-price difference arrow image through the shared view helper.
            DroidViewUtil.UpdateSellingPriceViewArrow(view.FindViewById(Resource.Id.productPriceSellDifferenceDirectionImage), Resources, false);
            return view;
        }
        
        public override void OnPause()
        {
            // Pairs with the subscription in OnResume, so repeated pause and resume cycles never
            // leave the handler attached more than once.
            if (ViewModel?.Parent != null)
            {
                ViewModel.Parent.PropertyChanged -= ParentOnPropertyChanged;
            }

            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (ViewModel?.Parent != null)
            {
                ViewModel.Parent.PropertyChanged += ParentOnPropertyChanged;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Covers destruction that was not preceded by a pause; removing a handler that is not
            // attached does nothing.
            if (ViewModel?.Parent != null)
            {
                ViewModel.Parent.PropertyChanged -= ParentOnPropertyChanged;
            }
        }
        #endregion
        #region Disposable

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            System.GC.Collect();
        }
        #endregion
        #region Callbacks

        private void ParentOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the parent's IsInEditMode matters here;
            // CanEditDocumentItemSignificantData is then read fresh rather than taken from the
            // event.
            if (!e.PropertyName.Equals($"{nameof(DocumentTemplateViewModel.IsInEditMode)}"))
            {
                return;
            }

            // Stops when the recycler is gone, has no adapter, or its adapter is not the
            // menu-capable type.
            if (!(recyclerView?.Adapter is MvxRecyclerViewAdapterWithMenu adapter))
            {
                return;
            }

            adapter.MenuEnabled = ViewModel.Parent.CanEditDocumentItemSignificantData;
            // Rebinds the rows so the ones on screen pick up the new menu state.
            adapter.NotifyDataSetChanged();
        }
        #endregion
        #region PrivateMethods

        /// <summary>
        /// Same update as the edit-mode callback, used once at view creation; the caller must
        /// already have checked that ViewModel.Parent is not null.
        /// </summary>
        private void CheckMenuEnabled(MvxRecyclerViewAdapterWithMenu adapter)
        {
            adapter.MenuEnabled = ViewModel.Parent.CanEditDocumentItemSignificantData;
            adapter.NotifyDataSetChanged();
        }
        #endregion
    }
}
