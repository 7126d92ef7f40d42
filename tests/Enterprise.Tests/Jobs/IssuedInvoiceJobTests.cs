/*
 * Drives the app's issued invoices through the shared started program. The tests list, search,
 * filter, create, edit and delete an invoice and refuse one without items. They pay an invoice in
 * part and in full, from this phone, from another client or with a cash receipt, and make a
 * corrective tax document from it. Shared steps such as opening an agenda list, creating a
 * document, a row's action menu and waiting for a save come from OrderJobTests. The other client,
 * built on the same server URL and company, reads records through the server's API and puts
 * payments or receipts there. This phone sees them after a synchronization or when it pays.
 * Expected amounts go through Price, so they follow the current UI culture.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.Filters;
using Pohoda.Droid.Views.Fragments.Documents.CashTransaction;
using Pohoda.Droid.Views.Pickers;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Issued invoices, their payments and the documents made from them.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class IssuedInvoiceJobTests
    {
        private readonly StartedProgram program;

        public IssuedInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>
        /// Uses the order tests' row reader, so rows are compared in the same joined text form:
        /// number, partner and total separated by spaces.
        /// </summary>
        private System.Collections.Generic.List<string> Rows(int listId) => OrderJobTests.Rows(Phone, listId);

        /// <summary>An amount as the screens show it (the program's price converter).</summary>
        private static string Price(decimal amount) => amount.ToString("N2", CultureInfo.CurrentUICulture) + " " + SharedStrings.HomeCurrencyShortcut;

        /// <summary>Opens the invoice of that number from the list and waits for its header.</summary>
        private IssuedInvoiceViewModel OpenInvoice(string number)
        {
            // Taps the row by its number text, so that number must be on a row on screen.
            Phone.TapText(number);
            Phone.Screen<IssuedInvoiceActivity>();
            var invoice = Phone.Shown<IssuedInvoiceViewModel>();
            // The number on the header shows that this invoice, not a blank one, is displayed.
            Phone.Until(() => Phone.Text(Resource.Id.documentNumberTextView) == number, "invoice " + number + " on its header");
            return invoice;
        }

        [Fact]
        public void IssuedInvoicesAreListedSearchedFilteredCreatedEditedDeletedAndRefusedWithoutItems()
        {
            // The first wait needs two server invoices listed. The list then read becomes the
            // baseline for the later comparisons.
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            Phone.Until(() => Rows(Resource.Id.list).Contains("FV000001 Alfa Servis s.r.o. 1588,8") && Rows(Resource.Id.list).Contains("FV000002 Beta Market a.s. 2557,7"), "the server's invoices listed");
            // The baseline: search, filter, delete and the refused save must each give back
            // exactly these rows in this order.
            var listed = Rows(Resource.Id.list);

            Phone.Search("FV000002");
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(new[] { "FV000002 Beta Market a.s. 2557,7" }), "the invoice searched for");
            // An empty search brings back every row.
            Phone.Search("");
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(listed), "the whole list again");

            Phone.TapMenu(Resource.Id.menu_filter);
            Phone.Screen<IssuedInvoiceAgendaFilterActivity>();
            Phone.TapText(SharedStrings.LQAmount);
            // The bounds from 2500 to 2600 keep only the invoice whose total lies between them:
            // 2557,7 passes and 1588,8 does not.
            Phone.Type(Resource.Id.filter_amount_numeric_value_from, "2500");
            Phone.Type(Resource.Id.filter_amount_numeric_value_to, "2600");
            Phone.TapMenu(Resource.Id.action_apply);
            Phone.Screen<MainActivity>();
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(new[] { "FV000002 Beta Market a.s. 2557,7" }), "the invoices from 2500 to 2600");
            Phone.TapMenu(Resource.Id.menu_filter);
            Phone.Screen<IssuedInvoiceAgendaFilterActivity>();
            Phone.TapText(SharedStrings.LQAmount);
            // Emptying both bounds and applying again removes the amount filter.
            Phone.Type(Resource.Id.filter_amount_numeric_value_from, "");
            Phone.Type(Resource.Id.filter_amount_numeric_value_to, "");
            Phone.TapMenu(Resource.Id.action_apply);
            Phone.Screen<MainActivity>();
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(listed), "the whole list, unfiltered");
            OpenInvoice("FV000001"); // the server's invoice, by transfer: its payment tab shows the company's bank account
            Phone.TapText(SharedStrings.TabPayment);
            Phone.Until(() => Phone.Text(Resource.Id.bankAccountSpinner) == "Běžný účet", "the server invoice's bank account");
            Phone.Back();
            Phone.Screen<MainActivity>();

            // A new invoice: a partner, a stock item and a typed item; its VAT recapitulation and total.
            var last = listed.Select(row => row.Split(' ')[0]).Where(number => Regex.IsMatch(number, "^FV[0-9]{6}$")).Max(number => int.Parse(number.Substring(2)));
            Phone.Tap(Resource.Id.fab);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Shown<IssuedInvoiceViewModel>();
            Phone.Until(() => Phone.Text(Resource.Id.documentNumberTextView) != "", "the new invoice's number"); // shown once its series answers
            var next = Phone.Text(Resource.Id.documentNumberTextView); // the series' next number: past the listed ones (other tests may have used some since the list was loaded)
            Assert.Matches("^FV[0-9]{6}$", next);
            Assert.True(int.Parse(next.Substring(2)) > last, next + " follows FV" + last.ToString("000000"));
            // The partner is picked in the partner picker and shows on the header once the picker
            // closes.
            Phone.Tap(Resource.Id.businessPartnerImageButton);
            Phone.Screen<BusinessPartnerPickerActivity>();
            Phone.TapText("Alfa Servis s.r.o.");
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Until(() => Phone.Text(Resource.Id.businessPartnerTextView) == "Alfa Servis s.r.o.", "the partner on the header");
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.pickItemTemplateCommandFab);
            Phone.Screen<ItemTemplatePickerActivity>();
            Phone.Search("KAVA01"); // its code typed: the one item found is picked, and the search is cleared for the next code
            Phone.Until(() => Rows(Resource.Id.MVxRecyclerView).Any(row => row.StartsWith("Káva zrnková 1 kg KAVA01 1 ")), "the item found by its code, picked");
            // The save-template menu item confirms the picked item and returns to the invoice with
            // one unit of it.
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Until(() => Rows(Resource.Id.recyclerView).Contains("Káva zrnková 1 kg 1"), "the stock item on the invoice");
            Phone.Tap(Resource.Id.newItemCommandFab);
            Phone.Screen<IssuedInvoiceItemActivity>();
            // A typed item with quantity 2 at 500, so 1000 before VAT. Saving from the item screen
            // returns to the invoice.
            Phone.Type(Resource.Id.nameMultiLineTextView, "Montáž");
            Phone.Type(Resource.Id.quantityEditText, "2");
            Phone.Type(Resource.Id.unitPriceEditText, "500");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Until(() => Rows(Resource.Id.recyclerView).SequenceEqual(new[] { "Káva zrnková 1 kg 1", "Montáž 2" }), "both items on the invoice");
            Phone.TapText(SharedStrings.TabPayment); // by transfer, the company's default: the company's bank account
            Phone.Until(() => Phone.Text(Resource.Id.bankAccountSpinner) == "Běžný účet", "the new invoice's bank account");
            Phone.TapText(SharedStrings.DocVatTitle);
            // The recapitulation: 1000 at 21 % gives 210 of VAT, the stock item's 450 at 12 %
            // gives 54, and the total is 1000 + 210 + 450 + 54 = 1714, the amount the list row
            // shows later.
            Assert.Equal(new[] { "21 %", Price(1000m), Price(210m), "12 %", Price(450m), Price(54m), Price(1714m) },
                new[] { Resource.Id.basicVatRateTextView, Resource.Id.priceHighTextView, Resource.Id.priceHighVATTextView, Resource.Id.firstReducedVatRateTextView, Resource.Id.priceLowTextView, Resource.Id.priceLowVATTextView, Resource.Id.totalPriceTextView }.Select(Phone.Text));
            // The same edit-mode item saves the invoice; OrderJobTests.Saved waits for the save to
            // finish.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Phone.Back();
            Phone.Screen<MainActivity>();
            Phone.Until(() => Rows(Resource.Id.list).Contains(next + " Alfa Servis s.r.o. 1714"), "the new invoice listed under its number");

            // Edited and saved again.
            OpenInvoice(next);
            // Back into edit mode on the saved invoice; Phone.Editing waits for it.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Editing();
            Phone.Type(Resource.Id.DocText, "Montáž a káva");
            Phone.TapText(SharedStrings.TabPayment); // paid by card (a new invoice is paid by transfer, the company's default), its variable symbol typed
            // The saved invoice still has the transfer payment type it was created with.
            Assert.Equal("Příkazem", Phone.Text(Resource.Id.paymentTypeSpinner));
            Enterprise.Tests.Devices.DeviceScreens.PickText(Phone, Resource.Id.paymentTypeSpinner, "Hotově"); // by cash: the cash register instead of the bank account
            // Cash both sets a cash register and hides the bank account spinner (Gone, not just
            // empty).
            Phone.Until(() => Phone.Text(Resource.Id.cashRegisterSpinner) == "Hlavní pokladna" && Phone.Activity.FindViewById(Resource.Id.bankAccountSpinner).Visibility == ViewStates.Gone, "the cash register instead of the bank account");
            // Card is the type that is saved, together with a variable symbol.
            Enterprise.Tests.Devices.DeviceScreens.PickText(Phone, Resource.Id.paymentTypeSpinner, "Kartou");
            Phone.Type(Resource.Id.variableSymbol, "77001234");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Phone.Back();
            // Reopened from the list to read what was stored, not what the open screen kept.
            OpenInvoice(next);
            Assert.Equal("Montáž a káva", Phone.Text(Resource.Id.DocText));
            Phone.TapText(SharedStrings.TabPayment);
            Assert.Equal(new[] { "Kartou", "77001234" }, new[] { Resource.Id.paymentTypeSpinner, Resource.Id.variableSymbol }.Select(Phone.Text));
            Phone.Back();
            Phone.Screen<MainActivity>();
            var list = Phone.Shown<IssuedInvoiceListViewModel>(); // any synchronization has ended: the program deletes nothing while one runs (SyncDeleteItem)
            Phone.Until(() => !list.IsLoadListInProgress, "the list loaded"); // as it comes back: a load ending after the delete would list the invoice again

            // Deleted from its row's action menu, asked first.
            var rows = Phone.View<ViewGroup>(Resource.Id.list);
            // Single fails the test if no attached row, or more than one, shows the number. The
            // cast expects every child to hold a TextView with that id.
            Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt)
                .Single(row => ((TextView)row.FindViewById(Resource.Id.documentNumberTextView)).Text == next)
                .FindViewById(Resource.Id.bn_more).PerformClick();
            Phone.TapMenu(SharedStrings.ListItemActionDelete);
            // The confirmation names the invoice before the delete is accepted.
            Assert.Contains(next, Phone.Dialog().Message);
            Phone.Answer(DialogButtonType.Positive);
            // After the delete the list equals the baseline again.
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(listed), "the invoice deleted from the list");

            // Saved without items: refused with the code's message, not saved.
            Phone.Tap(Resource.Id.fab);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Shown<IssuedInvoiceViewModel>();
            // A new invoice with no items is refused on save with the items validation message.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Until(() => Phone.Message == SharedStrings.DocItemsValidationError, "the refusal's message");
            Phone.Back();
            // Leaving the unsaved invoice asks about losing data. Confirming returns to the list
            // without adding a row.
            Assert.Equal(SharedStrings.WarningDataLost, Phone.Dialog().Message);
            Phone.Answer(DialogButtonType.Positive);
            Phone.Screen<MainActivity>();
            Phone.Until(() => Rows(Resource.Id.list).SequenceEqual(listed), "no invoice added");
        }

        /// <summary>On the invoice's liquidations tab: taps the button for a standalone payment, types the amount (else the rest to pay stays) and saves the payment.</summary>
        private void Pay(string amount = null)
        {
            Phone.Tap(Resource.Id.addStandaloneLiquidationCommandFab);
            Phone.Shown<IssuedInvoiceLiquidationViewModel>();
            if (amount != null)
                Phone.Type(Resource.Id.amountInForeignCurrencyEditText, amount);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            // Waits for the payment to be saved before going back to the invoice.
            Phone.Saved();
            Phone.Back();
            Phone.Screen<IssuedInvoiceActivity>();
        }

        [Fact]
        public void AnIssuedInvoicePaidInPartAndThenInFullListsItsPaymentsAndOffersNoMorePayment()
        {
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            // One item, quantity 1 at 1000, so 1210 with 21 % VAT. That is why the payments are
            // 500 and then 710.
            var number = OrderJobTests.CreateDocument<IssuedInvoiceViewModel, IssuedInvoiceActivity, IssuedInvoiceItemActivity>(Phone, "Delta Doprava s.r.o.", "Přeprava zboží", "1", "1000");
            OpenInvoice(number);
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            // Payment rows show the date in the device's short date format, followed by the
            // formatted amount.
            var today = System.DateTime.Today.ToShortDateString();
            Pay("500");
            Phone.Until(() => Rows(Resource.Id.recyclerView).SequenceEqual(new[] { today + " " + Price(500m) }), "the part payment listed");
            Assert.Equal(ViewStates.Visible, Phone.Activity.FindViewById(Resource.Id.fab_liq_menu).Visibility); // partly paid: the rest can be paid

            Pay(); // the rest to pay, as the payment screen offers it
            // Sorted before comparing because both payments have the same date and their order in
            // the list is not relied on. As text, the 500 row sorts first.
            Phone.Until(() => Rows(Resource.Id.recyclerView).OrderBy(row => row).SequenceEqual(new[] { today + " " + Price(500m), today + " " + Price(710m) }), "both payments listed");
            // Once 500 + 710 cover the 1210 total, the payment buttons go.
            Phone.Until(() => Phone.Activity.FindViewById(Resource.Id.fab_liq_menu).Visibility == ViewStates.Gone, "the payment buttons gone from the paid invoice");
            Phone.Back();
            Phone.Screen<MainActivity>();
            OrderJobTests.RowMenu(Phone, Resource.Id.list, number);
            // A paid invoice's row menu has no pay action. The popup is dismissed so it does not
            // stay open over later tests.
            Assert.DoesNotContain(SharedStrings.ListItemActionPay, OrderJobTests.Actions(Phone));
            PopupMenu.Showing.Last().Dismiss();
        }

        [Fact]
        public void AnInvoicePaidOnTheUsersOtherPhoneListsItsPaymentsHereAfterASynchronization()
        {
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            var number = OrderJobTests.CreateDocument<IssuedInvoiceViewModel, IssuedInvoiceActivity, IssuedInvoiceItemActivity>(Phone, "Delta Doprava s.r.o.", "Přeprava zboží", "1", "1000");
            var otherPhone = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company); // the same user on her other phone, which sends its two payments to the server
            System.Text.Json.Nodes.JsonNode invoice = null;
            // Polls the server's issued invoices until this phone's new invoice has arrived, and
            // keeps it for its Guid.
            Phone.Until(() => (invoice = otherPhone.Send(System.Net.Http.HttpMethod.Get, "issuedinvoice").AsArray().SingleOrDefault(d => (string)d["DocumentNumber"] == number)) != null, "the invoice on the server");
            // Two payments go straight onto the server, tied to the invoice by InvoiceGuid and
            // dated today, together the full 1210.
            foreach (var amount in new[] { 500, 710 })
                otherPhone.Send(System.Net.Http.HttpMethod.Put, "liquidation", System.Text.Json.Nodes.JsonNode.Parse("{\"Guid\":\"" + System.Guid.NewGuid() + "\",\"InvoiceGuid\":\"" + invoice["Guid"]
                    + "\",\"Date\":\"" + System.DateTime.Today.ToString("s") + "\",\"Amount\":" + amount + ",\"AmountInForeignCurrency\":" + amount + ",\"LiquidationOrigin\":\"ZAKLADNI_DOKLAD\"}"));

            // Only a synchronization brings the server's payments to this phone.
            Phone.Synchronize();
            OpenInvoice(number);
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            var today = System.DateTime.Today.ToShortDateString();
            Phone.Until(() => Rows(Resource.Id.recyclerView).OrderBy(row => row).SequenceEqual(new[] { today + " " + Price(500m), today + " " + Price(710m) }), "both payments listed with their dates and amounts");
            Phone.Back();
            Phone.Screen<MainActivity>();
        }

        /// <summary>The receipts listed: a row's number, partner and amount.</summary>
        private string[] Receipts()
        {
            // Reads the rows inside the cash transaction fragment and joins each row's number,
            // partner and price text with spaces.
            var rows = Phone.In<CashTransactionListFragment, ViewGroup>(Resource.Id.list);
            return Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt).Select(row => string.Join(" ", new[] { Resource.Id.documentNumberTextView, Resource.Id.documentPartnerTextView, Resource.Id.documentPriceTextView }.Select(id => row.FindViewById<TextView>(id).Text))).ToArray();
        }

        [Fact]
        public void AnIssuedInvoicePaidInPartWithAReceiptFromItsPayActionListsTheReceiptWithItsAmountAndThePayment()
        {
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            var number = OrderJobTests.CreateDocument<IssuedInvoiceViewModel, IssuedInvoiceActivity, IssuedInvoiceItemActivity>(Phone, "Delta Doprava s.r.o.", "Přeprava zboží", "1", "1000");
            OrderJobTests.RowMenu(Phone, Resource.Id.list, number);
            Phone.TapMenu(SharedStrings.ListItemActionPay);
            Phone.Dialog().PerformItemClick(1); // with a cash transaction (the first choice: a standalone payment)
            // Pays 400 of the 1210 through a cash receipt.
            Phone.Type(Resource.Id.dialog_pay_amount_to_pay, "400");
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => Phone.Message == SharedStrings.CTPayFinished, "the payment's message");

            OpenInvoice(number);
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            // The invoice lists a single payment of 400 dated today.
            Phone.Until(() => Rows(Resource.Id.recyclerView).SequenceEqual(new[] { System.DateTime.Today.ToShortDateString() + " " + Price(400m) }), "the payment listed");
            Phone.Back();
            OrderJobTests.OpenList<CashTransactionListViewModel>(program, SharedStrings.InvoicePDList);
            // The receipt number is matched by its pattern, since its value depends on the
            // receipts made before.
            Phone.Until(() => Receipts().Any(row => Regex.IsMatch(row, "^PP[0-9]{6} Delta Doprava s.r.o. 400$")), "the receipt listed with its amount");
        }

        [Fact]
        public void AReceiptWhoseNumberTheUsersOtherPhoneTookMeanwhileIsSentAgainUnderTheSeriesNextNumber()
        {
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            var number = OrderJobTests.CreateDocument<IssuedInvoiceViewModel, IssuedInvoiceActivity, IssuedInvoiceItemActivity>(Phone, "Delta Doprava s.r.o.", "Přeprava zboží", "1", "1000");
            // The user's other phone has paid 100 of it by a receipt under the next free number of the series, and not yet told the server's series.
            var otherPhone = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            System.Text.Json.Nodes.JsonNode invoice = null;
            Phone.Until(() => (invoice = otherPhone.Send(System.Net.Http.HttpMethod.Get, "issuedinvoice").AsArray().SingleOrDefault(d => (string)d["DocumentNumber"] == number)) != null, "the invoice on the server");
            // The company's cash register; Single fails the test unless there is exactly one.
            var cashRegister = (string)otherPhone.Send(System.Net.Http.HttpMethod.Get, "company/cashregister").AsArray().Single()["Guid"];
            var today = System.DateTime.Today.ToString("s");
            // Asks the server for the receipt series' next order for today's date in that
            // register.
            var order = (int)otherPhone.Send(System.Net.Http.HttpMethod.Get, "numericalserie?DocumentType=ReceiptCashTransaction&Date=" + today + "&CashRegisterGuid=" + cashRegister)["DocumentNumberOrder"];
            var held = otherPhone.Send(System.Net.Http.HttpMethod.Get, "receiptcashtransaction").AsArray().Select(d => (string)d["DocumentNumber"]).ToList();
            // Skips orders already held by receipts on the server: if PP000005 exists, order 6 is
            // tried next. The first free order becomes the taken number.
            while (held.Contains("PP" + order.ToString("000000")))
                order++;
            var taken = "PP" + order.ToString("000000");
            // The other client has the server draft a receipt that pays 100 of the invoice (the
            // POST to the concept endpoint), then puts that draft as a saved receipt under the
            // taken number.
            otherPhone.Send(System.Net.Http.HttpMethod.Put, "receiptcashtransaction", otherPhone.Send(System.Net.Http.HttpMethod.Post, "receiptcashtransaction/concept/liquidation", System.Text.Json.Nodes.JsonNode.Parse(
                "{\"CashTransaction\":{\"Guid\":\"" + System.Guid.NewGuid() + "\",\"DocumentNumber\":\"" + taken + "\",\"Date\":\"" + today + "\",\"TransactionType\":1,\"CashRegisterGuid\":\"" + cashRegister
                + "\"},\"LiquidationInfos\":[{\"Guid\":\"" + invoice["Guid"] + "\",\"Amount\":100,\"DocumentType\":\"IssuedInvoice\"}]}")));

            // The phone then pays 400 by receipt without having synchronized the other client's
            // receipt.
            OrderJobTests.RowMenu(Phone, Resource.Id.list, number);
            Phone.TapMenu(SharedStrings.ListItemActionPay);
            Phone.Dialog().PerformItemClick(1); // with a cash transaction
            Phone.Type(Resource.Id.dialog_pay_amount_to_pay, "400");
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => Phone.Message == SharedStrings.CTPayFinished, "the payment's message");

            // Finds the phone's payment among the invoice's payments by its amount of 400. Its
            // receipt must carry a receipt number other than the taken one.
            var payment = otherPhone.Send(System.Net.Http.HttpMethod.Get, "liquidation?InvoiceGuid=" + invoice["Guid"]).AsArray().Single(p => (decimal)p["Amount"] == 400m);
            Assert.Matches("^PP[0-9]{6}$", (string)payment["CashTransactionDocumentNumber"]);
            Assert.NotEqual(taken, (string)payment["CashTransactionDocumentNumber"]);
        }

        [Fact]
        public void ACorrectiveTaxDocumentMadeFromAnInvoicesActionsIsSavedAndListedWithTheInvoices()
        {
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            var number = OrderJobTests.CreateDocument<IssuedInvoiceViewModel, IssuedInvoiceActivity, IssuedInvoiceItemActivity>(Phone, "Beta Market a.s.", "Servis kávovaru", "2", "400");
            OrderJobTests.RowMenu(Phone, Resource.Id.list, number);
            Assert.DoesNotContain(SharedStrings.IssuedInvoiceCreditNote, OrderJobTests.Actions(Phone)); // credit and debit notes are the Slovak app's
            Phone.TapMenu(SharedStrings.IssuedInvoiceCorrectiveTaxDocument);
            Phone.Screen<IssuedInvoiceCorrectiveTaxDocumentActivity>();
            // The time just before the document's view model is shown, passed to
            // AfterTheConceptCheck.
            var opened = System.DateTime.UtcNow;
            Phone.Shown<IssuedInvoiceCorrectiveTaxDocumentViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            // The corrective document takes back the invoice's item with its quantity negated: 2
            // becomes -2.
            Phone.Until(() => Rows(Resource.Id.recyclerView).SequenceEqual(new[] { "Servis kávovaru -2" }), "the invoice's item taken back");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Phone.TapText(SharedStrings.DocHeaderTitle);
            var corrective = Phone.Text(Resource.Id.documentNumberTextView);
            Assert.Matches("^OD[0-9]{6}$", corrective);
            OrderJobTests.AfterTheConceptCheck(opened);
            Phone.Back();
            Phone.Screen<MainActivity>();
            // -968 is the 2 × 400 = 800 taken back plus 21 % VAT of 168, listed in the invoice
            // list.
            Phone.Until(() => Rows(Resource.Id.list).Contains(corrective + " Beta Market a.s. -968"), "the corrective tax document listed with the invoices");

            // On the server, the saved document names the invoice that it corrects.
            var server = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            // The invoice's Guid, read from the server by its number.
            var invoice = (string)server.Send(System.Net.Http.HttpMethod.Get, "issuedinvoice").AsArray().Single(d => (string)d["DocumentNumber"] == number)["Guid"];
            System.Text.Json.Nodes.JsonNode saved = null;
            // Polls until the corrective document has reached the server, then checks that
            // CorrectedDocumentGuid points to the invoice.
            Phone.Until(() => (saved = server.Send(System.Net.Http.HttpMethod.Get, "issuedinvoicecorrectivetaxdocument").AsArray().SingleOrDefault(d => (string)d["DocumentNumber"] == corrective)) != null, "the corrective tax document on the server");
            Assert.Equal(System.Guid.Parse(invoice), System.Guid.Parse((string)saved["CorrectedDocumentGuid"]));
        }
    }
}
