using System;
using System.IO;
using Enterprise.Tests.Phone;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>The program on the phone is one per process: the tests that use it run one after another.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StartedProgramCollection : ICollectionFixture<StartedProgram>
    {
        public const string Name = "Started program";
    }

    /// <summary>
    /// The program started on the phone as the host starts it, its data folder in a temp folder; a test brings it
    /// to the screen it starts from (the login screen) through the screens, as a person would.
    /// </summary>
    public sealed class StartedProgram : IDisposable
    {
        private readonly string previousHome = Environment.GetEnvironmentVariable("HOME");

        public Phone.Phone Phone { get; } = Tests.Phone.Phone.Start(Path.Combine(Path.GetTempPath(), "started-program-" + Guid.NewGuid().ToString("N")));

        /// <summary>The login screen, its first step (the user name and password).</summary>
        public LoginActivity LoginScreen()
        {
            var login = Phone.Screen<LoginActivity>();
            Phone.Until(() => login.ViewModel.LoginStep == 0 && !login.ViewModel.IsBusy, "the login form");
            return login;
        }

        /// <summary>Shows the custom server address field (ten taps on the logo), ticks it and types the address.</summary>
        public void TypeServerAddress(string address)
        {
            for (var tap = 0; tap < 10 && Phone.Activity.FindViewById(Resource.Id.isCustomApiUrlUsedCheckBox).Visibility != Android.Views.ViewStates.Visible; tap++)
                Phone.Tap(Resource.Id.loginLogoImageView);
            var used = Phone.View<Android.Widget.CheckBox>(Resource.Id.isCustomApiUrlUsedCheckBox);
            if (!used.Checked)
                Phone.Tap(Resource.Id.isCustomApiUrlUsedCheckBox);
            Phone.Type(Resource.Id.customApiUrlEditText, address);
        }

        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Phone.Activity?.FinishAffinity();
            Environment.SetEnvironmentVariable("HOME", previousHome);
            try { Directory.Delete(Phone.DataFolder, true); } catch (IOException) { }
        }
    }
}
