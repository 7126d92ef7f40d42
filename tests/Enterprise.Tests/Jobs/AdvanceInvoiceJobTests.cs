/*
 * Advance invoices are taken through the phone's screens and the server: created with two VAT
 * rates, partly paid by a second client over the server's REST API, paid for the rest on the
 * phone, and then deducted on an issued invoice. OrderJobTests helpers open lists, create
 * documents and read list rows. SalesScreens.OtherClient reads and writes server data, and
 * Phone.Synchronize brings those writes onto the phone. Both tests create their own advance
 * invoice and look it up by the number the phone gave it, so they do not depend on each other.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.Fragments.Documents.CashTransaction;
using Pohoda.Droid.Views.Pickers;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Advance invoices, from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class AdvanceInvoiceJobTests
    {
        /// <summary>
        /// The customer is picked on the documents and is also expected in list rows and on the
        /// invoice header.
        /// </summary>
        private const string Customer = "Epsilon Kavárna s.r.o.";

        private readonly StartedProgram program;

        public AdvanceInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>
        /// Amounts are formatted as the screens show them: two decimals with group separators in
        /// the current UI culture, then the home currency shortcut, e.g. 3852 → "3 852,00" plus the
        /// shortcut in a culture that groups with spaces and uses decimal commas.
        /// </summary>
        private static string Price(decimal amount) => amount.ToString("N2", System.Globalization.CultureInfo.CurrentUICulture) + " " + SharedStrings.HomeCurrencyShortcut;

        [Fact]
        public void AnAdvanceInvoiceIsSavedItsPaymentMakesItsTaxDocumentAndAnIssuedInvoiceDeductsIt()
        {
            OrderJobTests.OpenList<AdvanceInvoiceListViewModel>(program, SharedStrings.AdvanceInvoiceTitle);
            // Waiting for the server's own advance invoice shows that the list has loaded before a
            // new document is created.
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.list).Contains("ZF000001 Alfa Servis s.r.o. 5000"), "the server's advance invoice listed with its total");
            // Totals with VAT: 4000 × 1.21 = 4840 and 3 × 450 × 1.12 = 1512, which sum to 6352.
            var advanceNumber = OrderJobTests.CreateDocument<AdvanceInvoiceViewModel, AdvanceInvoiceActivity, AdvanceInvoiceItemActivity>(Phone, Customer, "Záloha na montáž", "1", "4000", () =>
            {
                // A second item at the reduced rate: 4 000 at 21 % and 3 × 450 at 12 %, 6 352,00 in all.
                Phone.Tap(Resource.Id.newItemCommandFab);
                Phone.Screen<AdvanceInvoiceItemActivity>();
                Phone.Type(Resource.Id.nameMultiLineTextView, "Materiál");
                Phone.Type(Resource.Id.quantityEditText, "3");
                Phone.Type(Resource.Id.unitPriceEditText, "450");
                var rates = Phone.View<Android.Widget.Spinner>(Resource.Id.rateVatSpinner); // the first of the two reduced rates of 12 %
                // First is used because two rows show "12 %"; Single would throw.
                Phone.Pick(Resource.Id.rateVatSpinner, Enumerable.Range(0, rates.Adapter.Count).First(row => (rates.Adapter.GetView(row, null, rates) as Android.Widget.TextView)?.Text == "12 %"));
                Phone.TapMenu(Resource.Id.action_edit_mode);
                Phone.Screen<AdvanceInvoiceActivity>();
                // The second item must be listed before the creating helper goes on to save.
                Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.recyclerView).Contains("Materiál 3"), "the second item listed");
            });
            Assert.Matches("^ZF\\d{6}$", advanceNumber);

            // The user's other client pays 2 500 of it on the server by a receipt, as the program makes one. Synchronized, the phone
            // pays the rest by a new receipt: its pay button, the advance invoice picked at what is left to pay. The tax document made
            // from the receipt's actions has that rest for its total, each rate's VAT from its share of it.
            var otherClient = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            JsonNode advance = null;
            // SingleOrDefault returns null until the phone's saved invoice reaches the server, so
            // the query is repeated.
            Phone.Until(() => (advance = otherClient.Send(HttpMethod.Get, "advanceinvoice").AsArray().SingleOrDefault(d => (string)d["DocumentNumber"] == advanceNumber)) != null, "the advance invoice on the server");
            Assert.Equal(6352m, (decimal)advance["TotalPriceWithVAT"]);
            // The POST returns a receipt concept paying 2500 of the advance, and the PUT saves
            // that concept. Its number is "PP9" followed by the advance number from index 3
            // onwards, e.g. ZF000123 → PP900123, so each run's receipt number differs.
            otherClient.Send(HttpMethod.Put, "receiptcashtransaction", otherClient.Send(HttpMethod.Post, "receiptcashtransaction/concept/liquidation", JsonNode.Parse(
                "{\"CashTransaction\":{\"Guid\":\"" + Guid.NewGuid() + "\",\"DocumentNumber\":\"PP9" + advanceNumber.Substring(3) + "\",\"Date\":\"" + DateTime.Today.ToString("s") + "\",\"TransactionType\":1,\"CashRegisterGuid\":\""
                + otherClient.Send(HttpMethod.Get, "company/cashregister").AsArray().Single()["Guid"] + "\"},\"LiquidationInfos\":[{\"Guid\":\"" + advance["Guid"] + "\",\"Amount\":2500,\"DocumentType\":\"AdvanceInvoice\"}]}")));
            // Synchronizing brings the server's receipt onto the phone, so the rest to pay drops
            // to 6352 − 2500 = 3852.
            Phone.Synchronize();
            OrderJobTests.OpenList<CashTransactionListViewModel>(program, SharedStrings.InvoicePDList);
            Phone.TapIn<CashTransactionListFragment>(Resource.Id.addReceiptCashTransactionFab);
            var receipt = Phone.Shown<ReceiptCashTransactionViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.payDocumentCommandFab);
            Phone.Screen<ReceiptCashTransactionPaymentPickerActivity>();
            var toPay = Phone.Shown<DocumentPaymentPickerViewModel<ReceiptCashTransaction, ReceiptCashTransactionItem>>();
            // Items stays null until the picker has loaded, hence the null check inside the wait.
            Phone.Until(() => toPay.Items?.Any(row => row.DocumentNumber == advanceNumber && row.RestToPay == 3852m) == true, "the advance invoice offered with the rest to pay");
            // The row's index in Items is used as its position in the recycler view.
            Phone.Pick(Resource.Id.MVxRecyclerView, toPay.Items.IndexOf(toPay.Items.Single(row => row.DocumentNumber == advanceNumber)));
            Phone.Until(() => toPay.Items.Single(row => row.DocumentNumber == advanceNumber).AmountToPay == 3852m, "the rest picked to pay");
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<ReceiptCashTransactionActivity>();
            Phone.Until(() => receipt.Data.Items.Any(i => i.AdvanceInvoiceGuid == Guid.Parse((string)advance["Guid"])), "the payment in the receipt");
            // The receipt's total is the amount it pays, 3852.
            Assert.Equal(3852m, receipt.Data.TotalPriceWithVAT);
            Phone.TapText(SharedStrings.DocHeaderTitle);
            Phone.Type(Resource.Id.DocText, "Doplatek zálohy");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            var receiptNumber = Phone.Text(Resource.Id.documentNumberTextView);
            Phone.Back();
            Phone.Screen<MainActivity>();
            // The saved receipt's row menu offers the action that makes the advance's tax document
            // from it.
            OrderJobTests.RowMenu(Phone, Resource.Id.list, receiptNumber);
            Phone.TapMenu(SharedStrings.ListItemActionCreateAdvanceInvoiceTaxDocument);
            Phone.Screen<AdvanceInvoiceTaxDocumentActivity>();
            Phone.Shown<AdvanceInvoiceTaxDocumentViewModel>();
            string taxDocumentNumber = null;
            // The number is captured inside the wait; ?? "" keeps IsMatch from getting null before
            // the view shows text.
            Phone.Until(() => System.Text.RegularExpressions.Regex.IsMatch(taxDocumentNumber = Phone.Text(Resource.Id.documentNumberTextView) ?? "", "^ZD\\d{6}$"), "the tax document's number");
            Phone.TapText(SharedStrings.DocVatTitle);
            Phone.Until(() => Phone.Text(Resource.Id.totalPriceTextView) == Price(3852m), "the tax document's total, the rest paid");
            // 3852 is split by each rate's share of 6352: 4840 × 3852 / 6352 = 2935.09, i.e.
            // 2425.69 + 509.40 at 21 %; the remaining 916.91 is 818.67 + 98.24 at 12 %.
            Assert.Equal(new[] { "21 %", Price(2425.69m), Price(509.40m), "12 %", Price(818.67m), Price(98.24m) },
                new[] { Resource.Id.basicVatRateTextView, Resource.Id.priceHighTextView, Resource.Id.priceHighVATTextView, Resource.Id.firstReducedVatRateTextView, Resource.Id.priceLowTextView, Resource.Id.priceLowVATTextView }.Select(Phone.Text));
            Phone.Back();

            OrderJobTests.OpenList<AdvanceInvoiceTaxDocumentListViewModel>(program, SharedStrings.AdvanceInvoiceTaxDocumentTitle);
            // The tax document's row ends with its total, the 3852 paid by the phone's receipt.
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.list).Contains(taxDocumentNumber + " " + Customer + " 3852"), "the tax document listed with its total, the rest paid");

            // A new issued invoice for the customer deducts the advance: the transfer button's choice, the advance ticked.
            OrderJobTests.OpenList<IssuedInvoiceListViewModel>(program, SharedStrings.InvoiceFVList);
            Phone.Tap(Resource.Id.fab);
            var invoice = Phone.Shown<IssuedInvoiceViewModel>();
            Phone.Tap(Resource.Id.businessPartnerImageButton);
            Phone.Screen<BusinessPartnerPickerActivity>();
            Phone.TapText(Customer);
            Phone.Until(() => Phone.Text(Resource.Id.businessPartnerTextView) == Customer, "the customer on the header");
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.documentTransferCommandFab);
            Phone.Dialog().PerformItemClick(2); // the transfer choices: from an order, from an issue slip, the deduction
            var picker = Phone.Shown<AdvanceInvoiceDeductionPickerViewModel>();
            // The picker loads its list twice and a load clears the ticks: the advance invoice is tapped until its tick stays.
            var ticked = DateTime.MaxValue;
            // MaxValue means the row has not yet been seen ticked. Each poll during a load, or
            // while the row is unticked, resets the timer and taps the row, but only when no load
            // is running. The wait passes once the tick has held for 500 ms, so a later load that
            // clears it restarts the timer.
            Phone.Until(() =>
            {
                var advanceRow = picker.Items?.FirstOrDefault(a => a.DocumentNumber == advanceNumber);
                if (picker.IsLoadListInProgress || advanceRow == null || !advanceRow.Selected)
                {
                    ticked = DateTime.MaxValue;
                    if (!picker.IsLoadListInProgress && advanceRow != null)
                        Phone.Pick(Resource.Id.MVxRecyclerView, picker.Items.IndexOf(advanceRow));
                    return false;
                }
                if (ticked == DateTime.MaxValue)
                    ticked = DateTime.UtcNow;
                return DateTime.UtcNow - ticked > TimeSpan.FromMilliseconds(500);
            }, "the advance invoice ticked");
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.recyclerView).Any(text => text.Contains(advanceNumber)), "the deduction listed in the invoice");
            // The deduction item carries the advance's whole total with VAT, negated, not the 3852
            // paid by the phone.
            Assert.Equal(-6352m, invoice.Data.Items.Single(i => i.AdvanceInvoiceGuid == Guid.Parse((string)advance["Guid"])).TotalPriceWithVat);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            Assert.Matches("^FV\\d{6}$", Phone.Text(Resource.Id.documentNumberTextView));
            Phone.Back();
            Phone.Screen<MainActivity>();
        }

        [Fact]
        public void AnAdvanceInvoicePaidInPartAndThenWithAReceiptFromItsPayActionIsPaidForWhatWasLeft()
        {
            OrderJobTests.OpenList<AdvanceInvoiceListViewModel>(program, SharedStrings.AdvanceInvoiceTitle);
            // A net price of 1000 at 21 % gives 1210 with VAT.
            var advanceNumber = OrderJobTests.CreateDocument<AdvanceInvoiceViewModel, AdvanceInvoiceActivity, AdvanceInvoiceItemActivity>(Phone, Customer, "Záloha na servis", "1", "1000");
            // The user's other client pays 500 of its 1 210 on the server by a receipt; synchronized, the phone pays it by its pay action.
            var otherClient = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            JsonNode advance = null;
            Phone.Until(() => (advance = otherClient.Send(HttpMethod.Get, "advanceinvoice").AsArray().SingleOrDefault(d => (string)d["DocumentNumber"] == advanceNumber)) != null, "the advance invoice on the server");
            // The "PP8" prefix keeps this receipt's number apart from the first test's "PP9"
            // receipts made from the same advance number digits.
            otherClient.Send(HttpMethod.Put, "receiptcashtransaction", otherClient.Send(HttpMethod.Post, "receiptcashtransaction/concept/liquidation", JsonNode.Parse(
                "{\"CashTransaction\":{\"Guid\":\"" + Guid.NewGuid() + "\",\"DocumentNumber\":\"PP8" + advanceNumber.Substring(3) + "\",\"Date\":\"" + DateTime.Today.ToString("s") + "\",\"TransactionType\":1,\"CashRegisterGuid\":\""
                + otherClient.Send(HttpMethod.Get, "company/cashregister").AsArray().Single()["Guid"] + "\"},\"LiquidationInfos\":[{\"Guid\":\"" + advance["Guid"] + "\",\"Amount\":500,\"DocumentType\":\"AdvanceInvoice\"}]}")));
            Phone.Synchronize();
            OrderJobTests.OpenList<AdvanceInvoiceListViewModel>(program, SharedStrings.AdvanceInvoiceTitle);
            OrderJobTests.RowMenu(Phone, Resource.Id.list, advanceNumber);
            Phone.TapMenu(SharedStrings.ListItemActionPay);
            Phone.Dialog().PerformItemClick(1); // with a cash transaction (the first choice: a standalone payment)
            // The pay action works in the background, so its finishing message is awaited before
            // the server is read.
            Phone.Until(() => Phone.Message == SharedStrings.CTPayFinished, "the payment's message");

            // The payments are sorted so that the order in which the server lists them does not
            // matter: 500 from the server's receipt and 1210 − 500 = 710 from the pay action.
            var payments = otherClient.Send(HttpMethod.Get, "advanceinvoiceliquidation?InvoiceGuid=" + advance["Guid"]).AsArray().Select(p => (decimal)p["Amount"]).OrderBy(a => a);
            Assert.Equal(new[] { 500m, 710m }, payments);
        }
    }
}
