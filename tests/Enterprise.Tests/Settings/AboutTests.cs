using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Views;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.Util;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.About;
using Xunit;

namespace Enterprise.Tests.Settings
{
    /// <summary>The about screen of the main menu, and its customer report and feature suggestion sent to the support service.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class AboutTests
    {
        /// <summary>
        /// Shared by every test class in the collection, so state left behind here carries over to
        /// them.
        /// </summary>
        private readonly StartedProgram program;

        public AboutTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>The fields of the form that the support service kept last, with the names of the files that came with it.</summary>
        private (XElement Form, string[] Files) LastMessage()
        {
            // Folders are sorted by name and the last one is taken as the newest, so this relies
            // on the service naming them in the order messages arrive.
            var folder = Directory.GetDirectories(program.ServiceBox.Folder).OrderBy(f => f).Last();
            // The attachment list leaves out form.xml itself.
            return (XDocument.Load(Path.Combine(folder, "form.xml")).Root, Directory.GetFiles(folder).Select(Path.GetFileName).Where(f => f != "form.xml").ToArray());
        }

        /// <summary>
        /// Matches on the local name and ignores any namespace; Single throws when the field is
        /// missing or repeated.
        /// </summary>
        private static string Field(XElement form, string name) => (string)form.Elements().Single(e => e.Name.LocalName == name);

        [Fact]
        public void AboutShowsTheVersionAndCopyrightAndTheCustomerReportWithoutASubjectShowsTheFormsMessageThenReachesTheSupportService()
        {
            program.OpenCompany();

            SettingsTests.OpenFromMenu(program, SharedStrings.AboutTitle);
            program.Phone.Screen<AboutActivity>();
            // This build's date: the app's automatic version, given when it was compiled, just before its file was written.
            var built = File.GetLastWriteTime(typeof(MainActivity).Assembly.Location);
            // The build time may be up to an hour before the assembly's write time and no more
            // than a minute after it.
            Assert.InRange(App.BuildDateTime, built.AddHours(-1), built.AddMinutes(1));
            Assert.Equal(string.Format(SharedStrings.AppVersionText, AppInfo.Instance.Version, App.BuildNumber, App.BuildDateTime.ToString("d")),
                program.Phone.Text(Resource.Id.appVersionTextTextView));
            Assert.Equal(string.Format(SharedStrings.AboutCopyright, App.BuildDateTime.Year), program.Phone.Text(Resource.Id.copyrightTextTextView));

            program.Phone.Tap(Resource.Id.customerSupportTextTextView);
            program.Phone.Screen<SendCustomerReportActivity>();
            // The user's name and e-mail come filled in from the signed-in account.
            Assert.Equal("Anna Nováková", program.Phone.Text(Resource.Id.userNameTextView));
            Assert.Equal(StartedProgram.User, program.Phone.Text(Resource.Id.userEmailTextView));
            // Counts the stored messages before sending, so the failed send below can be shown to
            // have stored nothing.
            var sent = Directory.GetDirectories(program.ServiceBox.Folder).Length;
            // An empty subject is the error this form must catch.
            program.Phone.Type(Resource.Id.emailSubjectTextView, "");
            program.Phone.Type(Resource.Id.emailMessageTextView, "Faktura se nevytiskne.");
            program.Phone.TapText(SharedStrings.Send);

            program.Phone.Until(() => program.Phone.Message == string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.Subject), "the form's message");
            Assert.IsType<SendCustomerReportActivity>(program.Phone.Activity);
            // The form stays open and no new folder has appeared.
            Assert.Equal(sent, Directory.GetDirectories(program.ServiceBox.Folder).Length);

            program.Phone.Type(Resource.Id.emailSubjectTextView, "Tisk faktury");
            // Turning on the switch attaches the database, which is checked below as DATA.ZIP
            // holding a .db3 file.
            program.Phone.Tap(Resource.Id.sendIncludingDatabaseSwitch);
            program.Phone.Tap(Resource.Id.sendButton);

            program.Phone.Screen<AboutActivity>();
            program.Phone.Until(() => program.Phone.Message == SharedStrings.MessageWasSuccessfullySentToServiceBox, "the message that it was sent");
            var (form, files) = LastMessage();
            Assert.Equal("Tisk faktury", Field(form, "Subject"));
            Assert.Equal("Faktura se nevytiskne.", Field(form, "Message"));
            Assert.Equal(StartedProgram.Company, Field(form, "Company"));
            Assert.Equal(new[] { "DATA.ZIP" }, files);
            using (var zip = System.IO.Compression.ZipFile.OpenRead(Path.Combine(Directory.GetDirectories(program.ServiceBox.Folder).OrderBy(f => f).Last(), "DATA.ZIP")))
                Assert.Contains(zip.Entries, entry => entry.Name.EndsWith(".db3"));
            // Back leaves the about screen, so MainScreen can bring the shared program to its
            // start for the next test.
            program.Phone.Back();
            program.MainScreen();
        }

        [Fact]
        public void AFeatureSuggestionWithoutAMessageOrWithAWrongEmailShowsTheFormsMessageThenReachesTheSupportServiceWithoutTheDatabase()
        {
            program.OpenCompany();
            SettingsTests.OpenFromMenu(program, SharedStrings.AboutTitle);
            program.Phone.Screen<AboutActivity>();

            program.Phone.Tap(Resource.Id.sendingTopicEmailTextTextView);
            program.Phone.Screen<SendFeatureSuggestionActivity>();
            // A feature suggestion can't carry the database, so its switch is hidden and the
            // subject comes filled in.
            Assert.Equal(ViewStates.Gone, program.Phone.Activity.FindViewById(Resource.Id.sendIncludingDatabaseSwitch).Visibility);
            Assert.Equal(SharedStrings.SuggestionForApplicationOfMpohoda, program.Phone.Text(Resource.Id.emailSubjectTextView));
            program.Phone.Tap(Resource.Id.sendButton);

            program.Phone.Until(() => program.Phone.Message == string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.Message), "the form's message");
            program.Phone.Type(Resource.Id.emailMessageTextView, "Prosíme o tisk dodacího listu.");
            // With the message now filled in, an address with no at sign fails the e-mail check
            // instead.
            program.Phone.Type(Resource.Id.userEmailTextView, "anna.novak.example");
            program.Phone.Tap(Resource.Id.sendButton);
            program.Phone.Until(() => program.Phone.Message == string.Format(SharedStrings.ValidationInvalidEmail, SharedStrings.BPEmail), "the e-mail's message");
            program.Phone.Type(Resource.Id.userEmailTextView, StartedProgram.User);
            program.Phone.Tap(Resource.Id.sendButton);

            program.Phone.Screen<AboutActivity>();
            // This success message differs from the one shown after a customer report.
            program.Phone.Until(() => program.Phone.Message == SharedStrings.MessageWasSuccessfullySentToCustomerSupport, "the message that it was sent");
            var (form, files) = LastMessage();
            Assert.Equal(SharedStrings.SuggestionForApplicationOfMpohoda, Field(form, "Subject"));
            Assert.Equal("Prosíme o tisk dodacího listu.", Field(form, "Message"));
            // Only INFO.ZIP comes along, with no database.
            Assert.Equal(new[] { "INFO.ZIP" }, files);
            program.Phone.Back();
            program.MainScreen();
        }
    }
}
