/*
 * Shows the email settings screen. MvvmCross setup is ensured before the base fragment is created.
 * The bound layout is then inflated as the whole view, with no extra view configuration. The view
 * model refreshes on every resume, so values changed elsewhere are reloaded when the screen comes
 * back.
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
    [Register("pohoda.droid.views.fragments.settings.SettingsEmailChildFragment")]
    public class SettingsEmailChildFragment
        : MvxFragment<SettingsEmailChildViewModel>
    {
        #region Life cycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Setup must be in place before base.OnCreate creates or restores the view model.
            this.EnsureSetupInitialized();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Passing no parent keeps the view unattached, and the host container adds it.
            var childFragmentView = this.BindingInflate(
                Resource.Layout.fragment_settings_email,
                null);

            return childFragmentView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // This is skipped while ViewModel is null.
            ViewModel?.Refresh();
        }

        #endregion
    }
}
