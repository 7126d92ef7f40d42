/*
 * Shows an editable delivery address form for a business partner inside the tabbed entity screen,
 * inflating the layout returned by GetLayoutId. InitUISpecific looks up each field view and, when
 * a view model is present, applies its edit mode through EnableUISpecific. EnableUISpecific uses
 * the fields that InitUISpecific assigns, so it can only run after that lookup. NotifyError moves
 * focus to the first text field reporting a validation error.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;
using Microsoft.Extensions.Logging;

namespace Pohoda.Droid.Views
{
    /// <summary>
    /// LaunchMode.Multiple creates a new instance on every launch. The listed configuration changes
    /// are handled by the activity itself instead of recreating it, so the looked-up fields survive
    /// rotation and keyboard changes. AdjustResize shrinks the window while the soft keyboard is
    /// shown.
    /// </summary>
    [Activity(
        LaunchMode = LaunchMode.Multiple,
        Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = SoftInput.AdjustResize)]

    public sealed class DeliveryAddressActivity : EntityTabbedActivity<DeliveryAddress, BusinessPartnerDeliveryAddressViewModel, DocumentAddressInitParameters>
    {
        #region Private members

        private MultiLineTextView BPCompany;
        private MultiLineTextView BPOddeleni;
        private MultiLineTextView BPName;
        private MultiLineTextView BPStreet;
        private MultiLineTextView BPZIP;
        private MultiLineTextView BPCity;
        private MultiLineTextView BPEmail;
        private MultiLineTextView BPPhone;
        private View BPCountry;
        private CheckBox defaultCheckbox;

        #endregion

        #region Protected methods

        /// <summary>
        /// Sets all ten input views to the same enabled state, including the country view and the
        /// default checkbox, so none stays editable while the others are locked.
        /// </summary>
        protected override void EnableUISpecific(bool isEnabled)
        {
            BPCompany.Enabled = isEnabled;
            BPOddeleni.Enabled = isEnabled;
            BPName.Enabled = isEnabled;
            BPStreet.Enabled = isEnabled;
            BPZIP.Enabled = isEnabled;
            BPCity.Enabled = isEnabled;
            BPCountry.Enabled = isEnabled;
            BPEmail.Enabled = isEnabled;
            BPPhone.Enabled = isEnabled;
            defaultCheckbox.Enabled = isEnabled;
        }

        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_business_partner_address;
        }

        protected override void InitUISpecific(Bundle bundle)
        {
            BPCompany = FindViewById<MultiLineTextView>(Resource.Id.accountingCompany);
            BPOddeleni = FindViewById<MultiLineTextView>(Resource.Id.accountingOddeleni);
            BPName = FindViewById<MultiLineTextView>(Resource.Id.accountingName);
            BPStreet = FindViewById<MultiLineTextView>(Resource.Id.accountingStreet);
            BPZIP = FindViewById<MultiLineTextView>(Resource.Id.accountingZip);
            BPCity = FindViewById<MultiLineTextView>(Resource.Id.accountingCity);
            BPCountry = FindViewById(Resource.Id.CountryCustomView);
            BPEmail = FindViewById<MultiLineTextView>(Resource.Id.accountingEmail);
            BPPhone = FindViewById<MultiLineTextView>(Resource.Id.accountingPhone);
            defaultCheckbox = FindViewById<CheckBox>(Resource.Id.activityEditEntityDefaultCheckbox);

            // The view model may still be null at this point, so the initial enabled state is
            // applied only when one exists.
            if (ViewModel != null)
            {
                EnableUISpecific(ViewModel.IsInEditMode);
            }
        }

        protected override void NotifyError()
        {
            // Checks the eight text fields in form order, company first and phone last, and picks
            // the first one whose Error is not null, empty or whitespace. If none has an error,
            // nothing is focused.
            var firstError = new MultiLineTextView[] { BPCompany, BPOddeleni, BPName, BPStreet, BPZIP, BPCity, BPEmail, BPPhone }.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Error));
            if (firstError != null)
                RunOnUiThread(() => firstError.RequestFocus());
        }

        #endregion
    }
}
