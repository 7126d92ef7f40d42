/*
 * Checks the app's address book by driving the running app through the collection's shared started
 * program. The tests create, edit and delete a partner with a delivery address, page through a
 * partner's documents, and fill a new partner from the register by its company number. Each test
 * reaches the list through AddressBook, which opens the company and the drawer and waits for
 * loaded partners. Row and Rows read the list views by resource ids, and Save taps the menu item
 * that switches between editing and saving. Tests that seed the server through a second client
 * remove those records and synchronize again at the end.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Android.App;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>The address book of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class BusinessPartnerJobTests
    {
        /// <summary>
        /// The collection fixture: xUnit gives every class in the collection this same instance, so
        /// the app, its open screens and the server's records carry over from one test to the next.
        /// </summary>
        private readonly StartedProgram program;

        public BusinessPartnerJobTests(StartedProgram program)
        {
            this.program = program;
        }

        /// <summary>
        /// Every tap, typed text and wait in these tests goes through this driver of the running
        /// app.
        /// </summary>
        private Phone.Phone Phone => program.Phone;

        /// <summary>The address book from the main menu, its partners listed.</summary>
        private BusinessPartnerListViewModel AddressBook()
        {
            // Opening the company first puts the app on the company's main screen, whose drawer
            // holds the address book item.
            program.OpenCompany();
            Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            Phone.TapText(SharedStrings.BusinessPartnerListTitle);
            var list = Phone.Shown<BusinessPartnerListViewModel>();
            // The wait is on the view model, not the views: the list counts as ready only when no
            // load runs and at least one item arrived. A null Items makes the comparison false, so
            // polling goes on.
            Phone.Until(() => !list.IsLoadListInProgress && list.Items?.Count > 0, "the partners listed");
            return list;
        }

        /// <summary>
        /// Reads the text of the view with textId in each current child of the list, in child
        /// order. A child without that view gives a null entry instead of failing.
        /// </summary>
        private string[] Rows(int listId, int textId)
        {
            var rows = Phone.View<ViewGroup>(listId);
            return Enumerable.Range(0, rows.ChildCount).Select(row => (rows.GetChildAt(row)?.FindViewById(textId) as TextView)?.Text).ToArray();
        }

        /// <summary>The row of the list that shows the text, once listed.</summary>
        private View Row(int listId, int textId, string text)
        {
            // Assigned inside the wait's lambda, so the row found on the successful poll is the
            // one returned.
            View row = null;
            // IndexOf gives -1 when no row shows the text, and GetChildAt(-1) returns null, so the
            // wait repeats until a row with that text is attached.
            Phone.Until(() => (row = Phone.View<ViewGroup>(listId).GetChildAt(System.Array.IndexOf(Rows(listId, textId), text))) != null, "\"" + text + "\" listed");
            return row;
        }

        /// <summary>Taps the save (edit) item of the screen's menu and waits until the screen is in that mode and done saving.</summary>
        private void Save<TData, TInit>(EntityViewModelBase<TData, TInit> screen, bool editMode = false) where TData : DataMemberWithGuid, new() where TInit : DetailViewModelInitParameterBase, new()
        {
            // One menu item both enters edit mode and saves from it. editMode names the state to
            // wait for: true after entering editing or after a refused save, false after a save
            // that succeeded.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            // Also waits for IsSavingInProgress to clear, so the next step never acts on a screen
            // that is still saving.
            Phone.Until(() => screen.IsInEditMode == editMode && !screen.IsSavingInProgress, editMode ? "edit mode" : "saved");
        }

        /// <summary>What the screen refuses while the synchronization runs (a saved record is sent at once) waits for it.</summary>
        // Opens the partner from the address book, lists its documents and scrolls past the first page.
        private BusinessPartnerDocumentListChildViewModel PartnersDocumentsScrolledToTheSecondPage(string companyName)
        {
            AddressBook();
            Row(Resource.Id.list, Resource.Id.businessPartnerNameTextView, companyName).PerformClick();
            var documents = Phone.Shown<BusinessPartnerViewModel>().DocumentListViewModel;
            Phone.TapText(SharedStrings.BPDocuments);
            // A full first page is 100 items with IsListFullyLoaded still false. The callers seed
            // 101 and 120 documents, so a second page always exists here.
            Phone.Until(() => documents.Items.Count == 100 && !documents.IsListFullyLoaded, "the first page of the partner's documents");
            LoadTheNextPage(documents);
            return documents;
        }

        private void LoadTheNextPage(BusinessPartnerDocumentListChildViewModel documents)
        {
            var next = documents.LoadNextAsync(); // what the list does when its last rows scroll into view
            // The task is polled through Phone.Until, not blocked on, and the list is returned
            // only once the page has arrived.
            Phone.Until(() => next.IsCompleted, "the next page loaded");
        }

        /// <summary>
        /// Polls the app-wide SyncManager singleton; steps that change a saved record call this
        /// first.
        /// </summary>
        private void SyncEnded() => Phone.Until(() => !SyncManager.Instance.IsBusy, "the synchronization to end");

        [Fact]
        public void APartnerIsCreatedWithItsAddressAndADeliveryAddress_Edited_Deleted_AndAPartnersDocumentsListed()
        {
            AddressBook();
            Phone.Tap(Resource.Id.fab_new);
            var partner = Phone.Shown<BusinessPartnerViewModel>();
            // A new partner opens in edit mode, so this tap tries to save it empty. The refusal
            // keeps edit mode, which is what the wait checks, and sets an error on the company
            // name field.
            Save(partner, editMode: true);
            Phone.Until(() => Phone.Error(Resource.Id.bpCompanyEditText) != null, "the name's message");
            Assert.Equal(SharedStrings.ErrorNoNameOrCompanyName, Phone.Error(Resource.Id.bpCompanyEditText));

            Phone.Type(Resource.Id.bpCompanyEditText, "Gama Trade s.r.o.");
            Phone.Type(Resource.Id.bpStreetEditText, "Dlouhá 5");
            Phone.Type(Resource.Id.bpZipEditText, "60200");
            Phone.Type(Resource.Id.bpCityEditText, "Brno");
            // With a name and address typed, the same tap now saves and leaves edit mode.
            Save(partner);

            Phone.TapText(SharedStrings.BPDeliveryAddresses);
            // The new-address button is used only after the synchronization started by the
            // partner's save has ended.
            SyncEnded();
            Phone.Tap(Resource.Id.fab_delivery);
            var address = Phone.Shown<BusinessPartnerDeliveryAddressViewModel>();
            Phone.Type(Resource.Id.accountingCompany, "Gama Trade - sklad");
            Phone.Type(Resource.Id.accountingStreet, "Krátká 9");
            Phone.Type(Resource.Id.accountingZip, "61200");
            Phone.Type(Resource.Id.accountingCity, "Brno");
            // The default editMode of false waits for the address screen to finish saving before
            // going back.
            Save(address);
            Phone.Back();
            Phone.Screen<BusinessPartnerActivity>();
            // Back on the partner screen, the delivery address list must show the new address's
            // name.
            Phone.Until(() => Rows(Resource.Id.recyclerView, Resource.Id.deliveryAddressNameTextView).Contains("Gama Trade - sklad"), "the delivery address listed");

            SyncEnded();
            // Enters edit mode on the saved partner, changes only the city, then saves.
            Save(partner, editMode: true);
            Phone.Type(Resource.Id.bpCityEditText, "Blansko");
            Save(partner);
            Phone.Back();
            // Back in the address book, the new city in a row's city field shows that the edit
            // reached the list.
            Phone.Until(() => Rows(Resource.Id.list, Resource.Id.businessPartnerCityTextView).Contains("Blansko"), "the edited partner listed");

            SyncEnded();
            // Each row has its own more button that opens that row's action menu; the delete is
            // then confirmed in a dialog.
            Row(Resource.Id.list, Resource.Id.businessPartnerNameTextView, "Gama Trade s.r.o.").FindViewById(Resource.Id.bn_more).PerformClick();
            Phone.TapMenu(SharedStrings.ListItemActionDelete);
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => !Rows(Resource.Id.list, Resource.Id.businessPartnerNameTextView).Contains("Gama Trade s.r.o."), "the partner deleted");

            Row(Resource.Id.list, Resource.Id.businessPartnerNameTextView, "Alfa Servis s.r.o.").PerformClick();
            Phone.Shown<BusinessPartnerViewModel>();
            Phone.TapText(SharedStrings.BPDocuments);
            Phone.Until(() => Rows(Resource.Id.recyclerView, Resource.Id.documentNumberTextView).Contains("FV000001"), "the partner's documents listed");
            Assert.Contains("ZF000001", Rows(Resource.Id.recyclerView, Resource.Id.documentNumberTextView));
            // Pairs each document number with the total in the same row by position. ToDictionary
            // throws if one number appears twice among the attached rows.
            var totals = Rows(Resource.Id.recyclerView, Resource.Id.documentNumberTextView).Zip(Rows(Resource.Id.recyclerView, Resource.Id.documentTotalTextView)).ToDictionary(row => row.First, row => row.Second);
            Assert.Equal("1588,8", totals["FV000001"]); // the document's total, as the invoice list shows it
            Phone.Back();
            Phone.Screen<MainActivity>();
        }

        [Fact]
        public void APartnersDocumentsBeyondTheFirstPageAreListedAsTheListScrollsToItsEnd()
        {
            // A partner with 101 sale vouchers on the server, one more than a page of the partner's documents.
            var server = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            var partner = Guid.NewGuid();
            // Each run puts the partner on the server under a fresh Guid.
            server.Send(HttpMethod.Put, "businesspartner", JsonNode.Parse("{\"Guid\":\"" + partner + "\",\"CompanyName\":\"Omega Papír s.r.o.\",\"City\":\"Brno\",\"Country\":\"CZ\",\"IsCustomer\":true}"));
            // Days 1 to 101 give each voucher its own number suffix and a date one day after the
            // previous one.
            var vouchers = Enumerable.Range(1, 101).Select(day => (Guid: Guid.NewGuid(), Day: day)).ToList();
            // Each voucher carries one item whose price equals the voucher's total, tied to it by
            // MasterGuid.
            foreach (var (guid, day) in vouchers)
                server.Send(HttpMethod.Put, "salevoucher", JsonNode.Parse("{\"Guid\":\"" + guid + "\",\"DocumentNumber\":\"PR-OMEGA-" + day + "\",\"Date\":\"" + new DateTime(2020, 1, 1).AddDays(day).ToString("s")
                    + "\",\"SaleVoucherType\":\"SaleVoucher\",\"BusinessPartnerGuid\":\"" + partner + "\",\"CompanyName\":\"Omega Papír s.r.o.\",\"CurrencyGuid\":\"1bf19315-ed5e-588b-9b40-9f9a9bc7896d\",\"Price\":100,\"TotalPriceWithVAT\":100,"
                    + "\"Items\":[{\"Guid\":\"" + Guid.NewGuid() + "\",\"MasterGuid\":\"" + guid + "\",\"Order\":1,\"Text\":\"Papír\",\"Quantity\":1,\"UnitPrice\":100,\"Price\":100,\"RateVAT\":0}]}"));
            // The app gets the seeded records only by synchronizing with the company open.
            program.OpenCompany();
            Phone.Synchronize();

            var documents = PartnersDocumentsScrolledToTheSecondPage("Omega Papír s.r.o.");
            // Counting distinct Guids, not items, shows that the second page added the missing
            // voucher without repeating any from the first page.
            Assert.Equal(101, documents.Items.Select(document => document.Guid).Distinct().Count());

            // A synchronization (started from the main menu before the partner was opened) ends while the list is open: the list
            // starts again from its first page, and its next page still follows on from there.
            SyncManager.Instance.StartSync();
            SyncEnded();
            // The reload after the synchronization starts again from the first page, so exactly
            // 100 items are expected before the next page is asked for.
            Phone.Until(() => documents.Items.Count == 100, "the first page listed again");
            LoadTheNextPage(documents);
            // The same distinct count as before: paging after a reload must neither skip nor
            // repeat a document.
            Assert.Equal(101, documents.Items.Select(document => document.Guid).Distinct().Count());

            // Removes the seeded vouchers and partner, then synchronizes, so later tests in the
            // collection see the company without them.
            foreach (var (guid, _) in vouchers)
                server.Send(HttpMethod.Delete, "salevoucher/" + guid);
            server.Send(HttpMethod.Delete, "businesspartner/" + partner);
            program.OpenCompany();
            Phone.Synchronize();
        }

        [Fact]
        public void APartnersReceiptsAndExpensesBeyondTheFirstPageAreBothListedAsTheListScrollsToItsEnd()
        {
            // A partner with 60 receipts and 60 expenses in the cash register, more than a page of the partner's documents.
            var server = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            var partner = Guid.NewGuid();
            server.Send(HttpMethod.Put, "businesspartner", JsonNode.Parse("{\"Guid\":\"" + partner + "\",\"CompanyName\":\"Sigma Kancel s.r.o.\",\"City\":\"Brno\",\"Country\":\"CZ\",\"IsCustomer\":true}"));
            // day % 2 + 1 alternates the transaction type, giving 60 of each: day 1 gives 2, day 2
            // gives 1.
            var cash = Enumerable.Range(1, 120).Select(day => (Guid: Guid.NewGuid(), Day: day, Type: day % 2 + 1)).ToList();
            foreach (var (guid, day, type) in cash)
                server.Send(HttpMethod.Put, "cashtransaction", JsonNode.Parse("{\"Guid\":\"" + guid + "\",\"DocumentNumber\":\"PD-SIGMA-" + day + "\",\"Date\":\"" + new DateTime(2020, 1, 1).AddDays(day).ToString("s")
                    + "\",\"TransactionType\":" + type + ",\"CashRegisterGuid\":\"3d814b53-e9cb-541c-85c5-11b8e9b9c275\",\"BusinessPartnerGuid\":\"" + partner + "\",\"CompanyName\":\"Sigma Kancel s.r.o.\",\"CurrencyGuid\":\"1bf19315-ed5e-588b-9b40-9f9a9bc7896d\",\"Price\":100,\"TotalPriceWithVAT\":100,"
                    + "\"Items\":[{\"Guid\":\"" + Guid.NewGuid() + "\",\"MasterGuid\":\"" + guid + "\",\"Order\":1,\"Text\":\"Papír\",\"Quantity\":1,\"UnitPrice\":100,\"Price\":100,\"RateVAT\":0}]}"));
            program.OpenCompany();
            Phone.Synchronize();

            var documents = PartnersDocumentsScrolledToTheSecondPage("Sigma Kancel s.r.o.");
            // One extra page is enough: 100 documents on the first page and the remaining 20 on
            // the second, with both transaction types in the same list.
            Assert.Equal(120, documents.Items.Select(document => document.Guid).Distinct().Count());

            foreach (var (guid, _, _) in cash)
                server.Send(HttpMethod.Delete, "cashtransaction/" + guid);
            server.Send(HttpMethod.Delete, "businesspartner/" + partner);
            program.OpenCompany();
            Phone.Synchronize();
        }

        [Fact]
        public void ACompanyNumberTypedIntoANewPartnerFillsItsNameAddressAndVatNumberFromTheRegister_AnUnknownOneIsNotFound()
        {
            AddressBook();
            Phone.Tap(Resource.Id.fab_new);
            var partner = Phone.Shown<BusinessPartnerViewModel>();
            // The company number goes into its field. The lookup button then fills the other
            // fields from the register's answer.
            Phone.Type(Resource.Id.bpIcEditText, "25596641");
            Phone.Tap(Resource.Id.bpAresButton);
            // Only the name is waited for; the other fields are read right after it, on the
            // expectation that the answer fills them all together.
            Phone.Until(() => Phone.Text(Resource.Id.bpCompanyEditText) == "Testovací firma s.r.o.", "the register's name");
            Assert.Equal("CZ25596641", Phone.Text(Resource.Id.bpDicEditText));
            Assert.Equal("Hlavní 1200/5a", Phone.Text(Resource.Id.bpStreetEditText));
            Assert.Equal("11000", Phone.Text(Resource.Id.bpZipEditText));
            Assert.Equal("Praha", Phone.Text(Resource.Id.bpCityEditText));
            Assert.Equal("Česká republika", Phone.Text(Resource.Id.bpCountrySpinner));

            // A number the register does not know shows a message, and the fields filled before
            // stay as they were, as the next assertion checks.
            Phone.Type(Resource.Id.bpIcEditText, "87654326");
            Phone.Tap(Resource.Id.bpAresButton);
            Phone.Until(() => Phone.Message == SharedStrings.AresNotFound, "the register's not found");
            Assert.Equal("Testovací firma s.r.o.", Phone.Text(Resource.Id.bpCompanyEditText));
            Phone.Back();
            Phone.Screen<MainActivity>();
        }
    }
}
