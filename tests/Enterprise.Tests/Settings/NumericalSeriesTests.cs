/*
 * Checks offline numerical series using the started program's phone and a second HTTP client that
 * acts as another phone of the same user. The first test registers a series from that client
 * through the API and logs in on the program's phone. It then picks the transfer option, checks
 * the offered device and its one series, confirms the transfer and asks the API which devices
 * still hold series. Last, it starts a separate host process with a fresh data folder and reads
 * its output until the administration screen is reported. The second test checks the number format
 * of a new invoice, and both tests leave the shared program on a known screen.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Android.App;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Settings
{
    /// <summary>
    /// The numerical series: documents numbered on the phone from the series downloaded for offline use, and the series
    /// of the user's other phone moved to this one when a company opens here the first time.
    /// </summary>
    [Collection(StartedProgramCollection.Name)]
    public class NumericalSeriesTests
    {
        /// <summary>
        /// The fixture is shared by every test in the collection, so screen and login state carry
        /// over between tests.
        /// </summary>
        private readonly StartedProgram program;

        public NumericalSeriesTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>
        /// Installation id of the other phone, the company and the invoice series. The same values
        /// go into headers and request bodies, so the server files the series under that device and
        /// that company.
        /// </summary>
        private const string OtherPhone = "other-phone-of-eva", CompanyGuid = "278d3bfc-b321-5c90-87b7-f06e0b2ba03c", InvoiceSeries = "20a2a3f1-abe2-5cd6-9bbf-7a10fb6f02b4";

        /// <summary>The user's other phone, as the server sees it: logged in, it asks the server with its installation id and model.</summary>
        private HttpClient OtherPhoneOf(string user, string password)
        {
            // Its own cookie container keeps this client's login session apart from the program's
            // phone. The trailing slash on the base address makes the relative paths below resolve
            // under the API path instead of replacing its last segment.
            var phone = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new System.Uri(program.Server.ApiUrl + "/") };
            phone.DefaultRequestHeaders.Add("CompanyGuid", CompanyGuid);
            phone.DefaultRequestHeaders.Add("InstallationGuid", OtherPhone);
            phone.DefaultRequestHeaders.Add("Manufacturer", "Google");
            phone.DefaultRequestHeaders.Add("Model", "Pixel 8");
            // Blocks on Result, and EnsureSuccessStatusCode throws on a failed login, so later
            // calls never run without a session.
            phone.PostAsJsonAsync("account/login", new JsonObject { ["UserName"] = user, ["Password"] = password }).Result.EnsureSuccessStatusCode();
            return phone;
        }

        /// <summary>
        /// Returns the InstallationGuid of every device the server lists with numerical series for
        /// the company named in the client's headers.
        /// </summary>
        private static string[] DevicesSeenBy(HttpClient phone) =>
            JsonNode.Parse(phone.GetStringAsync("numericalserie/deviceswithnumericalseries").Result)["DeviceWithNumericalSeriesList"].AsArray()
                .Select(device => (string)device["InstallationGuid"]).ToArray();

        [Fact]
        public void TheSeriesOfTheUsersOtherPhoneMoveToThisPhoneWhenTheCompanyOpensHereTheFirstTimeAndHerNextPhoneIsOfferedThem()
        {
            using var otherPhone = OtherPhoneOf("eva@novak.example", "eva-heslo");
            // Setting a next number for the invoice series from the other client makes the server
            // count that installation as a device holding series, which is what the phone is then
            // offered.
            otherPhone.PutAsJsonAsync("numericalserie/nextdocumentnumber", new JsonObject { ["NumericalSerieDocumentGuid"] = InvoiceSeries, ["NextDocumentNumber"] = 1 }).Result.EnsureSuccessStatusCode();

            program.LogIn("eva@novak.example", "eva-heslo"); // her one company opens at once

            program.Phone.Screen<NumericalSeriesAdministrationActivity>();
            // Index 1 of the handling spinner is expected to be the transfer choice. The next
            // assert checks its text, so a reordered spinner fails there.
            program.Phone.Pick(Resource.Id.numericalSeriesHandlingSpinner, 1);
            Assert.Equal(SharedStrings.NumericalSeriesTransferFromDevice, program.Phone.Text(Resource.Id.numericalSeriesHandlingSpinner));
            // The device spinner fills asynchronously from the server. Its text joins the
            // manufacturer and model headers sent by OtherPhoneOf.
            program.Phone.Until(() => program.Phone.Text(Resource.Id.deviceSpinner) == "Google Pixel 8", "the other phone offered");
            program.Phone.TapText(SharedStrings.NumericalSeriesAdministrationShowDeviceNumericalSeries);
            program.Phone.Screen<DeviceNumericalSeriesListActivity>();
            var series = program.Phone.View<Android.Views.ViewGroup>(Resource.Id.MVxRecyclerView);
            // Waits for the list to bind; only the invoice series was registered, so exactly one
            // row is expected.
            program.Phone.Until(() => series.ChildCount == 1, "the other phone's series");
            Assert.StartsWith("FV", series.GetChildAt(0).FindViewById<TextView>(Resource.Id.nextDocumentNumberTextView).Text);
            program.Phone.Back();
            program.Phone.Screen<NumericalSeriesAdministrationActivity>();
            // The confirmation box must be ticked before saving, and the save then asks a question
            // with the device name formatted into it.
            program.Phone.TapText(SharedStrings.NumericalSeriesAdministrationConfirmationCheckText);
            program.Phone.TapMenu(Resource.Id.action_save_numerical_series);
            Assert.Equal(string.Format(SharedStrings.NumericalSeriesAdministrationTransferConfirmationQuestion, "Google Pixel 8"), program.Phone.Dialog().Message);
            program.Phone.Answer(DialogButtonType.Positive);
            program.Phone.Until(() => program.Phone.Dialog().Message == SharedStrings.NumericalSeriesTransferFinished, "the transfer's end");
            // The negative button is the dialog's Close, which dismisses the finished message.
            program.Phone.Answer(DialogButtonType.Negative); // Close

            program.MainScreen();
            // After the transfer the other installation id is gone, and exactly one device, this
            // phone, holds the series.
            var devices = DevicesSeenBy(otherPhone);
            Assert.DoesNotContain(OtherPhone, devices);
            Assert.Single(devices);

            // her next phone, the program started beside this one with a data folder of its own, is offered the series that this one now numbers from
            System.IO.Directory.Delete(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data"), true);
            // The host runs as a separate dotnet process with the server address and credentials
            // as arguments. Because the data folder was deleted just before, it starts as a new
            // installation.
            var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (var argument in new[] { System.IO.Path.Combine(System.AppContext.BaseDirectory, "AndroidHost.dll"), program.Server.ApiUrl, "eva@novak.example", "eva-heslo" })
                start.ArgumentList.Add(argument);
            using var nextPhone = System.Diagnostics.Process.Start(start);
            string line;
            // Reads standard output line by line and stops at the first line reporting the
            // administration screen, at a line starting with "company:", or at the end of output,
            // where line is null.
            while ((line = nextPhone.StandardOutput.ReadLine()) != null && !line.StartsWith("shown: " + typeof(NumericalSeriesAdministrationActivity).FullName) && !line.StartsWith("company:")) { }
            // Kill(true) ends the child together with its process tree once the loop has stopped.
            nextPhone.Kill(true);
            // Passes only when the loop stopped on the administration screen line. A company line
            // or a null line fails here.
            Assert.StartsWith("shown: " + typeof(NumericalSeriesAdministrationActivity).FullName, line);
            // Returns the shared program to the login screen and reopens the fixture company for
            // the tests that follow.
            program.LoginScreen();
            program.OpenCompany();
        }

        [Fact]
        public void ANewInvoiceTakesItsNumberFromTheOfflineSeries()
        {
            program.OpenCompany();

            program.Phone.Tap(Resource.Id.fab);
            program.Phone.Screen<IssuedInvoiceActivity>();

            // Waits for FV followed by exactly six digits. The ?? "" keeps Regex.IsMatch from
            // receiving null while the view is still empty.
            program.Phone.Until(() => Regex.IsMatch(program.Phone.Text(Resource.Id.documentNumberTextView) ?? "", "^FV[0-9]{6}$"), "the number of the invoices' series (FV, six digits)");
            // Drops the two-letter prefix and parses the rest, so FV000003 gives 3. The >= check
            // also passes when later numbers of the series were already used.
            Assert.True(int.Parse(program.Phone.Text(Resource.Id.documentNumberTextView).Substring(2)) >= 3, "the series' next number (3 in the server's data)");
            program.Phone.Back();
            program.MainScreen();
        }
    }
}
