/*
 * Drives the main menu of the running app through four scenarios. They cover changing the open
 * company through the menu's company choice, and moving an agenda in the menu settings and finding
 * the order kept after a restart. They also cover replacing one list with another, and being asked
 * before leaving changed hardware settings. The program is shared through the collection fixture,
 * so each test opens the company first and puts back the menu order and the open company before
 * returning to the main screen. ChangeCompany, MenuRows and OpenMenuItemsSettings carry the steps
 * several tests share.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Settings
{
    /// <summary>What the main menu offers besides the agendas: the company change and the menu's settings.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class MainMenuTests
    {
        /// <summary>
        /// Shared with the other classes in the collection, so each test must leave it on the main
        /// screen.
        /// </summary>
        private readonly StartedProgram program;

        public MainMenuTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>Picks the company in the main menu's company choice, confirms the change, and reads the opened company in its settings.</summary>
        private void ChangeCompany(string company)
        {
            // The company choice lives in the drawer, so the drawer is opened first.
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)Android.Views.GravityFlags.Start);
            var spinner = program.Phone.View<Spinner>(Resource.Id.companySelectionSpinner);
            // Each row's view is built without a reused view so its text can be read; First throws
            // if no row shows the company.
            program.Phone.Pick(Resource.Id.companySelectionSpinner, Enumerable.Range(0, spinner.Adapter.Count).First(row => (spinner.Adapter.GetView(row, null, spinner) as TextView)?.Text == company));
            Assert.Equal(string.Format(SharedStrings.ChangeCompanyDialogText, company), program.Phone.Dialog().Message);
            // Confirming the dialog starts the change, and MainScreen then waits for the main
            // screen of the new company.
            program.Phone.Answer(DialogButtonType.Positive);
            program.MainScreen(company);
            SettingsTests.OpenFromMenu(program, SharedStrings.SettingsTitle);
            // The settings screen must show the new company's name, proving the change reached
            // beyond the menu.
            program.Phone.Until(() => program.Phone.Text(Resource.Id.companyNameTextView) == company, "the opened company's settings");
            // Opening the issued invoices list brings the main screen back to its usual start.
            SettingsTests.OpenFromMenu(program, SharedStrings.InvoiceFVList);
            program.MainScreen(company);
        }

        /// <summary>The texts of the main menu's rows, from the top.</summary>
        private string[] MenuRows()
        {
            var texts = new System.Collections.Generic.List<string>();
            // Walks the tree depth first, parents before children, so texts come in layout order;
            // any TextView subclass counts, buttons included.
            void Walk(Android.Views.View view)
            {
                if (view is TextView text)
                    texts.Add(text.Text);
                // The loop condition rechecks on each pass that the view is a group, so for a
                // plain view it stops at once.
                for (var i = 0; view is Android.Views.ViewGroup group && i < group.ChildCount; i++)
                    Walk(group.GetChildAt(i));
            }
            Walk(program.Phone.View<Android.Views.View>(Resource.Id.navigation_frame));
            return texts.ToArray();
        }

        private void OpenMenuItemsSettings()
        {
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)Android.Views.GravityFlags.Start);
            // The account screen opens from the drawer's header, and the menu settings open from
            // there.
            program.Phone.Tap(Resource.Id.textViewHeaderMphAccount);
            program.Phone.Screen<AccountActivity>();
            // The expected delete text is the view model's HTML, rendered the same way the screen
            // renders it.
            var deleteAccountText = AndroidX.Core.Text.HtmlCompat.FromHtml(program.Phone.Shown<Pohoda.Core.ViewModels.AccountViewModel>().DeleteAccountInfoText, AndroidX.Core.Text.HtmlCompat.FromHtmlModeLegacy).ToString();
            // Waiting for this text shows the account screen has loaded its data before the button
            // is tapped; an empty text does not count as loaded.
            program.Phone.Until(() => deleteAccountText != "" && program.Phone.Text(Resource.Id.tv_deleteAccountLink) == deleteAccountText, "the account's delete text");
            program.Phone.TapText(SharedStrings.UserProfileMenuItemsSettingsButton);
            program.Phone.Screen<MenuItemsSettingsActivity>();
        }

        /// <summary>The main menu brought back after the settings are saved shows the new order at once, and again after a restart.</summary>
        [Fact]
        public void AnAgendaMovedUpInTheMainMenuSettingsShowsAtOnceAndStaysThereAfterTheProgramStartsAgain()
        {
            program.OpenCompany();
            var menu = MenuRows();
            // Before the move, ReceivedOrderListTitle comes above InvoicePRList in the menu.
            Assert.True(System.Array.IndexOf(menu, SharedStrings.ReceivedOrderListTitle) < System.Array.IndexOf(menu, SharedStrings.InvoicePRList));

            OpenMenuItemsSettings();
            var rows = program.Phone.View<Android.Views.ViewGroup>(Resource.Id.issuedDocumentsRecyclerView);
            // Only the row views the recycler has laid out are searched, and Single requires
            // exactly one with the name; one step up must put it above the received orders, as
            // checked after saving.
            Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt)
                .Single(row => row.FindViewById<TextView>(Resource.Id.nameTextView).Text == SharedStrings.InvoicePRList)
                .FindViewById(Resource.Id.moveUpImageButton).PerformClick();
            program.Phone.TapMenu(Resource.Id.save);
            program.Phone.Screen<AccountActivity>();
            program.Phone.Back();
            program.MainScreen();
            // The main screen shows the new order without a restart.
            program.Phone.Until(() => { var rows = MenuRows(); return System.Array.IndexOf(rows, SharedStrings.InvoicePRList) < System.Array.IndexOf(rows, SharedStrings.ReceivedOrderListTitle); }, "the moved agenda above in the main menu");
            program.Phone.Back(); // closes the drawer
            // Back on the main screen asks before leaving; confirming ends the app, so no activity
            // remains.
            program.Phone.Back();
            program.Phone.Answer(DialogButtonType.Positive);
            Assert.Null(program.Phone.Activity);
            // Launch starts the app afresh, so the order read next comes from the saved settings.
            program.Phone.Launch();
            program.MainScreen();

            menu = MenuRows();
            Assert.True(System.Array.IndexOf(menu, SharedStrings.InvoicePRList) < System.Array.IndexOf(menu, SharedStrings.ReceivedOrderListTitle));
            OpenMenuItemsSettings();
            // Reset and save put the default order back, so other tests see the menu as it was.
            program.Phone.TapMenu(Resource.Id.reset);
            program.Phone.TapMenu(Resource.Id.save);
            program.Phone.Screen<AccountActivity>();
            program.Phone.Back();
            program.MainScreen();
        }

        [Fact]
        public void ListsOpenedOneAfterAnotherShowTheLastWithItsMenuOnly_AndChangedHardwareLeftThroughTheMainMenuAsksFirst()
        {
            var phone = program.Phone;
            program.OpenCompany();
            SettingsTests.OpenFromMenu(program, SharedStrings.ItemTemplateListTitle);
            phone.Shown<Pohoda.Core.ViewModels.ItemTemplates.ItemTemplateListViewModel>();
            // The warehouse filter appears in the menu once the item template list is shown.
            phone.Until(() => phone.Activity.OptionsMenu.FindItem(Resource.Id.WarehouseFilterMenu) != null, "the item list's storage filter in the menu");

            SettingsTests.OpenFromMenu(program, SharedStrings.InvoicePRList);
            phone.Shown<Pohoda.Core.ViewModels.Documents.SaleVoucher.SaleVoucherListViewModel>();
            // Opening another list replaces the first: the content frame holds one view, and the
            // first list's filter is gone from the menu.
            Assert.Equal(1, phone.View<Android.Views.ViewGroup>(Resource.Id.content_frame).ChildCount);
            Assert.Null(phone.Activity.OptionsMenu.FindItem(Resource.Id.WarehouseFilterMenu));

            // OpenHardware returns the hardware settings, whose WasChanged tells whether they hold
            // unsaved changes.
            var hardware = Devices.DeviceScreens.OpenHardware(phone);
            phone.TapText(SharedStrings.TabHardwareScanner);
            phone.Tap(Resource.Id.isTorchAutomaticSwitch);
            // Switching the torch option marks the settings as changed.
            phone.Until(() => hardware.WasChanged, "the change");
            var drawer = phone.Screen<MainActivity>().DrawerLayout;
            drawer.OpenDrawer((int)Android.Views.GravityFlags.Start);
            // Opening the menu with unsaved changes asks first, with a warning that data will be
            // lost.
            Assert.Equal(SharedStrings.WarningDataLost, phone.Dialog().Message);
            // Declining keeps the change and closes the menu without leaving.
            phone.Answer(DialogButtonType.Negative);
            phone.Until(() => !drawer.IsDrawerOpen((int)Android.Views.GravityFlags.Start), "the main menu closed");
            Assert.True(hardware.WasChanged);

            drawer.OpenDrawer((int)Android.Views.GravityFlags.Start);
            // Accepting drops the change and loads the settings again, which brings up the
            // Bluetooth permission warning.
            phone.Answer(DialogButtonType.Positive);
            phone.Until(() => !hardware.WasChanged, "the change dropped");
            phone.Until(() => phone.Dialog().Message == SharedStrings.UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions, "the Bluetooth warning of the settings loaded again");
            phone.Answer(DialogButtonType.Negative);
            // Picking the issued invoices leaves the hardware settings for the main screen.
            phone.TapText(SharedStrings.InvoiceFVList);
            program.MainScreen();
        }

        [Fact]
        public void ACompanyChangeDeclinedKeepsTheCompanyOpen()
        {
            program.OpenCompany();
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)Android.Views.GravityFlags.Start);
            var spinner = program.Phone.View<Spinner>(Resource.Id.companySelectionSpinner);
            program.Phone.Pick(Resource.Id.companySelectionSpinner, Enumerable.Range(0, spinner.Adapter.Count).First(row => (spinner.Adapter.GetView(row, null, spinner) as TextView)?.Text == StartedProgram.OtherCompany));

            // Declining the change dialog puts the spinner back on the open company.
            program.Phone.Answer(DialogButtonType.Negative);

            program.Phone.Until(() => program.Phone.Text(Resource.Id.companySelectionSpinner) == StartedProgram.Company, "the company chosen again");
            Assert.IsType<MainActivity>(program.Phone.Activity);
            SettingsTests.OpenFromMenu(program, SharedStrings.SettingsTitle);
            // The settings still show the first company, so no other company was opened.
            program.Phone.Until(() => program.Phone.Text(Resource.Id.companyNameTextView) == StartedProgram.Company, "the open company's settings");
            SettingsTests.OpenFromMenu(program, SharedStrings.InvoiceFVList);
            program.MainScreen();
        }

        [Fact]
        public void TheOtherCompanyChosenInTheMainMenuOpensOnTheMainScreenAndTheFirstOneAgain()
        {
            program.OpenCompany();

            ChangeCompany(StartedProgram.OtherCompany);
            // Changing back ends the test on the company the other tests expect.
            ChangeCompany(StartedProgram.Company);
        }
    }
}
