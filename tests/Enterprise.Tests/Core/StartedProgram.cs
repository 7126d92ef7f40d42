using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.ViewModels;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>The program on the phone is one per process (its IoC, its open company): the tests that use it run one after another.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StartedProgramCollection : ICollectionFixture<StartedProgram>
    {
        public const string Name = "Started program";
    }

    /// <summary>
    /// The company data server's stand-in started on a free port, and the program started on the phone as the host
    /// starts it (its data folder in a temp folder), logged in through the login screen with the first user of the
    /// server's data file and its Czech company (in the Slovak app's tests its Slovak one) opened and synchronized. A test brings the program to the screen it
    /// starts from through the screens, as a person would (<see cref="OpenCompany"/>, <see cref="LoginScreen"/>).
    /// </summary>
    public sealed class StartedProgram : IDisposable
    {
        public const string User = "anna@novak.example", Password = "anna-heslo";
#if SLOVAK_APP // the Slovak app's tests open the user's Slovak company
        public const string Company = "Novák Trade s.r.o.", OtherCompany = "Novák Obchod s.r.o.";
#else
        public const string Company = "Novák Obchod s.r.o.", OtherCompany = "Novák Trade s.r.o.";
#endif

        private readonly string previousHome = Environment.GetEnvironmentVariable("HOME");
        private RootViewModel settledRoot;

        /// <summary>What the server writes: the two-factor codes that it "sends".</summary>
        public StringWriter ServerLog { get; } = new StringWriter();

        public CompanyServer.Server Server { get; }

        public Phone.Phone Phone { get; }

        /// <summary>The support service's stand-in, which the program reaches through SERVICEBOX_URL (read where it starts).</summary>
        public global::ServiceBox.Running ServiceBox { get; }

        /// <summary>The business register's stand-in, which the program reaches through ARES_URL (read where it starts).</summary>
        public global::Ares.Running Register { get; } = global::Ares.Server.Start();

        private static StartedProgram current;

        public StartedProgram()
        {
            current = this;
            Server = CompanyServer.Server.Start(0, null, TextWriter.Synchronized(ServerLog));
            ServiceBox = global::ServiceBox.Server.Start(0, Path.Combine(Path.GetTempPath(), "servicebox-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("SERVICEBOX_URL", ServiceBox.Url);
            Environment.SetEnvironmentVariable("ARES_URL", Register.Url);
            Phone = Tests.Phone.Phone.Start(Path.Combine(Path.GetTempPath(), "started-program-" + Guid.NewGuid().ToString("N")));
            OpenCompany();
            var session = App.Session;
            (UserGuid, CompanyGuid, CashRegisterGuid) = (session.UserInfo.Guid, session.CompanyGuid, session.Company.DefaultCashRegisterGuid ?? Guid.Empty);
            DraftGuid = session.PaymentTypes.First(type => type.GeneralPaymentTypeCode == GeneralPaymentTypeCodeEnum.Transfer).Guid;
            CashGuid = session.PaymentTypes.First(type => type.GeneralPaymentTypeCode == GeneralPaymentTypeCodeEnum.Cash).Guid;
        }

        /// <summary>The user and the company that the fixture opened, with the company's transfer and cash payment types and its default cash register (the server's data, synchronized).</summary>
        public static Guid UserGuid { get; private set; }
        public static Guid CompanyGuid { get; private set; }
        public static Guid DraftGuid { get; private set; }
        public static Guid CashGuid { get; private set; }
        public static Guid CashRegisterGuid { get; private set; }

        /// <summary>The view model of the view shown in front, once its data is loaded (see <see cref="Tests.Phone.Phone.Shown{TViewModel}"/>).</summary>
        public static TViewModel Shown<TViewModel>() where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel => current.Phone.Shown<TViewModel>();

        /// <summary>The user taps a button bound to the command (e.g. a screen's save button, MainFabCommand) on the screen in front once it shows (resumed), and waits until it has done its work (a question it asks fails the wait, with what the screen shows).</summary>
        public static async Task Tap(System.Windows.Input.ICommand command)
        {
            current.Phone.Screen<Activity>();
            var running = ((MvvmCross.Commands.IMvxAsyncCommand)command).ExecuteAsync();
            current.Phone.Until(() => running.IsCompleted, "the tapped command to end");
            await running;
        }

        /// <summary>The main screen with the company open (logged in again when the program shows the login screen).</summary>
        public MainMenuViewModel OpenCompany(string company = Company, bool answerInfoDialog = true)
        {
            CloseScreensInFront();
            if (Phone.Activity is MainActivity && CompanyShown == company)
                return MainScreen(company, answerInfoDialog);
            LogIn(User, Password);
            var login = (LoginActivity)Phone.Activity;
            Phone.Until(() => login.ViewModel.LoginStep == 2 && !login.ViewModel.IsBusy, "the company choice");
            var spinner = Phone.View<Spinner>(Resource.Id.companySpinner);
            Phone.Pick(Resource.Id.companySpinner, Enumerable.Range(0, spinner.Adapter.Count).First(row => (spinner.Adapter.GetView(row, null, spinner) as TextView)?.Text == company));
            Phone.Tap(Resource.Id.loginButton);
            return MainScreen(company, answerInfoDialog);
        }

        /// <summary>
        /// Waits until the main screen shows the company: its main menu with the company's name, once opened the agenda that it
        /// starts with (the users of the data file start with the issued invoices), and the checks made when a company
        /// opens done, and the info dialog that it then shows confirmed (unless the test answers it).
        /// </summary>
        public MainMenuViewModel MainScreen(string company = Company, bool answerInfoDialog = true)
        {
            Phone.Screen<MainActivity>();
            var menu = Phone.Shown<MainMenuViewModel>();
            Phone.Until(() => CompanyShown == company, "the company's name in the main menu");
            var root = Phone.Shown<RootViewModel>();
            if (root != settledRoot)
                Phone.Shown<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceListViewModel>();
            Phone.Until(() => root.InitParameters?.IsCompanyBeingOpened != true, "the checks made when a company opens");
            if (root != settledRoot && answerInfoDialog && InfoDialogShown())
            {
                Phone.Tap(Resource.Id.confirmButton);
                Phone.Until(() => !InfoDialogShowing, "the info dialog closed");
            }
            settledRoot = root;
            return menu;
        }

        /// <summary>
        /// Whether the info dialog of an opened company shows: it comes a second after the checks made when a company opens
        /// (HtmlInfoDialogServiceBase), unless the user ticked "do not show again" in it for the company.
        /// </summary>
        public bool InfoDialogShown()
        {
            var until = DateTime.UtcNow.AddSeconds(5);
            Phone.Until(() => InfoDialogShowing || DateTime.UtcNow > until, "the info dialog of an opened company");
            return InfoDialogShowing;
        }

        private static bool InfoDialogShowing => Android.App.Dialog.Showing.Any(dialog => dialog.FindViewById<View>(Resource.Id.htmlDialogWebView) != null);

        /// <summary>The company name that the main menu shows.</summary>
        public string CompanyShown => (Phone.Activity?.FindViewById(Resource.Id.mainMenuCompanyNameTextView) as TextView)?.Text;

        /// <summary>The login screen's form (logged out from the main menu when a company is open).</summary>
        public LoginActivity LoginScreen()
        {
            CloseScreensInFront();
            if (Phone.Activity is MainActivity)
                LogOut();
            var login = Phone.Screen<LoginActivity>();
            Phone.Until(() => login.ViewModel.LoginStep == 0 && !login.ViewModel.IsBusy, "the login form");
            return login;
        }

        /// <summary>
        /// Closes the screens that earlier tests left open in front of the main or login screen, as a person does: the back
        /// key, and yes to a question whether to leave (a screen closed so lets go of its view models).
        /// </summary>
        private void CloseScreensInFront()
        {
            while (Phone.Activity is Activity front && !(front is MainActivity) && !(front is LoginActivity))
            {
                var asked = Android.App.Dialog.Showing.OfType<AlertDialog>().ToList();
                Phone.Back();
                Phone.Until(() => Phone.Activity != front || Android.App.Dialog.Showing.OfType<AlertDialog>().Except(asked).Any(), "the screen closed");
                if (Phone.Activity == front)
                    Phone.Answer(DialogButtonType.Positive);
                Phone.Until(() => Phone.Activity != front, "the screen closed");
            }
        }

        /// <summary>Logs out through the main menu: the drawer opened, its Logout row tapped and the question answered yes.</summary>
        public void LogOut()
        {
            MainScreen(CompanyShown);
            var main = Phone.Screen<MainActivity>();
            main.DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            Phone.TapText(SharedStrings.Logout);
            Phone.Answer(DialogButtonType.Positive);
            Phone.Screen<LoginActivity>();
        }

        /// <summary>Types the server's address, the user name and password into the login form and taps the login button.</summary>
        public void LogIn(string user, string password)
        {
            LoginScreen();
            TypeServerAddress(Server.ApiUrl);
            Phone.Type(Resource.Id.loginEditText, user);
            Phone.Type(Resource.Id.passwordEditText, password);
            Phone.Tap(Resource.Id.loginButton);
        }

        /// <summary>Shows the custom server address field (ten taps on the logo), ticks it and types the address.</summary>
        public void TypeServerAddress(string address)
        {
            for (var tap = 0; tap < 10 && Phone.Activity.FindViewById(Resource.Id.isCustomApiUrlUsedCheckBox).Visibility != ViewStates.Visible; tap++)
                Phone.Tap(Resource.Id.loginLogoImageView);
            if (!Phone.View<CheckBox>(Resource.Id.isCustomApiUrlUsedCheckBox).Checked)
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

        /// <summary>Leaves the program logged out and closed, once its background work has ended.</summary>
        public void Dispose()
        {
            CloseScreensInFront();
            if (Phone.Activity is MainActivity)
                LogOut();
            Phone.Activity?.FinishAffinity();
            for (var wait = 0; SyncManager.Instance.IsBusy && wait < 500; wait++)
                Thread.Sleep(20);
            Thread.Sleep(500);
            Server.Dispose();
            ServiceBox.Dispose();
            Environment.SetEnvironmentVariable("SERVICEBOX_URL", null);
            Register.Dispose();
            Environment.SetEnvironmentVariable("ARES_URL", null);
            try { Directory.Delete(ServiceBox.Folder, true); } catch (IOException) { }
            Environment.SetEnvironmentVariable("HOME", previousHome);
            try { Directory.Delete(Phone.DataFolder, true); } catch (IOException) { }
        }
    }
}
