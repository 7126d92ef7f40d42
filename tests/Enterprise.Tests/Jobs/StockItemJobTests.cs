using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Stock items (the main menu's item templates).</summary>
    [Collection(StartedProgramCollection.Name)]
    public class StockItemJobTests
    {
        private readonly StartedProgram program;

        public StockItemJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>The item templates from the main menu, their list shown (reopened, the list is not loaded again).</summary>
        private ItemTemplateListViewModel StockItems()
        {
            program.OpenCompany();
            Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            Phone.TapText(SharedStrings.ItemTemplateListTitle);
            return Phone.Shown<ItemTemplateListViewModel>();
        }

        /// <summary>A price as the program shows it: two decimals in the app's culture and the home currency's shortcut.</summary>
        private static string Price(decimal amount) => amount.ToString("N2", System.Globalization.CultureInfo.CurrentUICulture) + " " + SharedStrings.HomeCurrencyShortcut;

        private System.Collections.Generic.List<string> Listed() => OrderJobTests.Rows(Phone, Resource.Id.list);

        /// <summary>Types a price as a person does: the field emptied first, then the digits (its filter takes numbers only).</summary>
        private void TypePrice(string price)
        {
            Phone.Type(Resource.Id.PriceSaleTextView, "");
            Phone.Type(Resource.Id.PriceSaleTextView, price);
        }

        /// <summary>Picks the row of the spinner that shows the text.</summary>
        private void PickText(int spinnerId, string text)
        {
            var spinner = Phone.View<Spinner>(spinnerId);
            Phone.Until(() => spinner.Adapter?.Count > 0, "the spinner's rows");
            Phone.Pick(spinnerId, Enumerable.Range(0, spinner.Adapter.Count).First(row => (spinner.Adapter.GetView(row, null, spinner) as TextView)?.Text == text));
        }

        /// <summary>What the program refuses while the synchronization runs (a saved item is sent at once) waits for it.</summary>
        private void SyncEnded() => Phone.Until(() => !SyncManager.Instance.IsBusy, "the synchronization to end");

        private static System.Collections.Generic.IEnumerable<TextView> Texts(View view) =>
            view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).OfType<TextView>() : Enumerable.Empty<TextView>();

        /// <summary>The item template picker's row of the item.</summary>
        private View PickerRow(string name)
        {
            var rows = Phone.View<ViewGroup>(Resource.Id.MVxRecyclerView);
            return Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt).First(row => (row.FindViewById(Resource.Id.itemTemplateNameTextView) as TextView)?.Text == name);
        }

        /// <summary>Taps save and waits until the screen shows the saved item (its actions in the menu), then goes back to the list.</summary>
        private void SaveAndLeave(ItemTemplateViewModel item)
        {
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Until(() => !item.IsInEditMode && Phone.Activity.OptionsMenu.FindItem(ItemTemplateActivity.ActionMenuId) != null, "the saved item's actions");
            Phone.Back();
            Phone.Screen<MainActivity>();
        }

        [Fact]
        public void StockItemsAreListed_Created_Edited_Deleted_FilteredByStorage_AndPickedIntoAnIssueSlip_TheirSerialNumbersAProFunction()
        {
            StockItems();
            Phone.Until(() => Listed().SequenceEqual(new[] { "Čaj zelený 100 g CAJ01", "Hrnek porcelánový HRNEK01", "Káva zrnková 1 kg KAVA01", "Kávovar pákový KAVOVAR01", "Mlýnek na kávu MLYNEK01" }), "the server's items listed");

            Phone.Tap(Resource.Id.fab_new);
            Phone.Screen<ItemTemplateActivity>();
            var item = Phone.Shown<ItemTemplateViewModel>();
            Phone.Type(Resource.Id.codeEditText, "KAVA02");
            Phone.Type(Resource.Id.nameEditText, "Káva mletá 250 g");
            TypePrice("150");
            Phone.Until(() => Phone.Text(Resource.Id.vatRateSpinner) == "21 %", "the company's VAT rate of issued documents");
            PickText(Resource.Id.vatRateSpinner, "12 %");
            Phone.Until(() => Phone.Text(Resource.Id.totalPriceTextView) == Price(168m), "the price with VAT");
            SaveAndLeave(item);
            Phone.Until(() => Listed().Contains("Káva mletá 250 g KAVA02"), "the new item listed");

            Phone.TapText("Káva mletá 250 g");
            item = Phone.Shown<ItemTemplateViewModel>();
            Phone.Until(() => Phone.Text(Resource.Id.vatRateSpinner) == "12 %" && Phone.Text(Resource.Id.totalPriceTextView) == Price(168m), "the saved item's VAT and price");
            Assert.Equal("168,00 Kč", Phone.Text(Resource.Id.totalPriceTextView)); // the Czech app's home currency
            Assert.Equal(150m, decimal.Parse(Phone.Text(Resource.Id.PriceSaleTextView))); // its price, as typed or as currency without the shortcut
            SyncEnded();
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Until(() => item.IsInEditMode, "edit mode");
            TypePrice("200");
            Phone.Until(() => Phone.Text(Resource.Id.totalPriceTextView) == Price(224m), "the new price with VAT");
            SaveAndLeave(item);

            SyncEnded();
            OrderJobTests.RowMenu(Phone, Resource.Id.list, "Káva mletá 250 g");
            Phone.TapMenu(SharedStrings.ListItemActionDelete);
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => !Listed().Contains("Káva mletá 250 g KAVA02") && Listed().Count == 5, "the item deleted");

            Phone.TapMenu(Resource.Id.WarehouseFilterMenu);
            Phone.Screen<Pohoda.Droid.Views.WarehouseFilters.ItemTemplateWarehouseFilterActivity>();
            Phone.TapText("PRODEJNA");
            Phone.TapMenu(Resource.Id.action_filter_apply);
            Phone.Screen<MainActivity>();
            Phone.Until(() => Listed().SequenceEqual(new[] { "Kávovar pákový KAVOVAR01" }) && Phone.Text(Resource.Id.selectedWarehouse) == "PRODEJNA", "the items of the shop's storage");
            Phone.TapText("Kávovar pákový");
            Phone.Shown<ItemTemplateViewModel>();
            Phone.TapText(SharedStrings.ItemTemplateRegistrationNumbers);
            Phone.Until(() => Texts(Phone.In<Pohoda.Droid.Views.Fragments.ItemTemplates.ItemTemplateRegistrationNumberListChildFragment, View>(Resource.Id.contentRecyclerView).Parent)
                .Any(text => text.Text == SharedStrings.ProFunctionInfo && text.Visibility == ViewStates.Visible), "the serial numbers' tab telling that they are a PRO function");
            Phone.Back();
            Phone.Screen<MainActivity>();
            Phone.Tap(Resource.Id.rootWarehouse);
            Phone.Until(() => Listed().Count == 5, "the items of every storage");

            // Picked into a new issue slip with quantities; the coffee machine's serial numbers are hidden (the licence is refused).
            OrderJobTests.OpenList<Pohoda.Core.ViewModels.Documents.IssueSlips.IssueSlipListViewModel>(program, SharedStrings.IssueSlipListTitle);
            Phone.Tap(Resource.Id.fab);
            Phone.Screen<Pohoda.Droid.Views.Documents.IssueSlipActivity>();
            Phone.Shown<Pohoda.Core.ViewModels.Documents.IssueSlips.IssueSlipViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.pickItemTemplateCommandFab);
            Phone.Screen<Pohoda.Droid.Views.Pickers.ItemTemplatePickerActivity>();
            Phone.TapText("Hrnek porcelánový");
            PickerRow("Hrnek porcelánový").FindViewById(Resource.Id.incrementTransferredQuantityImageButton).PerformClick();
            Phone.TapText("Kávovar pákový");
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.MVxRecyclerView).Any(row => row.StartsWith("Hrnek porcelánový HRNEK01 2 "))
                && OrderJobTests.Rows(Phone, Resource.Id.MVxRecyclerView).Any(row => row.StartsWith("Kávovar pákový KAVOVAR01 1 ")), "the picked quantities");
            Assert.NotEqual(ViewStates.Visible, PickerRow("Kávovar pákový").FindViewById(Resource.Id.registrationNumberCountTextView).Visibility);
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<Pohoda.Droid.Views.Documents.IssueSlipActivity>();
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.recyclerView).SequenceEqual(new[] { "Hrnek porcelánový 2", "Kávovar pákový 1" }), "the picked items on the issue slip");
            Phone.Back();
            Phone.Screen<MainActivity>();

            program.LogOut(); // the next tests start on a main screen opened afresh (on this one kept, the issued invoice job's deleted invoice stayed listed)
        }
    }
}
