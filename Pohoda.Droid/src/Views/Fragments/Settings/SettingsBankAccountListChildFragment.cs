/*
 * Shows the bank account list in settings. Creating the fragment makes sure MvvmCross setup has
 * run before the base fragment starts. Creating the view inflates a bound layout and configures
 * its recycler view with fixed size, dividers and a vertical linear layout manager. The view model
 * is refreshed on every resume, so returning to the screen reloads the list.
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
    [Register("pohoda.droid.views.fragments.settings.SettingsBankAccountListChildFragment")]
    public class SettingsBankAccountListChildFragment
        : MvxFragment<SettingsBankAccountListChildViewModel>
    {
        #region Life cycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            // This must come before base.OnCreate so the MvvmCross setup is in place when the base
            // class creates or restores the view model.
            this.EnsureSetupInitialized();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The base result is ignored. BindingInflate with no parent builds the view bound to
            // this fragment's view model.
            var childFragmentView = this.BindingInflate(
                Resource.Layout.fragment_settings_bank_account_list,
                null);

            var recyclerView = childFragmentView.FindViewById<MvxRecyclerViewWithMenu>(
                Resource.Id.contentRecyclerView);
            // Fixed size tells the RecyclerView that item changes do not resize it, so it can skip
            // re-measuring itself.
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Context));

            // The default orientation is vertical, giving one row per account.
            var recyclerLayoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(recyclerLayoutManager);

            return childFragmentView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume. If the view model is not set yet, no refresh happens.
            ViewModel?.Refresh();
        }

        #endregion
    }
}
