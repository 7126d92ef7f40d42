/*
 * Tests the login screen on the shared started program, and Dispose reopens the fixture company
 * after each test. The tests cover validation that must not reach the server, a wrong password
 * reported by the server and the two-factor step with a code read from the server log. They also
 * cover the sign-in service button pointed at a local address where nothing answers.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>The login screen's jobs, from the program's start.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Shared with the other tests of the collection, which expect the company open again after
        /// each test here.
        /// </summary>
        private readonly StartedProgram program;

        public LoginTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The other tests find the fixture's company open again.</summary>
        public void Dispose() => program.OpenCompany();

        [Fact]
        public void AnEmptyOrShortPasswordShowsTheFormsMessageAndSendsNothing()
        {
            // Port 0 lets the system pick a free port. The listener never accepts, so any request
            // the form sends shows up as a pending connection.
            var server = new TcpListener(IPAddress.Loopback, 0); // takes no request: one sent would wait here
            server.Start();
            var login = program.LoginScreen();
            // Points the form at that listener so that a sent request can be detected.
            program.TypeServerAddress("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/api");
            program.Phone.Type(Resource.Id.loginEditText, StartedProgram.User);
            program.Phone.Type(Resource.Id.passwordEditText, "");

            program.Phone.Tap(Resource.Id.loginButton);
            Assert.Equal(SharedStrings.ErrorNoPassword, program.Phone.Error(Resource.Id.passwordEditText));

            // Five characters gives the length error, while the login field gets no error and the
            // step stays at 0.
            program.Phone.Type(Resource.Id.passwordEditText, "12345");
            program.Phone.Tap(Resource.Id.loginButton);
            Assert.Equal(SharedStrings.ErrorWrongPasswordLength, program.Phone.Error(Resource.Id.passwordEditText));
            Assert.Null(program.Phone.Error(Resource.Id.loginEditText));
            Assert.Equal(0, login.ViewModel.LoginStep);
            // The pause gives a request time to connect; a true Pending would mean the form sent
            // something.
            Thread.Sleep(500);
            Assert.False(server.Pending());
            server.Stop();
        }

        [Fact]
        public void AWrongPasswordShowsTheServersError()
        {
            var login = program.LoginScreen();

            program.LogIn(StartedProgram.User, "not-the-password");

            // The message is the server's own text, not an app resource.
            program.Phone.Until(() => program.Phone.Message == "The user name or password is incorrect.", "the server's error");
            // The same instance means the login screen was never replaced.
            Assert.Same(login, program.LoginScreen());
        }

        [Fact]
        public void TheSecondUserLogsInWithTheCodeTheServerSentAndItsOneCompanyOpens()
        {
            var login = program.LoginScreen();

            program.LogIn("petr@novak.example", "petr-heslo");
            // Step 1 is the code step, and IsBusy false means the login request has finished.
            program.Phone.Until(() => login.ViewModel.LoginStep == 1 && !login.ViewModel.IsBusy, "the code step");
            // Takes the last code logged for that user, so a code from an earlier login in the
            // same log is not reused; Last throws when no code was logged.
            var code = Regex.Matches(program.ServerLog.ToString(), @"two-factor code for petr@novak\.example: (\d{6})").Last().Groups[1].Value;
            program.Phone.Type(Resource.Id.codeEditText, code);
            program.Phone.Tap(Resource.Id.loginButton);

            // The second user has one company, so it opens directly under the fixture company's
            // name. Logging out leaves the company to be reopened by Dispose.
            program.MainScreen(StartedProgram.Company);
            program.LogOut();
        }

        [Fact]
        public void TheSignInServiceButtonWithAnAddressOnThisMachineSaysItCannotSignInAndTheFormStays()
        {
            var login = program.LoginScreen();
            // FreePort gives a port on which nothing listens.
            program.TypeServerAddress("http://127.0.0.1:" + StartedProgram.FreePort() + "/api");

            program.Phone.TapText(SharedStrings.LoginHeaderLorbeVik); // the button shows its text

            // The null-conditional call and the == true comparison keep the wait going while no
            // message is shown yet.
            program.Phone.Until(() => program.Phone.Message?.Contains("LorbeVik URL") == true, "the sign-in's message");
            Assert.Same(login, program.LoginScreen());
            // Typing still reaches the view model, so the form remains usable after the failure.
            program.Phone.Type(Resource.Id.loginEditText, "anna");
            Assert.Equal("anna", login.ViewModel.Login);
        }
    }
}
