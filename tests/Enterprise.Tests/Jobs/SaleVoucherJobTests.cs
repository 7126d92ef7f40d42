/*
 * Checks sale vouchers through their screens and against the server. A voucher without items is
 * refused with a timed message and is neither listed nor uploaded. A voucher with two items paid
 * in cash saves the rounded total as the received payment and returns the change. The refund made
 * from it is saved with negated amounts, and each of its items refers back to the item it refunds.
 * AddItem fills and confirms one item line, and MenuTitles flattens the options menu, submenus
 * included, so the refund action can be looked for anywhere in it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Views;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Sale vouchers from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class SaleVoucherJobTests
    {
        private readonly StartedProgram program;

        public SaleVoucherJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>Adds an item on the voucher's items tab: the new item button, its name, quantity and price typed (prices typed whole, each over the one before), saved.</summary>
        private void AddItem(string name, string quantity, params string[] prices)
        {
            // The helper always starts from the items tab and ends back on the voucher screen.
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.newItemCommandFab);
            Phone.Screen<SaleVoucherItemActivity>();
            Phone.Type(Resource.Id.nameMultiLineTextView, name);
            Phone.Type(Resource.Id.quantityEditText, quantity);
            // Each price replaces the one typed before it, so the last one is what counts.
            foreach (var price in prices)
                Phone.Type(Resource.Id.unitPriceEditText, price);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<SaleVoucherActivity>();
        }

        /// <summary>
        /// Each item's title comes first, followed by its submenu's titles, recursively. A null
        /// menu counts as size 0, so an item without a submenu adds only its own title.
        /// </summary>
        private static IEnumerable<string> MenuTitles(IMenu menu) => Enumerable.Range(0, menu?.Size() ?? 0)
            .SelectMany(i => MenuTitles(menu.GetItem(i).SubMenu).Prepend(menu.GetItem(i).TitleFormatted?.ToString()));

        [Fact]
        public void AVoucherWithoutItemsIsRefusedWithTheProgramsMessageAndNotSaved()
        {
            OrderJobTests.OpenList<SaleVoucherListViewModel>(program, SharedStrings.InvoicePRList);
            Phone.TapIn<SaleVoucherListFragment>(Resource.Id.fab);
            Phone.Screen<SaleVoucherActivity>();
            var voucher = Phone.Shown<SaleVoucherViewModel>();
            Phone.Type(Resource.Id.DocText, "Bez položek");

            Phone.TapMenu(Resource.Id.action_edit_mode);

            Phone.Until(() => Phone.Message == SharedStrings.DocItemsValidationError, "the program's message");
            // The time is taken once the message appears, to measure how long it stays.
            var seen = System.DateTime.UtcNow;
            Assert.True(voucher.IsInEditMode);
            Phone.Until(() => Phone.Message == null, "the message gone after its time");
            Assert.True(System.DateTime.UtcNow - seen > System.TimeSpan.FromSeconds(2), "The message went at once."); // a long one: about 3.5 s
            // The refused concept's number is kept to check that it is never listed.
            var refused = voucher.Data.DocumentNumber;
            Phone.Back();
            // A positive answer to the prompt about losing unsaved data leaves the concept
            // unsaved.
            Phone.Answer(DialogButtonType.Positive);
            Phone.Screen<MainActivity>();
            Assert.DoesNotContain(refused, Phone.ListedNumbers<SaleVoucherListFragment>()); // (other tests' vouchers may come into the list meanwhile)
            // The server is checked by the voucher's text, since the refused voucher's number was
            // never saved.
            Assert.DoesNotContain(new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company).Send(HttpMethod.Get, "salevoucher").AsArray(),
                d => (string)d["Text"] == "Bez položek");
        }

        [Fact]
        public void AVoucherWithTwoItemsPaidInCashIsSavedAndItsRefundIsSavedAsARefundingVoucher()
        {
            OrderJobTests.OpenList<SaleVoucherListViewModel>(program, SharedStrings.InvoicePRList);
            Phone.TapIn<SaleVoucherListFragment>(Resource.Id.fab);
            Phone.Screen<SaleVoucherActivity>();
            var voucher = Phone.Shown<SaleVoucherViewModel>();
            Phone.Type(Resource.Id.DocText, "Prodej v kavárně");
            AddItem("Káva", "2", "50");
            AddItem("Dort", "1", "79,90", "80,00"); // the price corrected, typed whole over the one before

            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            // The first payment row is opened to edit the cash payment.
            Phone.In<SaleVoucherPaymentListChildFragment, Android.Views.ViewGroup>(Resource.Id.recyclerView).GetChildAt(0).PerformClick();
            Phone.Screen<SaleVoucherPaymentActivity>();
            Assert.Equal("Hotově", Phone.Text(Resource.Id.paymentTypeSpinner));
            Phone.Type(Resource.Id.FragmentInputPaymentReceivedAmount, ""); // emptied, no number: the amount stays as it was
            Phone.Type(Resource.Id.FragmentInputPaymentReceivedAmount, "500");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<SaleVoucherActivity>();
            Assert.StartsWith("500", Phone.Text(Resource.Id.totalReceivedAmountTextView));
            Assert.StartsWith("282", Phone.Text(Resource.Id.returnedAmountTextView)); // 2 x 50 and 80, with VAT at 21 %: 217.80, 218 in cash

            // Leaving edit mode on the voucher is what saves it.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Phone.TapText(SharedStrings.DocHeaderTitle);
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            Assert.Matches("^PR[0-9]{6}$", number);

            // The refund is made from the saved voucher's own menu.
            Phone.TapMenu(SharedStrings.ListItemActionRefund);
            // Waits until a different view model instance is shown, which is the refund's concept.
            Phone.Until(() => Phone.Shown<SaleVoucherViewModel>() != voucher, "the refund's concept on its screen");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Phone.TapText(SharedStrings.DocHeaderTitle);
            var refund = Phone.Text(Resource.Id.documentNumberTextView);
            Assert.Matches("^PR[0-9]{6}$", refund);
            Assert.NotEqual(number, refund);
            Assert.DoesNotContain(SharedStrings.ListItemActionRefund, MenuTitles(Phone.Activity.OptionsMenu)); // a refund is not refunded again
            Phone.Back();
            // The first Back leaves the refund and the second leaves the voucher.
            Phone.Back();
            Phone.Screen<MainActivity>();
            Phone.Until(() => Phone.ListedNumbers<SaleVoucherListFragment>().Contains(number), "the voucher listed");

            var saved = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company).Send(HttpMethod.Get, "salevoucher").AsArray();
            var sold = saved.Single(d => (string)d["DocumentNumber"] == number);
            var refunding = saved.Single(d => (string)d["DocumentNumber"] == refund);
            // The saved payment is the total of 218, not the 500 that was received.
            Assert.Equal(218m, (decimal)sold["TotalPriceWithVAT"]);
            Assert.Equal(218m, (decimal)sold["SaleVoucherPayments"].AsArray().Single()["ReceivedAmount"]);
            // The refund is stored as a refunding document bound to the sold voucher, with its
            // total and payment both at −218.
            Assert.Equal("RefundingDocumentWithBinding", (string)refunding["RefundDocumentType"]);
            Assert.Equal(-218m, (decimal)refunding["TotalPriceWithVAT"]);
            Assert.Equal(-218m, (decimal)refunding["SaleVoucherPayments"].AsArray().Single()["ReceivedAmount"]);
            // Each refunding item refers to the Guid of the sold item in the same position, so the
            // order of the items must match too.
            Assert.Equal(sold["Items"].AsArray().Select(i => System.Guid.Parse((string)i["Guid"])),
                refunding["Items"].AsArray().Select(i => System.Guid.Parse((string)i["RefundedDocumentItemGuid"])));
        }
    }
}
