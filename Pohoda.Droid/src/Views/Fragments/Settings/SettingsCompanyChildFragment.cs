/*
 * Shows the company section of settings. Setup is ensured before base creation. The view inflates
 * a bound layout and makes links in the privacy policy text tappable. The privacy policy block
 * appears only for the Slovak locale and is hidden for every other locale. The view model
 * refreshes each time the fragment resumes.
 */
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Droid.Views.Fragments.Settings
{
    [Register("pohoda.droid.views.fragments.settings.SettingsCompanyChildFragment")]
    public class SettingsCompanyChildFragment
        : MvxFragment<SettingsCompanyChildViewModel>
    {
        #region Life cycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Ensures MvvmCross setup has run before base.OnCreate uses it for the view model.
            this.EnsureSetupInitialized();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // This bound view, not the base result, is what the fragment shows.
            var childFragmentView = this.BindingInflate(Resource.Layout.fragment_settings_company, null);

            var privacyPolicyLink = childFragmentView.FindViewById<TextView>(Resource.Id.privacyPolicyLink);
            // LinkMovementMethod makes link spans in the TextView respond to taps.
            privacyPolicyLink.MovementMethod = LinkMovementMethod.Instance;

            // For any locale other than Slovak, both the privacy policy layout and the link view
            // are removed from layout, not just made invisible.
            if (!ApplicationLocale.IsSlovak)
            {
                childFragmentView.FindViewById<View>(Resource.Id.privacyPolicyLayout).Visibility = ViewStates.Gone;
                childFragmentView.FindViewById<View>(Resource.Id.linkToPrivacyPolicy).Visibility = ViewStates.Gone;
            }

            return childFragmentView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The refresh is skipped if the view model has not been assigned yet.
            ViewModel?.Refresh();
        }
        #endregion
    }
}
