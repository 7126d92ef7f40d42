// Plays the Android host's part: creates the application context, starts the launcher activity
// (SplashScreen) as Android starts an app, and prints each activity shown, with the view model bound
// to it, until the login screen is shown; then the country build's locale and culture.
using System;
using System.Globalization;
using AndroidHost;
using Pohoda.Core.Util;

var shown = Host.StartApp(activity => Console.WriteLine(
    $"shown: {activity.GetType().FullName}, view model: {Host.ViewModelOf(activity)?.GetType().FullName ?? "none"}"));
if (shown != null)
{
    Console.WriteLine($"locale: {AppInfo.Instance.ApplicationLocale}, culture: {CultureInfo.DefaultThreadCurrentCulture.Name}");
    return 0;
}
Console.Error.WriteLine("The login screen was not shown.");
return 1;
