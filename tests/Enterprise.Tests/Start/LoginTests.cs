using System.Net;
using System.Net.Sockets;
using System.Threading;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>The login screen's jobs, from the program's start.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class LoginTests
    {
        private readonly StartedProgram program;

        public LoginTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>A port on this machine where nothing listens: whatever the program sent there would fail and say so.</summary>
        private static string NoServer => "http://127.0.0.1:" + StartedProgram.FreePort() + "/api";

        [Fact]
        public void AnEmptyOrShortPasswordShowsTheFormsMessageAndSendsNothing()
        {
            var server = new TcpListener(IPAddress.Loopback, 0); // takes no request: one sent would wait here
            server.Start();
            var login = program.LoginScreen();
            program.TypeServerAddress("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/api");
            program.Phone.Type(Resource.Id.loginEditText, "anna");
            program.Phone.Type(Resource.Id.passwordEditText, "");

            program.Phone.Tap(Resource.Id.loginButton);
            Assert.Equal(SharedStrings.ErrorNoPassword, program.Phone.Error(Resource.Id.passwordEditText));

            program.Phone.Type(Resource.Id.passwordEditText, "12345");
            program.Phone.Tap(Resource.Id.loginButton);
            Assert.Equal(SharedStrings.ErrorWrongPasswordLength, program.Phone.Error(Resource.Id.passwordEditText));
            Assert.Null(program.Phone.Error(Resource.Id.loginEditText));
            Assert.Equal(0, login.ViewModel.LoginStep);
            Thread.Sleep(500);
            Assert.False(server.Pending());
            server.Stop();
        }

        [Fact]
        public void TheSignInServiceButtonWithAnAddressOnThisMachineSaysItCannotSignInAndTheFormStays()
        {
            var login = program.LoginScreen();
            program.TypeServerAddress(NoServer);

            program.Phone.Tap(Resource.Id.lorbeVikLoginButton);

            program.Phone.Until(() => program.Phone.Message != null, "the sign-in's message");
            Assert.Contains("LorbeVik URL", program.Phone.Message);
            Assert.Same(login, program.LoginScreen());
            program.Phone.Type(Resource.Id.loginEditText, "anna");
            Assert.Equal("anna", login.ViewModel.Login);
        }
    }
}
