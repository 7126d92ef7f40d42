/*
 * Tests the settings screen against the server's data for the fixture company. Helpers open a
 * main-menu row through the drawer, select a tab of the view pager and find that page's fragment
 * by its "f" plus position tag. Another helper opens one row of a tab's list, reads a field on the
 * detail screen and returns to the main screen. The test checks texts on several tabs, opens a row
 * on three list tabs and verifies that saving stays disabled. It then shows that a new invoice
 * takes its text from the sale tab.
 */
using System.Linq;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Enterprise.Tests.Core;
using Google.Android.Material.Tabs;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Settings;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Settings
{
    /// <summary>The settings screen of the main menu: the company's data, e-mail and sale tabs and its lists.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class SettingsTests
    {
        /// <summary>
        /// The collection shares one started program, so every test must end on the main screen.
        /// </summary>
        private readonly StartedProgram program;

        public SettingsTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>Opens a row of the main menu.</summary>
        public static void OpenFromMenu(StartedProgram program, string row)
        {
            // Opens the drawer from the start edge. Screen<MainActivity> expects the main screen
            // to be shown, so callers must already be on it.
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            program.Phone.TapText(row);
        }

        /// <summary>Waits until the settings tab shows these texts, each once its page is bound.</summary>
        private void Shows(int tab, params (int Id, string Text)[] texts) =>
            program.Phone.Until(() => texts.All(text => TabText(tab, text.Id) == text.Text), "tab " + tab + ": " + string.Join(", ", texts.Select(text => text.Text)));

        /// <summary>Taps the settings tab and returns the view of its page.</summary>
        private View Tab(int position)
        {
            // Selecting the tab moves the pager, and the assert confirms that it moved before the
            // fragment lookup.
            program.Phone.View<TabLayout>(Resource.Id.tabs).GetTabAt(position).Select();
            Assert.Equal(position, program.Phone.View<ViewPager2>(Resource.Id.viewpager).CurrentItem);
            // ViewPager2's FragmentStateAdapter adds its fragments under the tag "f" followed by
            // the item id. For this pager the id equals the position, and View stays null until
            // the page has been created.
            return ((FragmentActivity)program.Phone.Activity).SupportFragmentManager.FindFragmentByTag("f" + position).View;
        }

        /// <summary>
        /// Calls Tab again on every read, so each read reselects the tab and picks up views that
        /// were bound late.
        /// </summary>
        private string TabText(int tab, int id) => Tab(tab).FindViewById<Android.Widget.TextView>(id).Text;

        /// <summary>
        /// Returns the text of one field from the row's detail screen, then backs out to the main
        /// screen.
        /// </summary>
        private string OpenRow<TActivity>(int tab, string title, int detailId) where TActivity : Android.App.Activity
        {
            var rows = (ViewGroup)Tab(tab).FindViewById(Resource.Id.contentRecyclerView);
            program.Phone.Until(() => rows.ChildCount > 0, "the list's rows");
            // Exactly one row must carry the title among its direct text views; Single throws when
            // none or several do.
            Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt).Single(row => Texts(row).Contains(title)).PerformClick();
            program.Phone.Screen<TActivity>();
            // The detail fills after the screen appears; an empty text means it is not loaded yet.
            program.Phone.Until(() => program.Phone.Text(detailId) != "", "the opened row's data");
            var text = program.Phone.Text(detailId);
            program.Phone.Back();
            program.Phone.Screen<MainActivity>();
            return text;
        }

        /// <summary>
        /// Only text views that are direct children of the row are read, so texts inside nested
        /// layouts are not seen.
        /// </summary>
        private static string[] Texts(View row) =>
            Enumerable.Range(0, ((ViewGroup)row).ChildCount).Select(((ViewGroup)row).GetChildAt).OfType<Android.Widget.TextView>().Select(t => t.Text).ToArray();

        [Fact]
        public void SettingsShowTheCompanyAsTheServerHoldsItOpenItsListsAndTheNextInvoiceTakesTheSaleText()
        {
            program.OpenCompany();

            OpenFromMenu(program, SharedStrings.SettingsTitle);
            // Kept so the save state can be read after all the tabs have been visited.
            var settings = program.Phone.Shown<SettingsViewModel>();

            // The first wait also covers the tab's first binding before the other tab-0 texts are
            // compared.
            program.Phone.Until(() => TabText(0, Resource.Id.companyNameTextView) == StartedProgram.Company, "the company's name");
            Shows(0, (Resource.Id.icTextView, "27082440"), (Resource.Id.cityTextView, "Brno"));
            // Tab 1 holds the sale settings. For the layout and switch ids, the compared text is
            // the localized text they show.
            Shows(1, (Resource.Id.invDateDueTextView, "14"),
                (Resource.Id.vatTypeLayout, SharedStrings.PriceTypeNoDPH), // the company's prices without VAT, by their name
                (Resource.Id.settingsSaleIsDocumentItemsGroupingAllowedGroupSwitch, SharedStrings.IsDocumentItemsGroupingAllowedEnabled),
                (Resource.Id.settingsPrintIsQrCodeGeneratingEnabledForPdfSwitchTextSwitch, SharedStrings.IsQrCodeGeneratingEnabledForPdfEnabled),
                (Resource.Id.invTextTextView, "Fakturujeme vám za dodané zboží:"));
            Shows(5, (Resource.Id.mailingTextTextView, "Dobrý den, v příloze vám zasíláme doklad."));
            // Tabs 2, 3 and 4 hold lists; each call opens the row with that title and reads one
            // field of its detail.
            Assert.Equal("2001234567", OpenRow<BankAccountActivity>(2, "Běžný účet", Resource.Id.bankAccountText));
            Assert.Equal("Hlavní pokladna", OpenRow<DetailCashRegisterActivity>(3, "Hlavní pokladna", Resource.Id.nameTextView));
            Assert.Equal("Kartou", OpenRow<PaymentTypeActivity>(4, "Kartou", Resource.Id.nameTextView));
            // Reading and opening rows changes nothing, so the save button must stay disabled.
            Assert.False(settings.IsSaveBtnEnabled);

            OpenFromMenu(program, SharedStrings.InvoiceFVList);
            program.Phone.Tap(Resource.Id.fab);
            program.Phone.Screen<IssuedInvoiceActivity>();
            // The new invoice's text must equal the sale tab's invoice text checked above.
            program.Phone.Until(() => program.Phone.Text(Resource.Id.DocText) == "Fakturujeme vám za dodané zboží:", "the sale settings' text on the new invoice");
            program.Phone.Back();
            program.MainScreen();
        }
    }
}
