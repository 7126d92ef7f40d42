/*
 * Shows the sale settings screen. Setup is ensured before base creation. The view inflates a bound
 * layout, and for the Slovak locale three controls are hidden: the VAT type, the payment type and
 * the mobile condition checkbox. The company settings screen does the opposite, hiding its block
 * for every locale except Slovak.
 */
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Droid.Views.Fragments.Settings
{
    [Register("pohoda.droid.views.fragments.settings.SettingsSaleChildFragment")]
    public class SettingsSaleChildFragment
        : MvxFragment<SettingsSaleChildViewModel>
    {
        #region Life cycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Ensures MvvmCross setup is done before base.OnCreate creates or restores the view
            // model.
            this.EnsureSetupInitialized();

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var childFragmentView = this.BindingInflate(Resource.Layout.fragment_settings_sale, null);

            // Only the Slovak locale removes these three views from layout. Every other locale
            // shows them.
            if (ApplicationLocale.IsSlovak)
            {
                var vatTypeDefaultAgenda = childFragmentView.FindViewById<TextView>(Resource.Id.vatTypeLayout);
                var paymentTypeLayoutDefaultAgenda = childFragmentView.FindViewById<TextView>(Resource.Id.paymentTypeLayout);
                var mobileMinimalizeCondition = childFragmentView.FindViewById<TextView>(Resource.Id.checkBoxMobileMinimalizeCondition);

                vatTypeDefaultAgenda.Visibility = ViewStates.Gone;
                mobileMinimalizeCondition.Visibility = ViewStates.Gone;
                paymentTypeLayoutDefaultAgenda.Visibility = ViewStates.Gone;
            }

            return childFragmentView;
        }
        #endregion
    }
}
