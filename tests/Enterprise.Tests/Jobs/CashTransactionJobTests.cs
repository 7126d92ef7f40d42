/*
 * Creates a receipt and an expense in the cash register from the phone. It checks that their
 * numbers follow the PP and VP series and that both are listed. It then reads the saved documents
 * through a second server client and checks each one's cash register, transaction type and single
 * item text. Both documents go through one helper that runs the same screens for either activity
 * pair.
 */
using System;
using System.Linq;
using System.Net.Http;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.Fragments.Documents.CashTransaction;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Cash transactions from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class CashTransactionJobTests
    {
        private readonly StartedProgram program;

        public CashTransactionJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>
        /// Taps the list's button for the cash transaction, types its text on the header tab and adds an item on the
        /// items tab (name, quantity and price typed, saved), saves it and returns its number, shown on the header.
        /// </summary>
        private string Create<TActivity, TItemActivity>(int button, string text, string item, string price) where TActivity : Android.App.Activity where TItemActivity : Android.App.Activity
        {
            // The button chosen picks the kind of document, and the type parameters are the
            // screens that this kind opens.
            Phone.TapIn<CashTransactionListFragment>(button);
            Phone.Screen<TActivity>();
            Phone.Type(Resource.Id.DocText, text);
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.newItemCommandFab);
            Phone.Screen<TItemActivity>();
            Phone.Type(Resource.Id.nameMultiLineTextView, item);
            Phone.Type(Resource.Id.quantityEditText, "1");
            Phone.Type(Resource.Id.unitPriceEditText, price);
            // The first tap saves the item and returns to the document, and the second tap saves
            // the document itself.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<TActivity>();
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            // The number is read from the header tab after saving, because the items tab was the
            // one shown.
            Phone.TapText(SharedStrings.DocHeaderTitle);
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            Phone.Back();
            Phone.Screen<MainActivity>();
            return number;
        }

        [Fact]
        public void AReceiptAndAnExpenseInTheCashRegisterAreSavedUnderTheirSeriesNumbers()
        {
            OrderJobTests.OpenList<CashTransactionListViewModel>(program, SharedStrings.InvoicePDList);
            var receipt = Create<ReceiptCashTransactionActivity, ReceiptCashTransactionItemActivity>(Resource.Id.addReceiptCashTransactionFab, "Vklad do pokladny", "Tržba z akce", "300");
            var expense = Create<ExpenseCashTransactionActivity, ExpenseCashTransactionItemActivity>(Resource.Id.addExpenseCashTransactionFab, "Nákup drobností", "Kancelářské potřeby", "120");

            Assert.Matches("^PP[0-9]{6}$", receipt);
            Assert.Matches("^VP[0-9]{6}$", expense);
            // Polls until both new numbers show in the cash transaction list.
            Phone.Until(() => new[] { receipt, expense }.All(Phone.ListedNumbers<CashTransactionListFragment>().Contains), "both listed");
            var server = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            // The company has a single cash register, and Single throws otherwise; both documents
            // must belong to it.
            var cashRegister = Guid.Parse((string)server.Send(HttpMethod.Get, "company/cashregister").AsArray().Single()["Guid"]);
            var saved = server.Send(HttpMethod.Get, "cashtransaction").AsArray();
            // A receipt is saved with the Receipt transaction type and an expense with Issue; each
            // has the single item typed for it.
            foreach (var (number, type, item) in new[] { (receipt, TransactionTypeEnum.Receipt, "Tržba z akce"), (expense, TransactionTypeEnum.Issue, "Kancelářské potřeby") })
            {
                var document = saved.Single(d => (string)d["DocumentNumber"] == number);
                Assert.Equal(cashRegister, Guid.Parse((string)document["CashRegisterGuid"]));
                Assert.Equal((int)type, (int)document["TransactionType"]);
                Assert.Equal(item, (string)document["Items"].AsArray().Single()["Text"]);
            }
        }
    }
}
