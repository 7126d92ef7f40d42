/*
 * Android view for the business-partner list tab of a document template. It inflates its layout
 * through MvvmCross binding, with the view model supplied by the generic fragment base. It then
 * sets up the recycler inside as a linear list with a divider drawn between rows.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.DocumentTemplates.Fragments
{
    [global::Android.Runtime.Register("pohoda.droid.views.documenttemplates.fragments.DocumentTemplateBusinessPartnerListChildFragment")]
    public class DocumentTemplateBusinessPartnerListChildFragment : MvxFragment<DocumentTemplateBusinessPartnerListChildViewModel>
    {
        #region Variables

        private MvxRecyclerViewWithMenu recyclerView;
        private LinearLayoutManager layoutManager;
        #endregion
        #region OverridenMethods

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Makes sure MvvmCross setup has run before the base OnCreate, which relies on it.
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container,savedInstanceState);
            // The view returned by base.OnCreateView is discarded; this bound inflation with a
            // null parent is the view the fragment actually returns and shows.
            var view = this.BindingInflate(Resource.Layout.fragment_document_template_business_partner_list_child, null);
            recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.list_recycler);
            // Tells the RecyclerView that adapter changes do not alter its own size, so it can
            // skip relayout of itself.
            recyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));
            return view;
        }
        #endregion
    }
}
