// Plays the Android host's part: creates the application context, starts the launcher activity
// (SplashScreen) as Android starts an app, and prints each activity shown, with the view model bound
// to it, until the login screen is shown; then the country build's locale and culture. Given the
// company server's address, a user name and password (and a company's name), it then does what a
// person does on the login screen (the logo tapped ten times, the custom address ticked and typed,
// the user name and password typed, the login button tapped, the company picked) and waits for the
// main screen, whose company name it prints. A company already open on this data folder opens
// without a login.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.Widget;
using AndroidHost;
using Pohoda.Core.Util;
using Pohoda.Droid;
using Pohoda.Droid.Views;

var shown = Host.StartApp(activity => Console.WriteLine(
    $"shown: {activity.GetType().FullName}, view model: {Host.ViewModelOf(activity)?.GetType().FullName ?? "none"}"));
if (shown == null)
{
    Console.Error.WriteLine("The login screen was not shown.");
    return 1;
}
Console.WriteLine($"locale: {AppInfo.Instance.ApplicationLocale}, culture: {CultureInfo.DefaultThreadCurrentCulture.Name}");
if (args.Length < 3)
    return 0;

var login = shown.ViewModel;
if (Until(() => Xamarin.Essentials.Platform.CurrentActivity is MainActivity || (login.LoginStep == 0 && !login.IsBusy)) && !(Xamarin.Essentials.Platform.CurrentActivity is MainActivity))
{
    for (var tap = 0; tap < 10 && shown.FindViewById(Resource.Id.isCustomApiUrlUsedCheckBox).Visibility != Android.Views.ViewStates.Visible; tap++)
        shown.FindViewById(Resource.Id.loginLogoImageView).PerformClick();
    shown.FindViewById<CheckBox>(Resource.Id.isCustomApiUrlUsedCheckBox).Checked = true;
    shown.FindViewById<EditText>(Resource.Id.customApiUrlEditText).Text = args[0];
    shown.FindViewById<EditText>(Resource.Id.loginEditText).Text = args[1];
    shown.FindViewById<EditText>(Resource.Id.passwordEditText).Text = args[2];
    shown.FindViewById(Resource.Id.loginButton).PerformClick();
    Until(() => Xamarin.Essentials.Platform.CurrentActivity is MainActivity || (!login.IsBusy && login.LoginStep == 2));
    if (login.LoginStep == 2 && !(Xamarin.Essentials.Platform.CurrentActivity is MainActivity))
    {
        var companies = shown.FindViewById<Spinner>(Resource.Id.companySpinner);
        var row = Enumerable.Range(0, companies.Adapter.Count).FirstOrDefault(i => ((TextView)companies.Adapter.GetView(i, null, companies)).Text == (args.Length > 3 ? args[3] : null));
        companies.SetSelection(row);
        shown.FindViewById(Resource.Id.loginButton).PerformClick();
    }
}
if (!Until(() => (Xamarin.Essentials.Platform.CurrentActivity?.FindViewById(Resource.Id.mainMenuCompanyNameTextView) as TextView)?.Text != null))
{
    Console.Error.WriteLine("The main screen was not shown: " + (shown.FindViewById(Resource.Id.snackbar_text) as TextView)?.Text);
    return 1;
}
Console.WriteLine("company: " + ((TextView)Xamarin.Essentials.Platform.CurrentActivity.FindViewById(Resource.Id.mainMenuCompanyNameTextView)).Text);
return 0;

static bool Until(Func<bool> condition)
{
    for (var wait = 0; wait < 1200; wait++, Thread.Sleep(50))
        if (condition())
            return true;
    return false;
}
