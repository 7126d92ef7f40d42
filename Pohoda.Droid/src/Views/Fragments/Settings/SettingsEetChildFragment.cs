/*
 * EET tab of the company settings screen, using the EET settings layout. After the view is
 * created, two text views get link movement so the links in their text respond to taps, and the
 * tab's view model is refreshed on every resume.
 */
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Droid.Views.Fragments.Settings
{
    [Register("pohoda.droid.views.fragments.settings.SettingsEetChildFragment")]
    public class SettingsEetChildFragment : EntityEditableChildTabFragmentBase<Company, EetSettingsChildViewModel, SettingsViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.fragment_settings_main_focused_eet;

        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            //nastaveni aktivnich odkazu
            view.FindViewById<TextView>(Resource.Id.v_link_codebook).MovementMethod = LinkMovementMethod.Instance;
            view.FindViewById<TextView>(Resource.Id.v_link_for_service_phone).MovementMethod = LinkMovementMethod.Instance;
        }

        public override void OnResume()
        {
            base.OnResume();

            ViewModel?.Refresh();
        }

        /// <summary>
        /// Sets the certificate alias directly on the view model and reloads its data. The load
        /// call is not awaited, so this method can return before the reload finishes.
        /// </summary>
        public void SetEetCertificateAliasUiTestBackdoor(string certificateAlias)
        {
            ViewModel.CertificateAlias = certificateAlias;
            ViewModel.OnDataLoadedAsync();
        }
    }
}
