/*
 * Shows the payment type list in settings. Setup is ensured before base creation. The view
 * inflates a bound layout whose recycler view gets fixed size, dividers between rows and a
 * vertical linear layout manager. The view model is refreshed on each resume, so the list reloads
 * whenever the fragment returns to the foreground.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.ViewModels.Settings;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Settings
{
    [Register("pohoda.droid.views.fragments.settings.SettingsPaymentTypeListChildFragment")]
    public class SettingsPaymentTypeListChildFragment
        : MvxFragment<SettingsPaymentTypeListChildViewModel>
    {
        #region Life cycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            // MvvmCross setup has to run before base.OnCreate handles the view model.
            this.EnsureSetupInitialized();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var childFragmentView = this.BindingInflate(
                Resource.Layout.fragment_settings_payment_type_list,
                null);

            // The layout must contain contentRecyclerView, or the following setup throws on null.
            var recyclerView = childFragmentView.FindViewById<MvxRecyclerViewWithMenu>(
                Resource.Id.contentRecyclerView);
            // With a fixed size, item changes do not cause the RecyclerView to re-measure itself.
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Context));

            var recyclerLayoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(recyclerLayoutManager);

            return childFragmentView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // This runs each time the fragment resumes and is skipped if ViewModel is null.
            ViewModel?.Refresh();
        }

        #endregion
    }
}
