/*
 * Drives the multi-step sign-in screen, a view flipper whose visible page is kept equal to the
 * view model's LoginStep. OnCreate sets up the layout, clickable link texts and input fields,
 * syncs the flipper, and starts App Center analytics and crash reporting when a secret is
 * available. Between OnResume and OnPause the activity listens to the view model: it re-syncs the
 * flipper on LoginStep changes, focuses the first failing field on Errors changes, and gives the
 * view model a keyboard-hiding action.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Logging.AppCenter;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Views
{
    /// <summary>
    /// The listed configuration changes are handled by the running activity, so Android does not
    /// recreate it and OnCreate is not repeated on rotation or keyboard changes.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.SingleTop, ClearTaskOnLaunch = true, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoginActivity : AppCompatActivityBase<LoginViewModel>
    {
        private BindableViewFlipper flipper;
        private TextInputEditText loginEditText;
        private TextInputEditText passwordEditText;
        private TextInputEditText customApiUrlEditText;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_login);

            // LinkMovementMethod makes links inside these two texts respond to taps.
            FindViewById<TextView>(Resource.Id.signInMphTextView).MovementMethod = LinkMovementMethod.Instance;
            FindViewById<TextView>(Resource.Id.loginStep0LicenseTextView).MovementMethod = LinkMovementMethod.Instance;

            flipper = FindViewById<BindableViewFlipper>(Resource.Id.viewFlipper);
            loginEditText = FindViewById<TextInputEditText>(Resource.Id.loginEditText);
            passwordEditText = FindViewById<TextInputEditText>(Resource.Id.passwordEditText);
            customApiUrlEditText = FindViewById<TextInputEditText>(Resource.Id.customApiUrlEditText);

            FlipFlop();
            InitializeLogging(AppInfo.Instance);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The subscription is made here and removed in OnPause, so the handler is attached
            // only while the screen is in the foreground and is never attached twice. FlipFlop
            // then catches any step change made while paused.
            ViewModel.PropertyChanged += HandleFlipper;
            ((ViewModelBase<LoginViewModelInitParameters>)ViewModel).HideKeyboardAction = HideKeyboard;
            FlipFlop();
        }

        private void HideKeyboard()
        {
            ActionHelper.HideKeyboardFrom(this);
        }

        protected override void OnPause()
        {
            // Undoes exactly what OnResume set up, before the base pause runs.
            ViewModel.PropertyChanged -= HandleFlipper;
            ((ViewModelBase<LoginViewModelInitParameters>)ViewModel).HideKeyboardAction = null;
            base.OnPause();
        }

        private void InitializeLogging(AppInfo appInfo)
        {
            InitializeAppCenterLogging(appInfo);
        }

        private void InitializeAppCenterLogging(AppInfo appInfo)
        {
            var appSecretProvider = Mvx.IoCProvider.Resolve<AppCenterAppSecretProvider>();
            var appCenterSecret = appSecretProvider.GeAppSecret(appInfo);

            // Without a secret App Center is not started, and the login screen works without it.
            if (appCenterSecret == null)
                return;

            AppCenter.Start(appCenterSecret, typeof(Analytics), typeof(Crashes));
        }

        private void HandleFlipper(object sender, PropertyChangedEventArgs e)
        {
            // Errors and LoginStep are checked independently, so a single notification can trigger
            // only one of the two branches.
            if (e.PropertyName.Equals(nameof(ViewModel.Errors)))
                SetFocusIfErrorRaised();

            if (!e.PropertyName.Equals(nameof(ViewModel.LoginStep)))
                return;

            FlipFlop();
        }

        /// <summary>
        /// Moves the flipper one child at a time toward LoginStep. For example, displayed child 3
        /// with step 1 calls ShowPrevious twice, and child 0 with step 2 calls ShowNext twice;
        /// equal values do nothing.
        /// </summary>
        protected void FlipFlop()
        {
            if (flipper.DisplayedChild == ViewModel.LoginStep)
                return;

            if (flipper.DisplayedChild > ViewModel.LoginStep)
            {
                var numberOfFlips = flipper.DisplayedChild - ViewModel.LoginStep;

                for (var i = 0; i < numberOfFlips; i++)
                    flipper.ShowPrevious();
            }
            else
            {
                var numberOfFlips = ViewModel.LoginStep - flipper.DisplayedChild;

                for (var i = 0; i < numberOfFlips; i++)
                    flipper.ShowNext();
            }
        }

        public override void OnBackPressed()
        {
            // From the custom URL or login/password step, back returns to step 0. Before that, the
            // API logout runs in the background with its errors ignored and the common API client
            // is disposed.
            if (ViewModel.LoginStep == (int)MphAppStart.LoginStep.CustomApiUrl ||
                ViewModel.LoginStep == (int)MphAppStart.LoginStep.LoginAndPassword)
            {
                App.LogoutOnApiAsync().IgnoreErrorsUntilCompleted();
                CommonApiClientProvider.DisposeCommonApiClient();

                ViewModel.LoginStep = 0;
            }
            else
            {
                // On any other step, back disposes the view model, tells the app start object the
                // app is closing, then performs the default back action.
                ViewModel?.Dispose();
                (Mvx.IoCProvider.Resolve<IMvxAppStart>() as MphAppStart)?.OnAppClosed();

                base.OnBackPressed();
            }
        }

        private void SetFocusIfErrorRaised()
        {
            // Only one field gets focus, in the order login, password, custom URL. No field gets
            // focus while IsFocusRequestingSuppressed is set.
            if (ViewModel.Errors.ContainsKey(nameof(ViewModel.Login)) && !ViewModel.IsFocusRequestingSuppressed)
                loginEditText.RequestFocus();
            else if (ViewModel.Errors.ContainsKey(nameof(ViewModel.Password)) && !ViewModel.IsFocusRequestingSuppressed)
                passwordEditText.RequestFocus();
            else if (ViewModel.Errors.ContainsKey(nameof(ViewModel.CustomApiUrl)) && !ViewModel.IsFocusRequestingSuppressed)
                customApiUrlEditText.RequestFocus();
        }
    }
}
